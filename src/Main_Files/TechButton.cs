/*
 * Fills a shop button from techObj at Start with its picture, name, price and up to two stat icons
 * with rate arrows. Nonzero atmos, temp and water rates are checked in that order. The first fills
 * stat1 and effect1, and later ones go to stat2 and effect2, which are hidden when at most one
 * rate is nonzero. SetStatDisplay picks the icon and an arrow sized by the rate, rotating the
 * arrow for negative rates.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TechButton : MonoBehaviour
{
    public TechObject techObj;
    public Image techImage;
    public TextMeshProUGUI techName;
    public Image stat1;
    public Image stat2;
    public Image effect1;
    public Image effect2;
    public TextMeshProUGUI techPrice;
    public Sprite energySprite;
    public Sprite atmosSprite;
    public Sprite tempSprite;
    public Sprite waterSprite;
    public Sprite arrow1;
    public Sprite arrow2;
    public Sprite arrow3;

    // Start is called before the first frame update
    void Start()
    {
        // Update properties
        techImage.sprite = techObj.sprite;
        techName.text = techObj.objName;
        techPrice.text = "$" + techObj.cost;

        // Update stat displays
        int stats = 0;
        if (techObj.atmosRate != 0f)
        {
            SetStatDisplay(stat1, atmosSprite, effect1, techObj.atmosRate);
            stats++;
        }
        if (techObj.tempRate != 0f)
        {
            // stats counts the nonzero rates seen so far, which decides whether this one goes to
            // the first or second slot.
            if (stats == 0)
            {
                SetStatDisplay(stat1, tempSprite, effect1, techObj.tempRate);
            }
            else
            {
                // Nice if for icons spacing
                stat2.gameObject.SetActive(true);
                effect2.gameObject.SetActive(true);
                SetStatDisplay(stat2, tempSprite, effect2, techObj.tempRate);
            }

            stats++;
        }
        if (techObj.waterRate != 0f)
        {
            if (stats == 0)
            {
                SetStatDisplay(stat1, waterSprite, effect1, techObj.waterRate);
            }
            else
            {
                // Nice if for icons spacing
                stat2.gameObject.SetActive(true);
                effect2.gameObject.SetActive(true);
                SetStatDisplay(stat2, waterSprite, effect2, techObj.waterRate);
            }

            stats++;
        }

        // Set second stat to inactive if less than 2 stats
        if (stats <= 1)
        {
            stat2.gameObject.SetActive(false);
            effect2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rotate adds 180° to the arrow's current z rotation, so each call with a negative effect
    /// turns it over once; Start calls this at most once per slot.
    /// </summary>
    void SetStatDisplay(Image statImage, Sprite statSprite, Image effectImage, float effect)
    {
        // Update 
        statImage.sprite = statSprite;
        
        float effectAbs = Mathf.Abs(effect);
        // Only logs; the switch below still runs.
        if (effect > 3f || effect < -3f)
        {
            // error
            Debug.Log("WARNING: SetStatDisplay() not functioning properly because effect rate is out of bounds");
        }


        // Matches are exact, so a magnitude such as 1.5 or 0.5 leaves effectImage with whatever
        // sprite it already had.
        switch (effectAbs)
        {
            case 1f:
                effectImage.sprite = arrow1;
                break;
            case 2f:
                effectImage.sprite = arrow2;
                break;
            case 3f:
                effectImage.sprite = arrow3;
                break;
        }

        // Flip if negative
        if (effect < 0)
            effectImage.rectTransform.Rotate(180*Vector3.forward);
    }
}
