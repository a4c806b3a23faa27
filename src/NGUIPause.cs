/*
 * Drives the in-game pause menu and the look settings. Start binds joystick keys and axes, then
 * reads saved sensitivity and smoothing from PlayerPrefs. It centres each picker on the child
 * named after its value and pushes the values to the touch controller, player camera and cInput
 * axes. When a picker finishes moving, the chosen values are saved and applied again. Escape
 * toggles the pause panels, and time is frozen only in singleplayer.
 */
using UnityEngine;

public class NGUIPause : MonoBehaviour {

    public GameObject DisplayPanel;
    public GameObject PausePanel;

    public UICenterOnChild SensitivityX;
    public UICenterOnChild SensitivityY;
    public UICenterOnChild Smoothing;

    private bool Pause = false;

    void Start () {
        OnChangeButtons ();
        EasyFader.FadeOut(Color.black, 2f);
        // Defaults apply when nothing is saved; FindChild expects a child whose name is exactly
        // this number.
        int SensetivityXValue = PlayerPrefs.GetInt("SensitivityX", 4);
        int SensetivityYValue = PlayerPrefs.GetInt("SensitivityY", 4);
        int SmoothingValue = PlayerPrefs.GetInt("Smoothing", 7);
        SensitivityX.CenterOn(SensitivityX.transform.FindChild (SensetivityXValue.ToString ()).transform);
        SensitivityY.CenterOn(SensitivityY.transform.FindChild (SensetivityYValue.ToString ()).transform);
        Smoothing.CenterOn(Smoothing.transform.FindChild (SmoothingValue.ToString ()).transform);
        FPTouchController.SetSensitivity (SensetivityXValue, SensetivityYValue);
        // Higher smoothing means less slow-down: smoothing 7 gives 15, smoothing 10 gives 0.
        FPTouchController.SetRotationSlowDown (50 - SmoothingValue * 5);
        GameUtility.GetPlayerCamera ().MouseSensitivity = new Vector2 (SensetivityXValue, SensetivityYValue);
        cInput.SetAxisSensitivity ("VerticalLook", SmoothingValue);
        cInput.SetAxisSensitivity ("HorizontalLook", SmoothingValue);
    }

    /// <summary>
    /// Subscriptions follow enable and disable so pickers stop saving while this object is
    /// inactive.
    /// </summary>
    private void OnEnable() {
        SensitivityX.onFinished += SaveSensitivity;
        SensitivityY.onFinished += SaveSensitivity;
        Smoothing.onFinished += SaveSmooth;
    }
    
    private void OnDisable() {
        SensitivityX.onFinished -= SaveSensitivity;
        SensitivityY.onFinished -= SaveSensitivity;
        Smoothing.onFinished -= SaveSmooth;
    }

    /// <summary>
    /// The centred child's name is parsed as the value, so every picker child must be named with
    /// digits.
    /// </summary>
    private void SaveSensitivity () {
        int XVal = int.Parse(SensitivityX.centeredObject.name);
        int YVal = int.Parse(SensitivityY.centeredObject.name);
        PlayerPrefs.SetInt("SensitivityX", XVal);
        PlayerPrefs.SetInt("SensitivityY", YVal);
        FPTouchController.SetSensitivity (XVal, YVal);
        GameUtility.GetPlayerCamera ().MouseSensitivity = new Vector2 (XVal, YVal);
    }

    private void SaveSmooth () {
        int Val = int.Parse(Smoothing.centeredObject.name);
        PlayerPrefs.SetInt("Smoothing", Val);
        FPTouchController.SetRotationSlowDown (50 - Val * 5);
        cInput.SetAxisSensitivity ("VerticalLook", Val);
        cInput.SetAxisSensitivity ("HorizontalLook", Val);
    }

    void Update () {
        // Pause == false means Escape can only open the menu; closing goes through OnResume.
        if(Input.GetKeyDown(KeyCode.Escape) && GameUtility.GetHeight() == 1f && Pause == false) {
            OnPause();
        }
        // When the height is not 1, Escape unlocks an achievement instead of pausing.
        if(Input.GetKeyDown(KeyCode.Escape) && GameUtility.GetHeight() != 1f && Pause == false) {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
        }
    }

    /// <summary>
    /// Fades the two panels in opposite directions over 1 second. Multiplayer time keeps running
    /// because peers are not paused.
    /// </summary>
    private void OnPause () {
        Pause = !Pause;
        if(Pause) {
            TweenAlpha.Begin(DisplayPanel, 1f, 0f);
            TweenAlpha.Begin(PausePanel, 1f, 1f);
        } else {
            TweenAlpha.Begin(PausePanel, 1f, 0f);
            TweenAlpha.Begin(DisplayPanel, 1f, 1f);
        }
        if(GameSystem.GetGame() == GameSystem.GameEnum.Singleplayer) {
            vp_TimeUtility.Paused = Pause;
        }
    }

    public void OnResume () {
    	if (Pause) {
    		OnPause();
    	}
    }

    /// <summary>
    /// Unpauses before leaving so the next scene does not start with time frozen, and in
    /// multiplayer also leaves the room.
    /// </summary>
    public void OnExit () {
        EasyFader.FadeIn(Color.black, 1f, delegate {
            if(GameSystem.GetGame() == GameSystem.GameEnum.Singleplayer) {
                vp_TimeUtility.Paused = false;
            }
            GameSystem.DeleteGameObject();
            if (GameSystem.GetGame () == GameSystem.GameEnum.Multiplayer) {
                GPGMultiplayer.leaveRoom();
            }
            Application.LoadLevel("Menu");
        }, true);
    }

    /// <summary>
    /// Keys are set before the axes because each axis is defined by a pair of key names, negative
    /// first and positive second.
    /// </summary>
    private void OnChangeButtons () {
        cInput.SetKey("MoveUp", "Joy2 Axis 2-");
        cInput.SetKey("MoveDown", "Joy2 Axis 2+");
        cInput.SetKey("MoveLeft", "Joy2 Axis 1-");
        cInput.SetKey("MoveRight", "Joy2 Axis 1+");
        cInput.SetKey("LookUp", "Joy2 Axis 3-");
        cInput.SetKey("LookDown", "Joy2 Axis 3+");
        cInput.SetKey("LookLeft", "Joy2 Axis 4-");
        cInput.SetKey("LookRight", "Joy2 Axis 4+");
        cInput.SetKey("Chat", "Joystick2Button1");

        cInput.SetAxis("VerticalMove", "MoveDown", "MoveUp");
        cInput.SetAxis("HorizontalMove", "MoveLeft", "MoveRight");
        cInput.SetAxis("VerticalLook", "LookDown", "LookUp");
        cInput.SetAxis("HorizontalLook", "LookLeft", "LookRight");
    }
}
