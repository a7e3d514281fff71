using System;
using UnityEngine;

/// <summary>
/// Sits on the NetworkLevelLoader prefab that the main menu creates once; it survives level loads
/// and keeps the nickname. SimpleLevelLoad makes every peer, this one included, load the level.
/// </summary>
[Serializable]
public class NetworkManager : MonoBehaviour
{
    [NonSerialized]
    public static string playerName = string.Empty;

    public virtual void Awake()
    {
        DontDestroyOnLoad(this);
        playerName = PlayerPrefs.GetString("Nickname");
    }

    public virtual void SimpleLevelLoad(string level)
    {
        networkView.RPC("LoadLevelEverywhere", RPCMode.All, level);
    }

    [RPC]
    public virtual void LoadLevelEverywhere(string level)
    {
        Application.LoadLevel(level);
    }
}
