// Stand-in for the cInput plug-in: keeps the keys, axes and sensitivities it is given.
using System.Collections.Generic;

public static class cInput
{
    public static Dictionary<string, string> Keys = new Dictionary<string, string>();
    public static Dictionary<string, float> Sensitivity = new Dictionary<string, float>();

    public static void SetKey(string action, string key) => Keys[action] = key;
    public static void SetAxis(string axis, string negative, string positive) => Keys[axis] = negative + " " + positive;
    public static void SetAxisSensitivity(string axis, float sensitivity) => Sensitivity[axis] = sensitivity;
}
