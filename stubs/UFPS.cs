// Stand-in for the UFPS first-person plug-in: timers, pause, controller, camera and player events.
using System;
using UnityEngine;

public static class vp_Timer
{
    public delegate void Callback();

    // Runs the callback once after delay seconds of scaled time; dropped when its target object is destroyed.
    public static void In(float delay, Callback callback) => Delays.Add(delay, false, callback);
}

public static class vp_TimeUtility
{
    public static bool Paused
    {
        get => Time.timeScale == 0;
        set => Time.timeScale = value ? 0 : 1;
    }
}

public class vp_FPController : MonoBehaviour { }

public class vp_FPCamera : MonoBehaviour
{
    public Vector2 MouseSensitivity;
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public class Shake<T>
    {
        public string Name;
        public bool TryStart(T value) { Send(value); return true; }
        public void Send(T value) => Console.WriteLine("[Shake] " + Name + " " + value);
    }

    public Shake<Vector3> Earthquake = new Shake<Vector3> { Name = "Earthquake" };
    public Shake<float> BombShake = new Shake<float> { Name = "BombShake" };
}
