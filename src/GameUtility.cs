/*
 * Gives static access to the scene's player, its controller, height and camera, the dead camera
 * and the camera shake events through the instance set in Awake. Unlike GameSystem, this object is
 * not kept across scene loads.
 */
using UnityEngine;


public class GameUtility : MonoBehaviour
{

    public GameObject Player;
    public vp_FPPlayerEventHandler PlayerEventHandler;
    public vp_FPController PlayerController;
    public PlayerHeight playerHeight;
    public GameObject DeadCamera;
    static GameUtility instance;
    void Awake()
    {
        instance = this;
    }

    public static GameObject GetPlayer()
    {
        return instance.Player;
    }
    public static void CameraEarthquake(Vector3 vector)
    {
        instance.PlayerEventHandler.Earthquake.TryStart(vector);
    }
    public static void CameraBomb(float force)
    {
        instance.PlayerEventHandler.BombShake.Send(force);
    }
    public static vp_FPController GetPlayerController()
    {
        return instance.PlayerController;
    }

    public static float GetHeight()
    {
        return instance.playerHeight.Height;
    }
    public static vp_FPCamera GetPlayerCamera()
    {
        // The camera is read from the same object that carries the PlayerHeight component, and it
        // is looked up again on each call.
        return instance.playerHeight.GetComponent<vp_FPCamera>();
    }

    public static GameObject GetDeadCamera()
    {
        return instance.DeadCamera;
    }
}
