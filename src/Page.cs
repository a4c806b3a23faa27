/*
 * A collectible page that settles onto a Room surface after spawning. When a Player enters its
 * trigger it is counted, moved out of play, requests cloud key 1, and in multiplayer broadcasts
 * its object name; peers holding a page with that name credit the sender.
 */
using UnityEngine;

public class Page : MonoBehaviour {
	
	Transform _Transform;
	string PageName;
	void Start()
	{
		_Transform=transform;
		_Transform.parent=null;
		// After a 0.1 second delay, it snaps to the nearest hit tagged Room within 100 units ahead.
		// The 180 degree turn points its forward into the surface.
		vp_Timer.In(0.1f,SetPosition);
	}

	void SetPosition()
	{
		bool Once=false;
		RaycastHit[] Hit=Physics.RaycastAll(_Transform.position,_Transform.forward,100f);
		// RaycastAll returns hits unordered; sorting by distance makes the Once check keep the
		// nearest Room hit.
		System.Array.Sort(Hit,(a,b)=>a.distance.CompareTo(b.distance));
		for(int i=0;i<Hit.Length;i++)
		{
			if(!Once && Hit[i].collider.CompareTag("Room"))
			{
				_Transform.rotation=Quaternion.LookRotation(Hit[i].normal)*Quaternion.Euler(0f,180f,0f);
				_Transform.position=Hit[i].point;
				Once=true;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			PagesSystem.TakePage();
			// The page is moved far away rather than destroyed or disabled.
			_Transform.position=new Vector3(2000f,0f,0f);

			PlayGameServices.loadCloudDataForKey(1,true);

			if(GameSystem.GetGame()==GameSystem.GameEnum.Multiplayer)
			{
				ByteConverter.SendMessageAll(true,PageName,0);
			}
		}
	}

	void OnEnable()
	{
		if(GameSystem.GetGame()==GameSystem.GameEnum.Multiplayer)
		{
			GPGMultiplayerManager.onRealTimeMessageReceivedEvent+=GetMessage;
			// Names are the message key, so each page needs a distinct name; in single player
			// PageName stays unset.
			PageName=transform.name;
		}
	}

	void OnDisable()
	{
		if(GameSystem.GetGame()==GameSystem.GameEnum.Multiplayer)
		{
			GPGMultiplayerManager.onRealTimeMessageReceivedEvent-=GetMessage;
		}
	}

	void GetMessage(string player,byte[] message)
	{
		if(ByteConverter.GetName(message)==PageName)
		{
			PagesSystem.TakePage(player);
			_Transform.position=new Vector3(2000f,0f,0f);
			// Unsubscribing after the first match keeps a repeated message from counting twice.
			GPGMultiplayerManager.onRealTimeMessageReceivedEvent-=GetMessage;
		}
	}
}
