/// <summary>
/// Reports a build that is never the testing one, with a fixed bundle version.
/// </summary>
public static class VersionManager
{
    public static bool isTestingVersion()
    {
        return false;
    }

    public static string GetBundleVersion()
    {
        return "1.0";
    }
}
