using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tablet shop page where a tech is picked and then bought onto the focused planet or the star.
/// </summary>
public class TechShop : MonoBehaviour
{
    // For getting current focused planet
    public GameManager gameManager;
    public TabletHandler tabletHandler;
    public TextMeshProUGUI planetNameText;
    public Image selectedTechImage;
    public TextMeshProUGUI selectedTechNameText;
    public TextMeshProUGUI selectedTechDescText;
    public TextMeshProUGUI selectedTechCostText;

    // Private variables
    private Planet currentPlanet;
    public TechObject selectedTech;
    private PlayerData playerData;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();

        playerData = gameManager.playerData;

        // Reset tech panel
        selectedTechImage.gameObject.SetActive(false);
        // The detail panel stays hidden until SelectTech is called.
        selectedTechNameText.gameObject.SetActive(false);
        selectedTechDescText.gameObject.SetActive(false);
        selectedTechCostText.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Update planet button to tablet
        currentPlanet = tabletHandler.tabletFocusedPlanet;
        // Refreshed every frame, so a purchase lands on whichever planet the tablet shows at that
        // moment.
        if (currentPlanet != null)
        {
            planetNameText.text = currentPlanet.planetName;
        }
    }

    public void SelectTech(TechObject tech)
    {

        // Reset tech panel
        selectedTechImage.gameObject.SetActive(true);
        selectedTechNameText.gameObject.SetActive(true);
        selectedTechDescText.gameObject.SetActive(true);
        selectedTechCostText.gameObject.SetActive(true);

        // Set new tech panel
        selectedTech = tech;
        selectedTechImage.sprite = tech.sprite;
        selectedTechNameText.text = tech.objName;
        selectedTechDescText.text = tech.description;
        selectedTechCostText.text = "$" + tech.cost;
    }

    /// <summary>
    /// SelectTech must be called first. Planet-only tech also needs a focused planet. Money is
    /// deducted only after the tech is installed.
    /// </summary>
    public void BuyTech()
    {
        // Check if Player can afford tech
        if (playerData.CanAfford(selectedTech.cost))
        {
            // Install tech on star or planet
            if (selectedTech.planetOnly)
            {
                // Install on Planet
                currentPlanet.techHolder.AddTech(selectedTech);
            }
            else
            {
                // Install on star
                gameManager.currentPSystem.techHolder.AddTech(selectedTech);
            }

            // Remove Money
            playerData.ChangeMoney(-selectedTech.cost);

        }
        else
        {
            // Player Feedback :)
            Debug.Log("Not enough money");
        }
    }
}
