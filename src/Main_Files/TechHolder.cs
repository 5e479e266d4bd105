using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps each spawned prefab instance to its TechObject asset. The same asset can be added many
/// times, with one instance each.
/// </summary>
public class TechHolder : MonoBehaviour
{
    // Other Objects often use this object to alter the Planet (or Star) Properties such as AtmosRate, TempRate, etc.
    public Dictionary<GameObject, TechObject> techObjects;
    // Start is called before the first frame update
    void Start()
    {
        techObjects = new Dictionary<GameObject, TechObject>();
    }

    public void AddTech(TechObject techObject)
    {
        // The instance is parented here and keeps the prefab's local placement.
        techObjects.Add(Instantiate(techObject.prefab, transform, false), techObject);
    }

    public void RemoveTech(TechObject techObject)
    {
        GameObject tech = null;
        // Finds the first instance of that asset, so each call removes only one copy.
        foreach (var key in techObjects.Keys)
        {
            if (techObjects[key] == techObject)
            {
                tech = key;
                break;
            }
        }

        if (tech != null)
        {
            // Remove Object from indice
            techObjects.Remove(tech);
            // Removed from the dictionary first, so rate sums stop counting it before Destroy
            // finishes at the end of the frame.
            Destroy(tech);
        }
        else
        {
            Debug.Log("ERROR: Cannot find tech object to remove");
        }
    }
}
