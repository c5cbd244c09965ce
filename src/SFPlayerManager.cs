/*
 * Keeps a health record for each PhotonPlayer, reached through the static Instance that Awake
 * sets. AddPlayerStats creates a record starting at 100 health, but only if that player has none
 * yet. ModifyHealth adds a signed amount to an existing record. GetPlayerHealth returns 0 for an
 * unknown player, so an unknown player cannot be told apart from one at zero health.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SFPlayerManager : MonoBehaviour
{
    public static SFPlayerManager Instance;
    private List<PlayerStats> playerStats = new List<PlayerStats>();

    private void Awake()
    {
        Instance = this;
    }
    
    #region Player Stats

    public void AddPlayerStats(PhotonPlayer photonPlayer)
    {
        int index = playerStats.FindIndex(x => x.PhotonPlayer == photonPlayer);
        
        if (index == -1)
        {
            playerStats.Add(new PlayerStats(photonPlayer, 100));
        }
        else
        {
            Debug.Log("no need to add");
        }
    }

    /// <summary>
    /// A player with no record is ignored, and no record is created for them.
    /// </summary>
    public void ModifyHealth(PhotonPlayer photonPlayer, int value)
    {
        int index = playerStats.FindIndex(x => x.PhotonPlayer == photonPlayer);

        if (index != -1)
        {
            PlayerStats currentPlayerStats = playerStats[index];
            
            // PlayerStats is a class, so changing this local reference updates the record stored
            // in the list.
            currentPlayerStats.Health += value;
        }
    }

    public int GetPlayerHealth(PhotonPlayer photonPlayer)
    {
        int index = playerStats.FindIndex(x => x.PhotonPlayer == photonPlayer);

        if (index != -1)
        {
            PlayerStats currentPlayerStats = playerStats[index];
            return currentPlayerStats.Health;
        }

        return 0;
    }

    #endregion
}

public class PlayerStats
{
    public readonly PhotonPlayer PhotonPlayer;
    public int Health;

    public PlayerStats(PhotonPlayer photonPlayer, int health)
    {
        PhotonPlayer = photonPlayer;
        Health = health;
    }
}
