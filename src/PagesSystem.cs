/*
 * Holds the page count on one instance assigned in Start, which every static method needs. Each
 * pickup, local or reported by another participant, increments it, shows "n/8" and raises the
 * "LoudBoom" volume, then notifies OnTakePage listeners.
 */
using UnityEngine;

public class PagesSystem : MonoBehaviour {

	public int Page;
	public Transform Player;
	private static PagesSystem instance;
	void Start()
	{
		AudioController.PlayMusicPlaylist();
		instance=this;
	}

	public delegate void onTakePage();
	public static event onTakePage OnTakePage;
	public static void TakePage()
	{
		instance.Page++;
		instance.ShowMessage();
		if(!AudioController.IsPlaying("LoudBoom"))
		{
			AudioController.StopMusic(3f);
			AudioController.Play("LoudBoom",instance.Player); 
			// Volume grows by 0.1 per page from 0.3: page 3 gives 0.6, page 7 gives 1.0.
			AudioController.SetCategoryVolume("LoudBoom",0.3f+instance.Page/10f);
		}
		else
		{
			AudioController.SetCategoryVolume("LoudBoom",0.3f+instance.Page/10f);
		}
		if(OnTakePage!=null)
		{
			OnTakePage();
		}
	}

	static vp_Timer.Callback cw ;
	public static void TakePage(string player)
	{
		instance.Page++;
		GPGMultiplayerParticipant Participant=MultiplayerSystem.GetParticipant(player);
		
		// A remote pickup first shows the picker's display name, and the count follows two seconds
		// later.
		UIStatus.Show(Participant.displayName+Localization.Get("PickedPage"));
		vp_Timer.In(2f,() => { instance.ShowMessage();}); 
		if(!AudioController.IsPlaying("LoudBoom"))
		{
			AudioController.StopMusic(3f);
			AudioController.Play("LoudBoom",instance.Player);
			AudioController.SetCategoryVolume("LoudBoom",0.3f+instance.Page/10f);
		}
		else
		{
			AudioController.SetCategoryVolume("LoudBoom",0.3f+instance.Page/10f);
		}
		if(OnTakePage!=null)
		{
			OnTakePage();
		}
	}

	private void ShowMessage()
	{
		// Any language other than "English" gets the Russian text; the total of 8 is fixed in both
		// strings.
		if(Localization.language=="English")
		{
			UIStatus.Show("Collect "+Page+"/8 pages");
		}
		else
		{
			UIStatus.Show("Собрано "+Page+"/8 листов");
		}
	}

	public static int GetPages()
	{
		return instance.Page;
	}




}
