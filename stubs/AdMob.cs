// Stand-in for the AdMob plug-in: interstitials are ready at once when requested, and showing one prints it.
using System;

public static class AdMobAndroid
{
    static bool ready;

    public static void init(string id) { }
    public static bool isInterstitalReady() => ready;

    public static void requestInterstital(string id)
    {
        Console.WriteLine("[Ad] interstitial requested");
        ready = true;
        AdMobAndroidManager.interstitialReceivedAdEvent?.Invoke();
    }

    public static void displayInterstital()
    {
        Console.WriteLine("[Ad] interstitial shown");
        ready = false;
    }
}

public static class AdMobAndroidManager
{
    public static Action interstitialReceivedAdEvent;
}
