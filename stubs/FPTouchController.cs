// Stand-in for the touch controller plug-in: keeps the sensitivity and slow-down it is given.
public static class FPTouchController
{
    public static float SensitivityX, SensitivityY, RotationSlowDown;

    public static void SetSensitivity(float x, float y)
    {
        SensitivityX = x;
        SensitivityY = y;
    }

    public static void SetRotationSlowDown(float value) => RotationSlowDown = value;
}
