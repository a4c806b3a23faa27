/*
 * Writes status text to the last-woken UIStatus's label, then fades that object's alpha to 1 over
 * Duration.
 */
using UnityEngine;

public class UIStatus : MonoBehaviour
{
    private static UIStatus instance;
    public UILabel Label;
    public float Duration = 1f;

    void Awake()
    {
        instance = this;
    }

    public static void Show(string text)
    {
        instance.Label.text = text;
        TweenAlpha.Begin(instance.gameObject, instance.Duration, 1f);
    }
}
