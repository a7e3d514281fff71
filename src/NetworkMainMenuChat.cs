/*
 * Chat lines live in one static list that RPC handlers append to, including join and leave notices
 * built from localized text, and OnGUI draws that list and sends typed input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby chat beside the main menu. While connected it draws the lines and a text field; Return
/// sends the typed line to every peer.
/// </summary>
[Serializable]
public class NetworkMainMenuChat : MonoBehaviour
{
    [NonSerialized]
    public static List<string> entries = new List<string>();
    private string chatInput = string.Empty;

    private static string ServerText(int index)
    {
        // Reads entry index of string set 3 in the current language's table.
        return ((string[][])Languages.LocalizedStrings[MainMenu.language])[3][index];
    }

    [RPC]
    public virtual void ApplyGlobalChatText(string text)
    {
        entries.Add(text);
    }

    [RPC]
    public virtual void TellEveryoneMyName(string name)
    {
        ApplyGlobalChatText(name + ServerText(12));
    }

    [RPC]
    public virtual void PlayerDisconnected()
    {
        ApplyGlobalChatText(ServerText(13));
    }

    public virtual void OnGUI()
    {
        if(Network.peerType == NetworkPeerType.Disconnected)
            return;

        foreach(string entry in entries)
            GUILayout.Label(entry);

        var keyEvent = Event.current;
        // Empty input is never sent; RPCMode.All also runs ApplyGlobalChatText on the sender, so
        // it sees its own line.
        if(keyEvent.isKey && keyEvent.keyCode == KeyCode.Return && chatInput.Length > 0)
        {
            networkView.RPC("ApplyGlobalChatText", RPCMode.All, PlayerPrefs.GetString("Nickname") + " : " + chatInput);
            chatInput = string.Empty;
        }
        // Typed text is capped at 64 characters.
        chatInput = GUILayout.TextField(chatInput, 64, GUILayout.MinWidth(275));
    }
}
