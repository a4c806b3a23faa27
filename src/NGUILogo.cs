/*
 * Runs the splash screen. It keeps the screen awake, initialises AdMob and requests an
 * interstitial, then shakes the label while easing its position and colour-separation offsets back
 * to zero. After 4 seconds it fades the label out over 1 second, and 1 second later it loads the
 * Menu scene.
 */
using UnityEngine;

public class NGUILogo : MonoBehaviour {

    public GameObject Label;
    public ColorSeparation Separation;
    public float Speed = 2f;
    public string AdmobID = string.Empty;
    private bool canChange = true;

	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AdMobAndroid.init(AdmobID);
        AdMobAndroid.requestInterstital(AdmobID);
        vp_Timer.In(4f, delegate {
            UITweener TW = TweenAlpha.Begin(Label, 1f, 0f);
            TW.AddOnFinished(LoadLevel);
        });
	}
	
    void Update () {
        // The shake amplitude shrinks as 5 − Time.time, so at t=1 s an axis offset reaches up to 4
        // units. New offsets stop once Time.time passes 3 s.
        if (Random.value > 0.7 && canChange) {
            Label.transform.localPosition = new Vector3(Random.value * (5f - Time.time), Random.value * (5f - Time.time), Random.value * (5f - Time.time));
            if (Time.time > 3f) {
                canChange = false;
            }
        }
        // Runs every frame regardless of canChange, so the label settles at the origin after the
        // shaking stops.
        Label.transform.localPosition = Vector3.Slerp(Label.transform.localPosition, Vector3.zero, Time.deltaTime * 8f);
        Separation.bOffset = Vector2.Lerp(Separation.bOffset, Vector2.zero, Time.deltaTime * Speed);
        Separation.gOffset = Vector2.Lerp(Separation.gOffset, Vector2.zero, Time.deltaTime * Speed);
        Separation.rOffset = Vector2.Lerp(Separation.rOffset, Vector2.zero, Time.deltaTime * Speed);
    }

    void LoadLevel () {
        vp_Timer.In(1f, delegate {
            Application.LoadLevel("Menu");
        });
    }

}
