/*
 * Mirrors one remote participant. GetMessage acts only on real-time messages whose sender equals
 * ID: it stores a target position and animator values, applies rotation, plays footsteps or
 * destroys the object. Update eases toward that target and fades the name label by distance to the
 * viewer. SetParticipant supplies ID and the label text. The viewer is the main camera until the
 * local death event swaps in another camera.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class FriendSystem : MonoBehaviour
{
    public string ID;
    public Transform _Transform;
    public Animator _Animator;
    public TextMesh Label;
    public Transform ParentLabel;
    bool UpdateNameLabel = false;
    Transform Player;
    Vector3 Move;
    void Start()
    {
        Player = Camera.main.transform;
        // Starting the target at the current position keeps Update from moving the object before
        // the first "PlayerMove" arrives.
        Move = _Transform.position;
    }

    void OnEnable()
    {
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent += GetMessage;
        MultiplayerSystem.OnLeftRoom += LeftRoom;
        MultiplayerSystem.OnLeftPlayer += LeftPlayer;
        PlayerHeight.OnDiedPlayer += SelectPlayer;
    }

    void OnDisable()
    {
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= GetMessage;
        MultiplayerSystem.OnLeftRoom -= LeftRoom;
        MultiplayerSystem.OnLeftPlayer -= LeftPlayer;
        PlayerHeight.OnDiedPlayer -= SelectPlayer;
    }

    public void SetParticipant(string id)
    {
        ID = id;
        Label.text = MultiplayerSystem.GetParticipant(id).displayName;
        _Transform.name = Label.text;
    }

    void Update()
    {
        // Lerp by deltaTime*4 closes part of the remaining gap each frame, so the object eases
        // toward each received position instead of snapping.
        _Transform.position = Vector3.Lerp(_Transform.position, Move, Time.deltaTime * 4); //Move

        float Distance = Vector3.Distance(_Transform.position, Player.position);
        if (Distance < 9)
        {
            ParentLabel.transform.LookAt(Player.position);
            // Alpha is (8 - d) / d clamped to 0..1. At d = 4 it is 1, at d = 6 it is about 0.33,
            // and from 8 up to 9 it is 0. Beyond 9 the colour is not updated, so the last alpha
            // stays.
            float fAlpha = Mathf.Clamp01((8 - Distance) / Distance);
            Label.color = new Color(Label.color.r, Label.color.g, Label.color.b, fAlpha);
        }
    }

    void GetMessage(string player, byte[] message)
    {
        if (player == ID)
        {
            string Message = ByteConverter.GetName(message);
            if (Message == "PlayerMove")
            {
                JSONObject Json = ByteConverter.GetJSONObject(message);
                Move = ByteConverter.ConvertStringToVector3(Json.GetString("Position"));
                _Animator.SetFloat("X", (float)Json.GetNumber("X"));
                _Animator.SetFloat("Y", (float)Json.GetNumber("Y"));
            }
            else if (Message == "PlayerRotate")
            {
                JSONObject Json = ByteConverter.GetJSONObject(message);
                _Transform.eulerAngles = ByteConverter.ConvertStringToVector3(Json.GetString("Rotation"));
            }
            else if (Message == "Footstep")
            {
                AudioController.Play("Footstep", _Transform);
            }
            else if (Message == "Died")
            {
                Destroy(gameObject);
            }
        }
    }

    void LeftRoom(string player)
    {
        if (player == ID)
        {
            Destroy(gameObject);
        }
    }

    void LeftPlayer()
    {
        // This takes no player argument and destroys this object on every player-left event.
        Destroy(gameObject);
    }

    void SelectPlayer()
    {
        Player = GameUtility.GetDeadCamera().transform;
    }
}
