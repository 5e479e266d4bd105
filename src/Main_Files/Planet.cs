/*
 * Simulates a planet's atmos, temp and water each frame. Installed tech pushes each stat toward
 * 100 or 0, and resistance pulls it back toward its base value. Tech rates count only while the
 * star isn't energy bankrupt, and they are reported to the camera. While every stat lies inside
 * its GameRules range, the planet earns profit per second.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    public string planetName = "PLANET";
    [TextArea]
    public string planetDescription;

    public bool isHabitable;

    public float inhabited = 0;
    public float profit = 50;
    public float atmos;
    public float temp;
    public float water;

    public float baseAtmos;
    public float baseTemp;
    public float baseWater;

    public float currentAtmosRate;
    public float currentTempRate;
    public float currentWaterRate;

    public float atmosResistance;
    public float tempResistance;
    public float waterResistance;


    /// <summary>
    /// Copied from GameRules in Start, so Update relies on Start having run.
    /// </summary>
    private float minAtmos, maxAtmos; // between [0, 100]
    private float minTemp, maxTemp; // between [0, 100]
    private float minWater, maxWater; // between [0, 100]

    public TechHolder techHolder;

    // PRIVATE INITIALIZED VARIABLES

    private GameManager gameManager;
    private PSystem star;

    private float goalAtmos;
    private float goalTemp;
    private float goalWater;

    
    public void Start()
    {
        // Initiallize variables
        gameManager = FindObjectOfType<GameManager>();
        star = FindObjectOfType<PSystem>();
        

        // Initialize atmos, temp, and water levels
        minAtmos = GameRules.atmosRange.x;
        maxAtmos = GameRules.atmosRange.y;
        minTemp = GameRules.tempRange.x;
        maxTemp = GameRules.tempRange.y;
        minWater = GameRules.waterRange.x;
        maxWater = GameRules.waterRange.y;

        atmos = baseAtmos;
        temp = baseTemp;
        water = baseWater;
    }


    public void Update()
    {
        // Get current rates
        currentAtmosRate = 0f;
        currentTempRate = 0f;
        currentWaterRate = 0f;
        // Only include tech rates if energy is not 0
        if (!star.energyBankrupt)
        {
            // Sums all tech installed on this planet; a bankrupt star leaves all three rates at
            // zero.
            foreach (TechObject t in techHolder.techObjects.Values)
            {
                currentAtmosRate += t.atmosRate;
                currentTempRate += t.tempRate;
                currentWaterRate += t.waterRate;
            }
        }
        

        // Update Camera
        gameManager.cam.UpdateStatRates(this, currentAtmosRate, currentTempRate, currentWaterRate);

        // Set goal values
        goalAtmos = currentAtmosRate > 0 ? 100 : 0;
        // A positive rate targets 100 and any other rate targets 0, so each step shrinks as the
        // stat nears its target.
        goalTemp = currentTempRate > 0 ? 100 : 0;
        goalWater = currentWaterRate > 0 ? 100 : 0;

        // Update atmos, temp, and water levels
        atmos += GameRules.statMultiplier * Mathf.Abs(goalAtmos - atmos) * (currentAtmosRate/100) * Time.deltaTime;
        // Each step is multiplier × distance to goal × rate/100 × deltaTime. Example: atmos 40
        // with rate 2 gives 0.1 × 60 × 0.02 = 0.12 per second. A negative rate subtracts in
        // proportion to the stat itself.
        temp += GameRules.statMultiplier * Mathf.Abs(goalTemp - temp) * (currentTempRate / 100) * Time.deltaTime;
        water += GameRules.statMultiplier * Mathf.Abs(goalWater - water) * (currentWaterRate / 100) * Time.deltaTime;

        // Intrinsic resistance
        atmos -= (atmos-baseAtmos)*(atmosResistance / 100) * Time.deltaTime;
        // Resistance decays each stat toward its base: atmos 50, base 40 and resistance 10 lose 1
        // per second.
        temp -= (temp - baseTemp) * (tempResistance / 100) * Time.deltaTime;
        water -= (water - baseWater) * (waterResistance / 100) * Time.deltaTime;

        // Determine habitability and update Player Money
        isHabitable = atmos >= minAtmos && atmos <= maxAtmos && temp >= minTemp && temp <= maxTemp && water >= minWater && water <= maxWater;
        if (isHabitable)
        {
            Debug.Log("Planet is habitable");
            // ChangeMoney also saves to PlayerPrefs, so a save happens on every habitable frame.
            gameManager.playerData.ChangeMoney(Time.deltaTime * profit);
        }
    }
}
