using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the player data, money display and current system that other scripts reach through
/// FindObjectOfType.
/// </summary>
public class GameManager : MonoBehaviour
{
    public PlayerData playerData;
    public TextMeshProUGUI moneyText;
    public KeyCode tabletButton = KeyCode.Tab;
    public PSystem currentPSystem;
    public bool tabletEnabled = false;
    public RectTransform tabletUI;
    public Planet tabletFocusedPlanet;
    public CameraMove cam;

    // DEBUG:
    private bool DEBUG_RESET_PLAYERDATA_ON_START = false; // Change to false on release

    void Start()
    {
        // Get back the saved money
        playerData.Load();

        // Load runs first, so when the reset is on it overwrites the loaded money.
        if (DEBUG_RESET_PLAYERDATA_ON_START)
        {
            // Reset money to starter values
            playerData.ResetPlayerData();
        }
    }

    // Update is called once per frame
    void Update()
    {
        moneyText.text = "Money: " + playerData.playerMoney;
    }

    /// <summary>
    /// Takes a build index.
    /// </summary>
    public void ChangeScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
