using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tablet page listing solar systems. It shows the selected one with Buy or Go depending on its
/// unlock state.
/// </summary>
public class SystemPanel : MonoBehaviour
{
    // For changing current planet info
    public TabletHandler tabletHandler;

    // Reset on scene entry
    public TextMeshProUGUI currentSystemNameText;
    public TextMeshProUGUI currentPlanetNameText;
    public TextMeshProUGUI currentPlanetDescText;

    public TextMeshProUGUI planetNameText;
    public TextMeshProUGUI systemNameText;
    public TextMeshProUGUI systemDescriptionText;
    public TextMeshProUGUI systemPriceText;
    public Button BuyButton;
    public Button GoButton;

    // Private varaibles
    private GameManager gameManager;
    private Planet currentPlanet;
    private PSystemObject selectedSystem;

    // Start is called before the first frame update
    void Start()
    {
        // Must be found before SelectSystem runs, since SelectSystem compares against the current
        // system.
        gameManager = FindObjectOfType<GameManager>();

        // Initialize selection to the current system
        SelectSystem(gameManager.currentPSystem.systemRecord);

    }

    // Update is called once per frame
    void Update()
    {
        // Update planet button to tablet
        currentPlanet = tabletHandler.tabletFocusedPlanet;
        // The planet button text is refreshed only while the tablet has a focused planet.
        if (currentPlanet != null)
        {
            planetNameText.text = currentPlanet.planetName;
        }

        // Update current Planet Name
        currentSystemNameText.text = gameManager.currentPSystem.systemRecord.defaultName;
        currentPlanetNameText.text = tabletHandler.tabletFocusedPlanet.planetName;
        currentPlanetDescText.text = tabletHandler.tabletFocusedPlanet.planetDescription;
    }

    public void SelectSystem(PSystemObject system)
    {
        selectedSystem = system;

        systemNameText.text = system.defaultName;
        systemDescriptionText.text = system.description;
        systemPriceText.text = "$" + system.price.ToString();
        // The price is hidden by default and shown only when Buy is offered.
        systemPriceText.gameObject.SetActive(false);


        // There are three states: the current system gets no button, an unlocked one gets Go, and
        // a locked one gets Buy plus its price.
        if (system == gameManager.currentPSystem.systemRecord)
        {
            // Currently in selected System
            BuyButton.gameObject.SetActive(false);
            GoButton.gameObject.SetActive(false);
        }
        else
        {
            if (system.unlocked)
            {
                // System already unlocked, can go to system
                GoButton.gameObject.SetActive(true);
                BuyButton.gameObject.SetActive(false);
            }
            else
            {
                // System not unlocked, can buy
                GoButton.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(true);
                systemPriceText.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts on the system last passed to SelectSystem, and an exact balance is enough. Running
    /// SelectSystem again afterwards swaps Buy for Go.
    /// </summary>
    public void BuySystem()
    {
        // Buy selectedSystem
        if (gameManager.playerData.CanAfford(selectedSystem.price))
        {
            // Allow player to use GoButton
            selectedSystem.unlocked = true;

            // Deduct points
            gameManager.playerData.ChangeMoney(-selectedSystem.price);

            // Update UI
            SelectSystem(selectedSystem);
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    /// <summary>
    /// Loads by scene name, so defaultName must match a scene in the build. Nothing loads for a
    /// locked system.
    /// </summary>
    public void GoToSystem()
    {
        // System must be unlocked in order to go
        Debug.Log("Exiting scene");

        // Go to selected System
        if (selectedSystem.unlocked)
            SceneManager.LoadScene(selectedSystem.defaultName);
    }
}
