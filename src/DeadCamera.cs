/*
 * Spectator view over the other players. Start takes the list without the local player, aims the
 * RPG camera at the entry at index Player and moves the child light under it, and NextPlayer
 * shifts both together. Room-leave events drop players who are gone or dead, and a player-leave
 * event fades to black and loads the Menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadCamera : MonoBehaviour
{
	public MobileSimpleRpgCamera RpgCamera;
	public Light PointLight;
	List<Transform> Players = new List<Transform>();
	int Player;
	
	void Start ()
	{
		print ("DeadCamera");

		PointLight = gameObject.GetComponentInChildren<Light>();
		Players = FirstPersonMainScript.GetPlayersListWithoutPlayer ();
		RpgCamera.objectsToRotate = Players;
		// Start needs at least one entry, because Player starts at 0.
		RpgCamera.target = Players[Player];
		PointLight.transform.parent = Players[Player];
	}

	void OnEnable ()
	{
		FirstPersonMainScript.OnLeftRoom += LeftRoom;
		MultiplayerSystem.OnLeftPlayer += LeftPlayer;
	}

	void OnDisable ()
	{
		FirstPersonMainScript.OnLeftRoom -= LeftRoom;
		MultiplayerSystem.OnLeftPlayer -= LeftPlayer;
	}

	void NextPlayer ()
	{
		// Wraps around: with three players, index 2 goes back to 0.
		if (Player < Players.Count - 1) {
			Player++;
		} else {
			Player = 0;
		}
		
		RpgCamera.target = Players[Player];
		PointLight.transform.parent = Players[Player];
	}

	void LeftRoom (string player)
	{
		// Drops the watched players who have left (no entry any more) or died.
		for (int i = Players.Count - 1; i >= 0; i--) {
			FirstPersonMainScript.PlayerClass Info = FirstPersonMainScript.instance.PlayerInfo.Find (p => p.Model != null && p.Model.transform == Players [i]);
			if (Info == null || Info.Died) {
				Players.RemoveAt (i);
				if (Player == i && Players.Count > 0) {
					NextPlayer ();
				}
			}
		}
		
		RpgCamera.objectsToRotate = Players;
	}

	void LeftPlayer ()
	{
		EasyFader.FadeIn (Color.black, 2.0f, () => {
			Application.LoadLevel ("Menu");
		});
	}
}
