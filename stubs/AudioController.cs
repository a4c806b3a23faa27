// Stand-in for the audio toolkit's AudioController: prints what would be heard.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static HashSet<string> playing = new HashSet<string>();

    public static void PlayMusicPlaylist() => Console.WriteLine("[Audio] music playlist");

    public static void Play(string name, Transform at = null)
    {
        playing.Add(name);
        Console.WriteLine("[Audio] play " + name + (at == null ? "" : " at " + at.name));
    }

    /// <summary>
    /// True from Play until StopMusic clears every name; the toolkit reports sounds actually
    /// playing.
    /// </summary>
    public static bool IsPlaying(string name) => playing.Contains(name);

    public static void StopMusic(float fade)
    {
        playing.Clear();
        Console.WriteLine("[Audio] stop music, fade " + fade + "s");
    }

    public static void SetCategoryVolume(string name, float volume) => Console.WriteLine("[Audio] " + name + " volume " + volume.ToString("0.###"));
}
