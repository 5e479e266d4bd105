/*
 * Scrolls the camera along x with two keys, clamped to minX..maxX, and keeps focus on the planet
 * whose x is nearest. When that planet is within distanceToShowStats, its name and its atmos, temp
 * and water values appear on sliders and percentage texts. Each Planet reports its rates every
 * frame through UpdateStatRates, and only the focused planet's rates are kept. SetRateImage turns
 * those rates into arrow sprites, colours and flips. Start caches planet x positions once and
 * focuses index 0, so the PSystem needs at least one planet before any Update.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{
    public float speed = 5f;
    public float maxX = 20f;
    public float minX;
    public KeyCode leftButton = KeyCode.A;
    public KeyCode rightButton = KeyCode.D;
    public Slider AtmosSlider;
    public Slider TempSlider;
    public Slider WaterSlider;
    public Image atmosRateImage;
    public Image tempRateImage;
    public Image waterRateImage;
    public Color goodColor;
    public Color badColor;
    /// <summary>
    /// equiv is shown for a rate at or below minRateThreshold; the three arrows cover growing rate
    /// magnitudes.
    /// </summary>
    public Sprite arrow1, arrow2, arrow3, equiv;
    public TextMeshProUGUI planetNameText;
    public TextMeshProUGUI atmosDisplayText;
    public TextMeshProUGUI tempDisplayText;
    public TextMeshProUGUI waterDisplayText;
    public Planet focusedPlanet;
    /// <summary>
    /// TabletHandler clears this while the tablet is open; FocusOnPlanet still moves the camera
    /// when it is false.
    /// </summary>
    public bool canMove = true;
    /// <summary>
    /// With these defaults, SetRateImage shows equiv for |rate| ≤ 0.1, arrow1 up to 1, arrow2 up to
    /// 2 and arrow3 above that.
    /// </summary>
    public float minRateThreshold = 0.1f;
    public float arrow1Threshold = 1f;
    public float arrow2Threshold = 2f;
    public float distanceToShowStats = 5f;
    public bool showPlanetStats = false;

    // Private Variables
    private PSystem star;
    /// <summary>
    /// Focus searching steps only between list neighbours, so it finds the nearest planet when
    /// star.planets is ordered by x.
    /// </summary>
    private float[] planetCoords;
    private int currentPlanetIndex;
    private float displayAtmos, displayTemp, displayWater;
    /// <summary>
    /// These keep the previous planet's rates after a focus change, until the newly focused
    /// planet's next Update reports.
    /// </summary>
    private float lastAtmosRate, lastTempRate, lastWaterRate;

    // Start is called before the first frame update
    void Start()
    {
        AtmosSlider.interactable = false;
        TempSlider.interactable = false;
        WaterSlider.interactable = false;
        star = FindObjectOfType<PSystem>();
        planetCoords = new float[star.planets.Count];
        for (int i = 0; i < star.planets.Count; i++)
        {
            planetCoords[i] = star.planets[i].transform.position.x;
        }
        currentPlanetIndex = 0;
        focusedPlanet = star.planets[0];
    }

    // Update is called once per frame
    void Update()
    {
        // Move Camera
        if (canMove)
        {
            if (Input.GetKey(leftButton))
            {
                // Move camera Left
                if (transform.position.x > minX)
                    transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z);
            }

            if (Input.GetKey(rightButton))
            {
                // Move camera Right
                if (transform.position.x < maxX)
                    transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
            }

            // Set bounds
            if (transform.position.x > maxX)
                transform.position = new Vector3(maxX, transform.position.y, transform.position.z);

            if (transform.position.x < minX)
                transform.position = new Vector3(minX, transform.position.y, transform.position.z);
        }

        // Check proximity to planets:
        float offset = Mathf.Abs(transform.position.x - planetCoords[currentPlanetIndex]);
        // If at least one planet to the left, see if closer
        if (currentPlanetIndex > 0)
            if (Mathf.Abs(transform.position.x - planetCoords[currentPlanetIndex-1]) < offset)
        {
            // Focus moves at most one planet per frame, so after a FocusOnPlanet jump it walks
            // over several frames. The right-hand check can't undo this step, because the old
            // planet's distance equals offset and is not less.
            currentPlanetIndex--;
            focusedPlanet = star.planets[currentPlanetIndex];
        }
        // If at least one planet to the right, see if closer
        if (currentPlanetIndex < planetCoords.Length - 1) 
            if (Mathf.Abs(transform.position.x - planetCoords[currentPlanetIndex+1]) < offset)
        {
            currentPlanetIndex++;
            focusedPlanet = star.planets[currentPlanetIndex];
        }

        // Check proximity to toggle planet stats
        showPlanetStats = (offset <= distanceToShowStats);
        // offset was measured to the planet focused at the start of this frame, so visibility uses
        // that distance even when focus just changed.
        if (showPlanetStats)
        {
            // Update text and slider values
            planetNameText.text = focusedPlanet.planetName;
            // Stats run from 0 to 100, so dividing by 100 maps them into 0 to 1 for the sliders.
            AtmosSlider.value = focusedPlanet.atmos/100;
            TempSlider.value = focusedPlanet.temp/100;
            WaterSlider.value = focusedPlanet.water/100;

            // set atmos percent
            displayAtmos = focusedPlanet.atmos * 2f - 100f;
            // Each stat maps to a signed percent around the midpoint 50: 75 gives +50.0%, 50 gives
            // 0.0% and 20 gives -60.0%.
            displayTemp = focusedPlanet.temp * 2f - 100f;
            displayWater = focusedPlanet.water * 2f - 100f;
            atmosDisplayText.text = displayAtmos.ToString("F1") + "%";
            tempDisplayText.text = displayTemp.ToString("F1") + "%";
            waterDisplayText.text = displayWater.ToString("F1") + "%";
            // If positive, add +
            if (focusedPlanet.atmos > 50f) { atmosDisplayText.text = "+" + atmosDisplayText.text; }
            if (focusedPlanet.temp > 50f) { tempDisplayText.text = "+" + tempDisplayText.text; }
            if (focusedPlanet.water > 50f) { waterDisplayText.text = "+" + waterDisplayText.text; }
        }

        // Only update GameObject if different
        if (showPlanetStats != planetNameText.gameObject.activeSelf)
        {
            planetNameText.gameObject.SetActive(showPlanetStats);
            AtmosSlider.gameObject.SetActive(showPlanetStats);
            TempSlider.gameObject.SetActive(showPlanetStats);
            WaterSlider.gameObject.SetActive(showPlanetStats);
        }

        // Update Rates:
        SetRateImage(atmosRateImage, focusedPlanet.atmos, lastAtmosRate);
        // Rate images update every frame, even while stats are hidden.
        SetRateImage(tempRateImage, focusedPlanet.temp, lastTempRate);
        SetRateImage(waterRateImage, focusedPlanet.water, lastWaterRate);
    }

    public void UpdateStatRates(Planet p, float atmosRate, float tempRate, float waterRate)
    {
        // Reference check: reports from any planet other than the focused one are ignored.
        if (p != focusedPlanet)
            return;

        lastAtmosRate = atmosRate;
        lastTempRate = tempRate;
        lastWaterRate = waterRate;
    }

    /// <summary>
    /// The arrow is coloured good when the stat moves toward 50 and bad when it moves away. It is
    /// flipped vertically for rates at or below zero. Example: stat 70 with rate -1.5 gives arrow2,
    /// goodColor and y scale -1.
    /// </summary>
    public void SetRateImage(Image rateImage, float statValue, float statRate)
    {
        float absStatRate = Mathf.Abs(statRate);

        // Determine which arrow
        if (absStatRate <= minRateThreshold)
        {
            rateImage.sprite = equiv;
            rateImage.color = Color.white;
            return;
        }

        if (absStatRate <= arrow1Threshold)
            rateImage.sprite = arrow1;
        else if (absStatRate <= arrow2Threshold)
            rateImage.sprite = arrow2;
        else
            rateImage.sprite = arrow3;

        // Determine color
        if (statValue <= 50f)
        {
            if (statRate < 0)
                rateImage.color = badColor; // Getting Worse
            else
                rateImage.color = goodColor;
        }
        else
        {
            if (statRate < 0)
                rateImage.color = goodColor; // Getting Better
            else
                rateImage.color = badColor;
        }

        // Determine flip
        if (statRate <= 0f)
            rateImage.transform.localScale = Vector3.one - 2 * Vector3.up;
        else
            rateImage.transform.localScale = Vector3.one;
    }

    public void FocusOnPlanet(int planetIndex)
    {
        // Keeps y and z and skips the minX/maxX clamp; planetIndex must be a valid index into
        // planetCoords.
        transform.position = new Vector3(planetCoords[planetIndex], transform.position.y, transform.position.z);
    }
}
