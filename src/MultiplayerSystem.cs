/*
 * Elects one host among the room's participants and has it generate the maze, pages and random
 * objects that every peer then loads. On Android, StartMultiplayer records the local participant
 * and a random number, lists all participants, hooks GetMessage to incoming real-time messages and
 * broadcasts the number as a "Host" message. Each "Host" reply fills in its sender's number and
 * re-sorts the list. Whoever ends up first becomes host, builds the level in CreateMaze and
 * broadcasts it as messages "a", "b" and "c". The other peers store those pieces and load the
 * multiplayer scene once all three have arrived; outside Android the local player becomes host at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using System.Linq;
using Boomlagoon.JSON;
using System;
using System.Text;

public class MultiplayerSystem : MonoBehaviour {

    /// <summary>
    /// Raised by LeftRoom with the id of the participant that left, after the player list has been
    /// updated.
    /// </summary>
    public delegate void OnLeftRoomAction (string player);
    public static event OnLeftRoomAction OnLeftRoom;

    /// <summary>
    /// Raised when the application is paused or the room-left event arrives.
    /// </summary>
    public delegate void OnLeftPlayerAction ();
    public static event OnLeftPlayerAction OnLeftPlayer;

    /// <summary>
    /// Является ли хостом
    /// </summary>
	public bool isHost = false;

    /// <summary>
    /// Local participant id, set by StartMultiplayer on Android; matching it against the first
    /// sorted entry is what makes this instance host.
    /// </summary>
    public string PlayerID;

    //Матрица Тайлов
    public int[,] MazeArray;

    /// <summary>
    /// Full generated level, filled only on the host by CreateMaze.
    /// </summary>
    public JSONObject MainJson;

    /// <summary>
    /// Filled either by CreateMaze or from an "a" message; LoadLevel waits until it is non-null.
    /// </summary>
    public JSONObject Pages;

    public JSONObject RandomObject;

    /// <summary>
    /// RandomInt stays 0 for a remote participant until that participant's "Host" message arrives.
    /// </summary>
    public class PlayerClass
    {
        public string ParticipantId;
        public int RandomInt;
    }

    private int PlayerRandomInt;

    public List<PlayerClass> Players = new List<PlayerClass>();

    /// <summary>
    /// Set in Start; the static StartMultiplayer and GetParticipant paths dereference it, so Start
    /// must have run first.
    /// </summary>
    public static MultiplayerSystem instance;

    void Start () {
        instance = this;

    }

    void OnEnable () {
		GPGMultiplayerManager.onPeerLeftEvent += LeftRoom;
		GPGMultiplayerManager.onPeerDisconnectedEvent += LeftRoom;
		GPGMultiplayerManager.onLeftRoomEvent += OnLeftRoomPlayer;
	}

    private void OnDisable () {
		GPGMultiplayerManager.onPeerLeftEvent -= LeftRoom;
		GPGMultiplayerManager.onPeerDisconnectedEvent -= LeftRoom;
		GPGMultiplayerManager.onLeftRoomEvent -= OnLeftRoomPlayer;
	}

	/// <summary>
	/// Must run after the room connects, because it reads the participant list and the local id
	/// from the service.
	/// </summary>
	public static void StartMultiplayer () {
        if (Application.platform == RuntimePlatform.Android) {
            GPGMultiplayerManager.onRealTimeMessageReceivedEvent += instance.GetMessage;
            instance.PlayerID = GPGMultiplayer.getCurrentPlayerParticipantId ();
            // Integer Random.Range excludes the upper bound, so the value is 1 to 998 and never 0,
            // unlike unreported peers.
            instance.PlayerRandomInt = UnityEngine.Random.Range (1, 999);
            print ("RandomInt: " + instance.PlayerRandomInt);
            List<GPGMultiplayerParticipant> Participants = GPGMultiplayer.getParticipants ();
            PlayerClass Host = new PlayerClass ();
            Host.ParticipantId = instance.PlayerID;
            Host.RandomInt = instance.PlayerRandomInt;
            instance.Players.Add (Host);
            for (int i = 0; i < Participants.Count; i++) {
                PlayerClass Friend = new PlayerClass ();
                Friend.ParticipantId = Participants [i].participantId;
                instance.Players.Add (Friend);
            }
            ByteConverter.SendMessageAll (true, "Host", instance.PlayerRandomInt);
        }
        else {
            // The fake sender and payload are not read, because CreatePlayerList's non-Android
            // branch makes this instance host directly.
            instance.CreatePlayerList ("Editor", Encoding.UTF8.GetBytes ("Editor"));
        }
    }

    private void CreatePlayerList (string player, byte[] message) {
        if (Application.platform == RuntimePlatform.Android) {
            int randInt = ByteConverter.GetInt (message);
            Boolean Isthere = true;
            for (int i = 0; i < Players.Count; i++) {
                print ("Player: " + i);
                if (Players [i].ParticipantId == player) {
                    Players [i].RandomInt = randInt;
                }
            }
            if (Isthere) {
                // Ascending order; e.g. local 500 and peer 0 (unreported) puts the peer first, but
                // once the peer reports 700 the local player moves to the front and becomes host.
                Players = Players.OrderBy (x => x.RandomInt).ToList ();
                for (int i = 0; i < Players.Count; i++) {
                    Print (Players [i].ParticipantId);
                }
                if (Players [0].ParticipantId == PlayerID) {
                    isHost = true;
                    CreateMaze ();
                }
                else {
                    // Ожидание пока мастер к нам подключиться
                }
            }
        }
        else {
            isHost = true;
            CreateMaze ();
        }
    }

    /// <summary>
    /// Dispatches on the type name in the message. The "a", "b" and "c" branches can arrive in any
    /// order, because LoadLevel proceeds only when all three fields are set.
    /// </summary>
    private void GetMessage (string playerid, byte[] message) {
        string TypeClass = ByteConverter.GetName (message);
        if (TypeClass == "Host") {
            CreatePlayerList (playerid, message);
        }
        if (TypeClass == "a") {
            string text = System.Text.Encoding.UTF8.GetString (message);
            Pages = JSONObject.Parse (text);
            LoadLevel ();
        }
        if (TypeClass == "b") {
            string text = System.Text.Encoding.UTF8.GetString (message);
            RandomObject = JSONObject.Parse (text);
            LoadLevel ();
        }
        if (TypeClass == "c") {
            MazeArray = ByteConverter.ConvertStringToInt2D (ByteConverter.GetJSONObject (message).GetString ("Maze"));
            LoadLevel ();
        }
    }

    /// <summary>
    /// Sends the three level pieces separately, and the maze is wrapped in its own JSON object
    /// under "Maze" so receivers can read it the same way.
    /// </summary>
    private void CreateMaze () {
        if (isHost) {
            MainJson = RandomObjectSystem.CreateNewRandomObjectSystem (GameSystem.GetSizeMaze ());
            MazeArray = ByteConverter.ConvertStringToInt2D (MainJson.GetString ("Maze"));
            Pages = JSONObject.Parse (MainJson.GetString ("Pages"));
            RandomObject = JSONObject.Parse (MainJson.GetString ("RandomObject"));
            JSONObject Maze = new JSONObject ();
            Maze.Add ("Maze", MainJson.GetString ("Maze"));
            ByteConverter.SendMessageAll (true, "a", Pages);
            ByteConverter.SendMessageAll (true, "b", RandomObject);
            ByteConverter.SendMessageAll (true, "c", Maze);
            // Unsubscribing inside the fade callback keeps GetMessage active until the scene
            // switch.
            EasyFader.FadeIn (Color.black, 2f, delegate {
                Application.LoadLevel ("SceneMultiplayer");
				GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= GetMessage;
            });
        }
    }

    private void GetMaze (string playerid, byte[] message) {
        JSONObject Json = ByteConverter.GetJSONObject (message);
        MazeArray = ByteConverter.ConvertStringToInt2D (Json.GetString ("Maze"));
        Pages = JSONObject.Parse (Json.GetString ("Pages"));
        RandomObject = JSONObject.Parse (Json.GetString ("RandomObject"));
        LoadLevel ();
    }

    /// <summary>
    /// The null checks make this a no-op until the last of the three pieces has been stored.
    /// </summary>
    private void LoadLevel () {
        if (Pages != null && RandomObject != null && MazeArray != null) {
            UIBanner.Hide ();
            EasyFader.FadeIn (Color.black, 2f, delegate {
                Application.LoadLevel ("SceneMultiplayer");
				GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= GetMessage;
            });
        }
    }

    private void LeftRoom (string player) {
        for (int i = 0; i < Players.Count; i++) {
            if (Players [i].ParticipantId == player) {
                MultiplayerMessage.LeaveRoom (GetParticipant (Players [i].ParticipantId));
                Players.RemoveAt (i);
                if (Players [0].ParticipantId == PlayerID) {
                    isHost = true;
                }
            }
        }
        if (OnLeftRoom != null) {
            OnLeftRoom.Invoke (player);
        }
    }

    /// <summary>
    /// Searches the service's live participant list, so it returns null for an id that is no longer
    /// present.
    /// </summary>
    public static GPGMultiplayerParticipant GetParticipant (string playerid) {
        List<GPGMultiplayerParticipant> Participants = GPGMultiplayer.getParticipants ();
        for (int t = 0; t < Participants.Count; t++) {
            if (playerid == Participants [t].participantId) {
                return Participants [t];
            }
        }
        return null;
    }

    void OnApplicationPause (bool pause) {
        if (pause && OnLeftPlayer != null) {
            OnLeftPlayer.Invoke ();
        }
    }

    private void OnLeftRoomPlayer () {
        if (OnLeftPlayer != null) {
            OnLeftPlayer.Invoke ();
        }
    }

    private bool ShowPrint = false;

    private string PrintText;

    void Update () {

        if (ShowPrint) {
            print (PrintText);
            ShowPrint = false;
        }

    }

    void Print (string text) {
        print (text);
    }

}
