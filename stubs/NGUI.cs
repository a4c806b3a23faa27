// Stand-in for the NGUI plug-in: widgets, labels, alpha tweens, centred lists, text input, tools and localization.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Left }
    public Color color = Color.white;
    public int width, height;
    public Pivot pivot;
}

public class UILabel : UIWidget
{
    string shown;
    public Font trueTypeFont;

    public string text
    {
        get => shown;
        set
        {
            shown = value;
            Console.WriteLine("[Label " + name + "] " + value);
        }
    }
}

public class UITweener : MonoBehaviour
{
    protected List<Action> finished = new List<Action>();
    public void AddOnFinished(Action callback) => finished.Add(callback);
}

public class TweenAlpha : UITweener
{
    float from, to, duration, elapsed;
    public float value = 1f;

    // Adds or reuses the tween on go and moves its value to alpha over duration seconds of unscaled time.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    /// <summary>
    /// Only this component's value moves here; NGUI's TweenAlpha also applies it as the alpha of
    /// the widget or panel it is on.
    /// </summary>
    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        value = from + (to - from) * Mathf.Clamp01(duration > 0 ? elapsed / duration : 1);
        if (elapsed < duration) return;
        enabled = false;
        Console.WriteLine("[Alpha " + name + "] " + value);
        finished.ToList().ForEach(callback => callback());
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
    public Action onFinished;

    void OnEnable()
    {
        foreach (Transform child in transform) centeredObject = centeredObject ?? child.gameObject;
    }

    /// <summary>
    /// Centres at once and calls onFinished straight away, where NGUI springs the panel to the
    /// child and calls it when the spring ends.
    /// </summary>
    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        onFinished?.Invoke();
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public string value;
    public bool isSelected;
    public List<Action> onSubmit = new List<Action>();

    // What the player types and sends, for the host.
    public void Submit(string text)
    {
        value = text;
        current = this;
        onSubmit.ForEach(callback => callback());
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static string StripSymbols(string text) => Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|-|/?[bisu])\]", "");
}

public static class Localization
{
    static Dictionary<string, string[]> texts;
    static string[] languages;

    public static string language
    {
        get => PlayerPrefs.GetString("Language", "English");
        // Only stores the choice here; NGUI also reloads the texts and has localized widgets
        // refresh.
        set => PlayerPrefs.SetString("Language", value);
    }

    // Resources/Localization.txt: a CSV with the header KEY,English,Russia.
    public static string Get(string key)
    {
        if (texts == null)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt"));
            languages = lines[0].Split(',');
            texts = lines.Skip(1).Select(l => l.Split(',')).ToDictionary(l => l[0]);
        }
        int column = Array.IndexOf(languages, language);
        return texts.TryGetValue(key, out string[] row) && column > 0 && column < row.Length ? row[column] : key;
    }
}
