using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Used to handle Solar System icon and button
public class PSystemButton : MonoBehaviour
{
    /// <summary>
    /// The asset supplies the name, price and unlock state shown on this button.
    /// </summary>
    public PSystemObject systemObj;
    public Image lockedImage;
    public Image checkImage;
    public TextMeshProUGUI systemName;
    public TextMeshProUGUI systemPrice;

    // Start is called before the first frame update
    void Start()
    {
        // Set Star Name
        systemName.text = systemObj.defaultName;

        // Set the price of star
        systemPrice.text = "$" + systemObj.price;
    }

    // Update is called once per frame
    void Update()
    {
        // If system is unlocked, display unlocked image and check mark. Else, do opposite.
        if (systemObj.unlocked)
        {
            // Checked every frame so a purchase made elsewhere updates the icon without a refresh
            // call. Name and price are set only once, in Start.
            lockedImage.gameObject.SetActive(false);
            checkImage.gameObject.SetActive(true);
            systemPrice.gameObject.SetActive(false);
        }
        else
        {
            lockedImage.gameObject.SetActive(true);
            checkImage.gameObject.SetActive(false);
            systemPrice.gameObject.SetActive(true);
        }
    }
}
