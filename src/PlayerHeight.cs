using UnityEngine;

/// <summary>
/// On the player's camera: Height is 1 while the player stands and 0 once the player has died.
/// </summary>
public class PlayerHeight : MonoBehaviour
{
    public float Height = 1f;

    public delegate void OnDiedPlayerAction();
    public static event OnDiedPlayerAction OnDiedPlayer;

    public void Died()
    {
        Height = 0f;
        if (GameSystem.GetGame() == GameSystem.GameEnum.Multiplayer)
        {
            GameUtility.GetDeadCamera().SetActive(true);
            ByteConverter.SendMessageAll(true, "Died", true);
        }
        if (OnDiedPlayer != null)
        {
            OnDiedPlayer();
        }
    }
}
