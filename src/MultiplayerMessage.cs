/*
 * Handles room-wide real-time messages and a local chat panel. Start stores the component in a
 * static field, which LeaveRoom uses as a presence check, and broadcasts "LoadLevelFinish".
 * GetMessage dispatches incoming messages by name to status pop-ups, chat lines or a delayed
 * "Develop" reply. Chat lines are NGUI labels under Chat, kept in ChatList in arrival order,
 * stacked downward and each removed ten seconds after it appears.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class MultiplayerMessage : MonoBehaviour
{
    public GameObject Chat;
    public Font ChatFont;

    List<GameObject> ChatList = new List<GameObject>();
    static MultiplayerMessage instance;
    void Start()
    {
        instance = this;
        ByteConverter.SendMessageAll(true, "LoadLevelFinish", true);
    }

    void OnEnable()
    {
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent += GetMessage;
    }

    void OnDisable()
    {
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= GetMessage;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            // Pressing G adds a local line only, with a number from 0 to 121; nothing is sent.
            OnNewMessageChat("Me", "Hello World" + Random.Range(0, 122));
        }
    }

    void GetMessage(string player, byte[] message)
    {
        string Message = ByteConverter.GetName(message);
        if (Message == "UIStatus")
        {
            string Text = ByteConverter.GetString(message);
            UIStatus.Show(Text);
        }
        else if (Message == "SlenderKill")
        {
            string Text = MultiplayerSystem.GetParticipant(player).displayName;
            UIStatus.Show(Text + Localization.Get("Died"));
        }
        else if (Message == "Chat")
        {
            // The line is added a tenth of a second later through vp_Timer, not inside the receive
            // callback.
            vp_Timer.In(0.1f, delegate
            {
                OnNewMessageChat(MultiplayerSystem.GetParticipant(player).displayName, ByteConverter.GetString(message));
            });
        }
        else if (Message == "Develop")
        {
            UIStatus.Show(Localization.Get("Develop"));
        }
        else if (Message == "LoadLevelFinish")
        {
            // In a testing version, the sender of "LoadLevelFinish" is sent "Develop" two seconds
            // later, which GetMessage turns into the localized notice.
            if (VersionManager.isTestingVersion())
            {
                vp_Timer.In(2, delegate
                {
                    ByteConverter.SendMessage(true, "Develop", "1", player);
                });
            }
        }
    }

    public static void LeaveRoom(GPGMultiplayerParticipant Participant)
    {
        if (instance != null)
        {
            bool died = false;
            // Scans every PlayerInfo entry. The left-game notice is skipped if any entry with this
            // participant ID is marked Died.
            for (int i = 0; i < FirstPersonMainScript.instance.PlayerInfo.Count; i++)
            {
                if (Participant.participantId == FirstPersonMainScript.instance.PlayerInfo[i].ParticipantID && FirstPersonMainScript.instance.PlayerInfo[i].Died)
                {
                    died = true;
                }
            }
            if (!died)
            {
                UIStatus.Show(Participant.displayName + Localization.Get("LeftGame"));
            }
        }
    }

    void OnNewMessageChat(string player, string message)
    {
        GameObject ChatLine = NGUITools.AddChild(Chat);
        ChatLine.name = "Chat: " + Time.time;
        UILabel Message = ChatLine.AddComponent<UILabel>();
        Message.trueTypeFont = ChatFont;
        Message.pivot = UIWidget.Pivot.Left;
        Message.width = 225;
        Message.height = 10;
        Message.text = player + ": " + message;
        ChatList.Add(ChatLine);
        print(ChatList.Count);
        for (int i = 0; i < ChatList.Count; i++)
        {
            // Position follows list index: the first line sits at y = -15 and the second at -30,
            // so the oldest line stays on top.
            ChatList[i].transform.localPosition = new Vector3(0, -15 * (i + 1), 0);
        }
        // After ten seconds the line is removed from the list and destroyed, and the remaining
        // lines are restacked so the gap closes.
        vp_Timer.In(10, delegate
        {
            ChatList.Remove(ChatLine);
            Destroy(ChatLine);
            RefreshChatList();
        });
    }

    void RefreshChatList()
    {
        for (int i = 0; i < ChatList.Count; i++)
        {
            ChatList[i].transform.localPosition = new Vector3(0, -15 * (i + 1), 0);
        }
    }

    public void TestChat()
    {
        string Message = UIInput.current.value;
        if (!string.IsNullOrEmpty(Message))
        {
            // Symbols are stripped before the text is broadcast and shown locally under the
            // localized "Me" name. The input is then deselected and cleared. Empty or null input
            // sends nothing.
            Message = NGUITools.StripSymbols(Message);
            ByteConverter.SendMessageAll(true, "Chat", Message);
            OnNewMessageChat(Localization.Get("Me"), Message);
            UIInput.current.isSelected = false;
            UIInput.current.value = string.Empty;
        }
    }
}
