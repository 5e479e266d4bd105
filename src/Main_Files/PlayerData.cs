using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "ScriptableObjects/PlayerData")]
public class PlayerData : ScriptableObject
{
    public float starterMoney = 1000f;
    public float playerMoney;
    public List<PSystemObject> solarSystems;
    public int latestSystemUnlock;
    
    /// <summary>
    /// A negative amount spends money. Every call saves.
    /// </summary>
    public void ChangeMoney(float amount){
        playerMoney += amount;

        // Update playerPrefs
        Save();
    }

    public void SetMoney(float amount){
        playerMoney = amount;
    }

    /// <summary>
    /// Having exactly the amount counts as affordable.
    /// </summary>
    public bool CanAfford(float amount){
        return playerMoney >= amount;
    }

    /// <summary>
    /// Only money is stored, and it is cast to int, so fractions are lost on reload.
    /// </summary>
    public void Save()
    {
        // Store Player Data for User to access on new game
        PlayerPrefs.SetInt("PlayerMoney", (int)playerMoney);
        PlayerPrefs.Save();
    }

    public void Load()
    {
        // With no saved key this loads 0, not starterMoney.
        playerMoney = PlayerPrefs.GetInt("PlayerMoney", 0);
    }

    // For debug
    public void ResetMoney()
    {
        playerMoney = 0;
        Save();
    }

    public PSystemObject GetLatestSystemUnlock()
    {
        return solarSystems[latestSystemUnlock];
    }

    /// <summary>
    /// Needs another system in the list after the latest one.
    /// </summary>
    public void UnlockNextSolarSystem()
    {
        solarSystems[latestSystemUnlock + 1].unlocked = true;
        latestSystemUnlock++;
    }

    public void ResetPlayerData()
    {
        // Reset money and unlocked solar systems to starter values
        playerMoney = starterMoney;

        // Reset unlocked states
        for (int i = 0; i < solarSystems.Count; i++)
        {
            solarSystems[i].unlocked = false;
        }

        // For small test game, this is okay.
        solarSystems[0].unlocked = true;
        // Needs at least one system, and the first one is always left unlocked.
        latestSystemUnlock = 0;
    }
}
