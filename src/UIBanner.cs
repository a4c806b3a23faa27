/*
 * Static Show and Hide fade the banner whose Start ran last in or out over Duration seconds, and
 * ClickBack raises the static OnBack event.
 */
using UnityEngine;

public class UIBanner : MonoBehaviour
{
    public delegate void OnBackAction();
    public static event OnBackAction OnBack;
    private static UIBanner instance;
    public UILabel Label;
    public float Duration = 1f;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Needs a banner's Start to have run first, since instance stays null until then.
    /// </summary>
    public static void Show(string text)
    {
        instance.Label.text = text;
        TweenAlpha.Begin(instance.gameObject, instance.Duration, 1f);
    }

    public static void Hide()
    {
        TweenAlpha.Begin(instance.gameObject, instance.Duration, 0f);
    }

    public void ClickBack()
    {
        if (OnBack != null)
        {
            OnBack();
        }
    }
}
