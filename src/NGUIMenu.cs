using UnityEngine;
using System.Collections;
using GooglePlayGames;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Globalization;

public class NGUIMenu : MonoBehaviour {

    public UICenterOnChild DifficultySP;
    public UILabel LanguageLabel;
    public UILabel SignInOutLabel;
    public Transform MultiplayerPanel;

    void Awake () {
		PlayGameServices.setWelcomeBackToastSettings(GPGToastPlacement.TOP, 1);
		#if UNITY_ANDROID
		if (VersionManager.isTestingVersion()) {
			PlayGameServices.enableDebugLog(true);
		}
		#endif
    }

	void Start () {
		EasyFader.FadeOut(Color.black, 2f);
        if (!PlayerPrefs.HasKey("FistLanguage")) {
            if (Application.systemLanguage != SystemLanguage.Russian) {
                LanguageLabel.text = "Eng";
                Localization.language = "English";
            } else {
                LanguageLabel.text = "Rus";
                Localization.language = "Russia";
            }
            PlayerPrefs.SetInt("FistLanguage", 1);
        } else {
            if (PlayerPrefs.GetString("Language") == "English") {
                LanguageLabel.text = "Eng";
                Localization.language = "English";
            } else {
                LanguageLabel.text = "Rus";
                Localization.language = "Russia";
            }
        }
        if (!VersionManager.isTestingVersion()) {
            if (AdMobAndroid.isInterstitalReady()) {
                AdMobAndroid.displayInterstital();
            } else {
                AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
            }
        }
	}

    public void OnPlaySingleplayer () {
        if(!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        }
        int Difficulty = int.Parse(DifficultySP.centeredObject.name);
        GameSystem.SetGameMode(GameSystem.GameEnum.Singleplayer, (GameSystem.DifficultyEnum)Difficulty);
        EasyFader.FadeIn(Color.black, 2f, delegate {
            Application.LoadLevel("Scene");
        });
    }

    public void OnExit () {
        EasyFader.FadeIn(Color.black, 2f, delegate {
			print ("Quit");
            Application.Quit();
        });
    }

    public void OnLanguage () {
        if (Localization.language == "Russia") {
            LanguageLabel.text = "Eng";
            Localization.language = "English";
        } else {
            LanguageLabel.text = "Rus";
            Localization.language = "Russia";
        }
    }

    public void OnContactUs () {
        string email = "support@studio.example";
        string subject = WWW.EscapeURL("Slender: The Corridors").Replace("+","%20");
        string body = WWW.EscapeURL("").Replace("+","%20");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public void OnAchievements () {
        if (!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            PlayGameServices.showAchievements();
        }
    }

    public void OnLeaderboard () {
        if (!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            PlayGameServices.showLeaderboards();
        }
    }

	public void OnOpenGooglePlay() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.NorvalioStudio.SlenderTheCorridors");
	}

	public IEnumerator OnCheckVersion (GameObject updatePanel, GameObject panel, GameObject menu) {
        WWW www = new WWW("https://updates.example/SlenderVersion.txt");
        yield return www;
        if (www.isDone) {
			if (VersionManager.isTestingVersion()) {
				print (www.text);
			}
			// A failed request or an unreadable number shows the multiplayer panel.
			float BundleVersion = float.Parse(VersionManager.GetBundleVersion(), CultureInfo.InvariantCulture), ServerVersion;
			float.TryParse(www.text, NumberStyles.Float, CultureInfo.InvariantCulture, out ServerVersion);
			if (BundleVersion < ServerVersion) {
                updatePanel.transform.position = Vector3.zero;
            } else {
                panel.transform.position = Vector3.zero;
            }
        }
    }

    public void OnMultiplayer (GameObject updatePanel, GameObject panel, GameObject menu) {
        if(!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            menu.transform.position = new Vector3(1500f, 0f, 0f);
            StartCoroutine(OnCheckVersion (updatePanel, panel, menu));
        }
    }

    public void OnSearchServer () {
        if (Application.platform != RuntimePlatform.WindowsEditor) {
            if (!PlayGameServices.isSignedIn()) {
                PlayGameServices.authenticate();
            } else {
                UIBanner.Show("Loading...");
                GPGMultiplayer.createRoomProgrammatically(1, 3, 0);
                MultiplayerPanel.position = new Vector3 (1500f, 0f, 0f);
            }
        } else {
            MultiplayerSystem.StartMultiplayer ();
        }
    }
    
    public void OnInvateFriends () {
        if (!PlayGameServices.isSignedIn()) {
            PlayGameServices.authenticate();
        } else {
            GPGMultiplayer.showPlayerSelector(1, 3);
        }
    }

    public void OnInvitations () {
        GPGMultiplayer.showInvitationInbox();
    }

	private void OnEnable () {
		GPGMultiplayerManager.onRoomConnectedEvent += OnLoadLevel;
		GPGMultiplayerManager.onRoomCreatedEvent += OnShowWaitingUI;
		GPGMultiplayerManager.onWaitingRoomCompletedEvent += OnQuickMatchLeft;
		GPGMultiplayerManager.onInvitationReceivedEvent += OnInvitationJoin;
		GPGMultiplayerManager.onInvitationInboxCompletedEvent += OnInvitationLoading;

        UIBanner.OnBack += OnBackBanner;

        AdMobAndroidManager.interstitialReceivedAdEvent += ShowAd;
	}
	
	private void OnDisable () {
		GPGMultiplayerManager.onRoomConnectedEvent -= OnLoadLevel;
		GPGMultiplayerManager.onRoomCreatedEvent -= OnShowWaitingUI;
		GPGMultiplayerManager.onWaitingRoomCompletedEvent -= OnQuickMatchLeft;
		GPGMultiplayerManager.onInvitationReceivedEvent -= OnInvitationJoin;
		GPGMultiplayerManager.onInvitationInboxCompletedEvent -= OnInvitationLoading;

        UIBanner.OnBack -= OnBackBanner;

        AdMobAndroidManager.interstitialReceivedAdEvent -= ShowAd;
    }

    private void OnInvitationJoin (string invitation) {
        print (invitation);
        UIStatus.Show (Localization.Get ("NewInvitation"));
    }

    private void OnInvitationLoading (bool accepted) {
        if (accepted) {
            UIBanner.Show("Loading...");
            MultiplayerPanel.position = new Vector3 (1500f, 0f, 0f);
        }
    }
	
	private void OnLoadLevel (GPGRoom room, GPGRoomUpdateStatus status) {
        print("LoadLevel");
        if (GPGMultiplayer.getParticipants ().Count > 1) {
            GameSystem.SetGameMode (GameSystem.GameEnum.Multiplayer, GameSystem.DifficultyEnum.Hardcore);
        }
        else {
            GameSystem.SetGameMode (GameSystem.GameEnum.Multiplayer, GameSystem.DifficultyEnum.Normal);
        }
        MultiplayerSystem.StartMultiplayer ();
	}

	private void OnShowWaitingUI (GPGRoom room, GPGRoomUpdateStatus status) {
		GPGMultiplayer.showWaitingRoom (2);
	}

	private void OnQuickMatchLeft (bool started) {
		if (!started) {
			MultiplayerPanel.position = Vector3.zero;
			UIBanner.Hide ();
		}
	}

    private void OnBackBanner () {
        UIBanner.Hide();
        MultiplayerPanel.position = Vector3.zero;
        GPGMultiplayer.leaveRoom();
    }

    private void ShowAd () {
        AdMobAndroid.displayInterstital();
    }

}
