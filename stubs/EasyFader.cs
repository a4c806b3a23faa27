// Stand-in for the EasyFader plug-in: prints the screen fades and runs their callbacks from a kept object.
using System;
using UnityEngine;

public static class EasyFader
{
    public static void FadeIn(Color color, float seconds, Action callback = null, bool ignoreTimeScale = false)
    {
        Console.WriteLine("[Fader] in " + seconds + "s");
        if (callback != null) Delays.Add(seconds, ignoreTimeScale, callback);
    }

    public static void FadeOut(Color color, float seconds) => Console.WriteLine("[Fader] out " + seconds + "s");
}
