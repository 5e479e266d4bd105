using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds the system's energy pool, fed by tech on every planet and on the star itself.
/// </summary>
public class PSystem : MonoBehaviour
{
    public List<Planet> planets;
    public TechHolder techHolder;
    public PSystemObject systemRecord;
    public float energy;
    public float energyRate;
    public bool energyBankrupt;
    public TextMeshProUGUI energyText;

    // Update is called once per frame
    void Update()
    {
        // 1) Check for energy bankruptcy ~ no progress if energy is 0 and not increasing
        // 2) Get energy rate from all tech objects
        energyRate = 0f;

        // The rate is rebuilt from zero each frame, so removed tech stops counting at once.
        foreach (Planet p in planets)
        {
            foreach (TechObject t in p.techHolder.techObjects.Values)
            {
                energyRate += t.energyRate;
            }
        }

        foreach (TechObject t in techHolder.techObjects.Values)
        {
            energyRate += t.energyRate;
        }

        // 3) Change energy
        energy += energyRate * Time.deltaTime;

        // Restrict energy to non-negative
        if (energy <= 0f && energyRate <= 0f)
        {
            // Energy at zero with a positive rate is not bankrupt, so it can recover. Planets
            // ignore their tech rates while bankrupt.
            energy = 0f;
            energyBankrupt = true;
        }
        else
        {
            energyBankrupt = false;
        }

        // Update Text
        energyText.text = "Energy: " + energy;
    }
}
