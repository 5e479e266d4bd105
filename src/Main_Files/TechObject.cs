/*
 * Buyable tech asset: TechHolder instantiates prefab, Planet and PSystem sum its rates, and
 * planetOnly picks planet or star install.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Tech", menuName = "ScriptableObjects/TechObject", order = 1)]
public class TechObject : ScriptableObject
{
    public GameObject prefab;
    public Sprite sprite;
    public string objName;
    [TextArea] public string description;
    public int cost;
    public bool planetOnly;
    public float energyRate;
    public float atmosRate;
    public float tempRate;
    public float waterRate;
}
