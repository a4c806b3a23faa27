/*
 * Builds the level from a maze grid, lays floor and ceiling tiles over it, places the local player
 * and, in multiplayer, spawns a model for each other participant, with every entry kept in
 * PlayerInfo. Awake stores the static instance that the static getters read. While enabled, a left
 * room prunes PlayerInfo, a "Died" message flags its sender, and cloud data results store and
 * submit a page count. Start runs a version check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class FirstPersonMainScript : MonoBehaviour {

	public Maze maze;
	public GameObject Player;
	public GameObject Floor;
	public GameObject Celling;

	private bool isCreatePlayer;
	private Transform mTransform;

	public Vector2 Size=new Vector2(10f,10f);
	int[,] MazeArray;

	public List<GameObject> PlayersModels=new List<GameObject>();
	public List<PlayerClass> PlayerInfo=new List<PlayerClass>();
	/// <summary>
	/// One entry per participant: their id, the scene object that stands for them, and a flag that
	/// a "Died" message from them sets.
	/// </summary>
	public class PlayerClass {
		public string ParticipantID;
		public GameObject Model;
		public bool Died;
	}

	int LoadPlayer=0;
	/// <summary>
	/// Assigned in Awake; every static getter reads it, so they need this object to have woken
	/// first.
	/// </summary>
	public static FirstPersonMainScript instance;
	void Awake()
	{
		instance=this;
		mTransform=transform;
	}

	void Start () 
	{
		StartCoroutine(OnCheckNewVersion());
	}

	void OnEnable()
	{
		MultiplayerSystem.OnLeftRoom += LeftRoom;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent += GetMessage;
		GPGManager.loadCloudDataForKeySucceededEvent += LoadCloudData;
		GPGManager.loadCloudDataForKeyFailedEvent += LoadCloudDataFailed;
		
	}

	void OnDisable()
	{
		MultiplayerSystem.OnLeftRoom -= LeftRoom;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= GetMessage;
		GPGManager.loadCloudDataForKeySucceededEvent -= LoadCloudData;
		GPGManager.loadCloudDataForKeyFailedEvent -= LoadCloudDataFailed;
		
	}

	public delegate void OnLeftRoomAction(string player);
	/// <summary>
	/// Raised after LeftRoom has removed the departing player's entries, so listeners see the
	/// pruned list.
	/// </summary>
	public static event OnLeftRoomAction OnLeftRoom;
	public void OnSingleplayer()
	{
		Size=GameSystem.GetSizeMaze();
		int[,] m1 = maze.CreateMazeArray();
		maze.GenerateFromArray(m1);
		for (int i=0; i<m1.GetLength(0); i++) 
		{
			for (int j=0; j<m1.GetLength(1); j++) 
			{
				// Only the first -2 cell acts, and isCreatePlayer stays true, so a later call
				// never moves the player again; the position comes from this object's scale, not
				// from the cell's indices.
				if(m1[i,j]==-2 && !isCreatePlayer)
				{
					isCreatePlayer=true;
					Player.transform.position=new Vector3(mTransform.localScale.x,0f,mTransform.localScale.z);
					Player.SetActive(true);
				}
			}
		}

		// Tiles cover 1.2 times the maze size, rounded up: a 10 by 10 maze gives 12 by 12 tiles,
		// and a size of 7 gives 8.4, so 9.
		float x = Size.x*1.2f;
		int x2 = Mathf.CeilToInt(x);
		
		float y = Size.y*1.2f;
		int y2 = Mathf.CeilToInt(y);
		
		GameObject Floor2=new GameObject("Floors");
		GameObject Celling2=new GameObject("Celling");
		
		for (int i=0; i < x2; i++) 
		{
			for(int j=0;j<y2;j++)
			{
				// Tiles sit 5 units apart with centres at 2.5, 7.5, 12.5 and so on, floor at y -2
				// and ceiling at y 2, grouped under two new parent objects.
				GameObject FloorTemp=Instantiate(Floor,new Vector3(2.5f+5*i,-2f,2.5f+5*j),Floor.transform.rotation) as GameObject;
				GameObject CellingTemp=Instantiate(Celling,new Vector3(2.5f+5*i,2f,2.5f+5*j),Celling.transform.rotation) as GameObject;
				CellingTemp.transform.parent=Celling2.transform;
				CellingTemp.name="Celling"+i+"_"+j;	
				FloorTemp.transform.parent=Floor2.transform;
				FloorTemp.name="Floor "+i+"_"+j;
			}
		}
		
	}

	public void OnMultiplayer()
	{
		print("OnMultiplayer");
		Size=GameSystem.GetSizeMaze();
		// Takes the array held by MultiplayerSystem instead of creating one.
		int[,] m1 = MultiplayerSystem.instance.MazeArray;
		maze.GenerateFromArray(m1);
		for (int i=0; i<m1.GetLength(0); i++) 
		{
			for (int j=0; j<m1.GetLength(1); j++) 
			{
				if(m1[i,j]==-2 && !isCreatePlayer)
				{
					isCreatePlayer=true;
					Player.transform.position=new Vector3(mTransform.localScale.x,0f,mTransform.localScale.z);
					Player.SetActive(true);
				}
			}
		}
		float x = Size.x*1.2f;
		int x2 = Mathf.CeilToInt(x);
		
		float y = Size.y*1.2f;
		int y2 = Mathf.CeilToInt(y);
		
		GameObject Floor2=new GameObject("Floors");
		GameObject Celling2=new GameObject("Celling");
		
		for (int i=0; i < x2; i++) 
		{
			for(int j=0;j<y2;j++)
			{
				GameObject FloorTemp=Instantiate(Floor,new Vector3(2.5f+5*i,-2f,2.5f+5*j),Floor.transform.rotation) as GameObject;
				GameObject CellingTemp=Instantiate(Celling,new Vector3(2.5f+5*i,2f,2.5f+5*j),Celling.transform.rotation) as GameObject;
				CellingTemp.transform.parent=Celling2.transform;
				CellingTemp.name="Celling"+i+"_"+j;	
				FloorTemp.transform.parent=Floor2.transform;
				FloorTemp.name="Floor "+i+"_"+j;
			}
		}
		for(int i=0;i<MultiplayerSystem.instance.Players.Count;i++)
		{
			if(MultiplayerSystem.instance.Players[i].ParticipantId!=MultiplayerSystem.instance.PlayerID)
			{
				// PlayersModels is indexed by the participant's position in Players, so it needs
				// at least as many entries as there are players; each remote model spawns at the
				// local player's position.
				GameObject Player_temp=Instantiate(PlayersModels[i],Player.transform.position,Quaternion.identity) as GameObject;
				PlayerClass temp=new PlayerClass();
				temp.Model=Player_temp;
				temp.ParticipantID=MultiplayerSystem.instance.Players[i].ParticipantId;
				PlayerInfo.Add(temp);
				FriendSystem F=Player_temp.GetComponent<FriendSystem>();
				F.SetParticipant(MultiplayerSystem.instance.Players[i].ParticipantId);
			}
		}
		// The local player is added last, with its id from GPGMultiplayer, while the loop above
		// skips by MultiplayerSystem.instance.PlayerID.
		PlayerClass temp2=new PlayerClass();
		temp2.Model=Player;
		temp2.ParticipantID=GPGMultiplayer.getCurrentPlayerParticipantId();
		PlayerInfo.Add(temp2);
    }

	private void LeftRoom(string player)
	{
		for(int i=0;i<PlayerInfo.Count;i++)
		{
			if(PlayerInfo[i].ParticipantID==player)
			{
				PlayerInfo.RemoveAt(i);
			}
		}
		if(OnLeftRoom!=null)
		{
			OnLeftRoom(player);
		}
	}

	private void GetMessage(string player,byte[] message)
	{
		if(ByteConverter.GetName(message)=="Died")
		{
			for(int i=0;i<PlayerInfo.Count;i++)
			{
				if(PlayerInfo[i].ParticipantID==player)
				{
					PlayerInfo[i].Died=true;
				}
			}
		}
	}

	/// <summary>
	/// The stored value is a page count: "3" becomes 4, empty data becomes 1, and a non-numeric
	/// string makes int.Parse throw; the result is written back under key 1, which Page requests on
	/// each pickup.
	/// </summary>
	void LoadCloudData(int key, string data)
	{
		print("DataCloud: "+data+" Key: "+key);
		if(!string.IsNullOrEmpty(data))
		{
			int Pages=int.Parse(data)+1;
			print("PagesAll: "+Pages);
			PlayGameServices.setStateData(Pages.ToString(),1);
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",Pages); 
		}
		else
		{
			int Pages=1;
			print("PagesAll: "+Pages);
			PlayGameServices.setStateData(Pages.ToString(),1);
			PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",Pages);
		}
	}

	/// <summary>
	/// A failed load counts as no stored pages, so 1 is stored and submitted.
	/// </summary>
	void LoadCloudDataFailed(string data)
	{
		print("DataCloud: "+data);
		int Pages=1;
		print("PagesAll: "+Pages);
		PlayGameServices.setStateData(Pages.ToString(),1);
		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",Pages); 
	}

	IEnumerator OnCheckNewVersion ()
	{
		WWW www = new WWW("https://updates.example/SlenderVersion.txt");
		yield return www;
		if(www.isDone)
		{
			if(VersionManager.isTestingVersion())
			{
				print(www.text);
			}
			// Versions are compared as floats, and the notice shows only when the downloaded
			// number is greater; a failed request or an unreadable number shows none.
			float BundleVersion=float.Parse(VersionManager.GetBundleVersion(),CultureInfo.InvariantCulture),ServerVersion;
			float.TryParse(www.text,NumberStyles.Float,CultureInfo.InvariantCulture,out ServerVersion);
			if(BundleVersion<ServerVersion)
			{
				UIStatus.Show(Localization.Get("NewVersion"));
			}
		}
	}

	public static List<GameObject> GetPlayersGameObjects()
	{
		List<GameObject> temp=new List<GameObject>();
		for(int i=0;i<instance.PlayerInfo.Count;i++)
		{
			temp.Add(instance.PlayerInfo[i].Model);
		}
		return temp;
	}

	public static List<Transform> GetPlayersTransforms()
	{
		List<Transform> temp=new List<Transform>();
		for(int i=0;i<instance.PlayerInfo.Count;i++)
		{
			temp.Add(instance.PlayerInfo[i].Model.transform);
		}
		return temp;
	}

	/// <summary>
	/// Skips entries whose model is null or destroyed, and the local participant.
	/// </summary>
	public static List<Transform> GetPlayersListWithoutPlayer()
	{
		List<Transform> temp=new List<Transform>();
		for(int i=0;i<instance.PlayerInfo.Count;i++)
		{
			if(instance.PlayerInfo[i].Model!=null && instance.PlayerInfo[i].ParticipantID!=MultiplayerSystem.instance.PlayerID)
			{
				temp.Add(instance.PlayerInfo[i].Model.transform);
			}
		}
		return temp;
	}
}
