/*
 * Asset for a buyable solar system; SystemPanel loads the scene named defaultName once unlocked is
 * set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PSystemObject", menuName = "ScriptableObjects/PSystemObject")]
public class PSystemObject : ScriptableObject
{
    [Header("Note: Default name MUST match name of corresponding scene")]
    public string defaultName;

    [TextArea]
    public string description;

    public float price;

    public bool unlocked;
}
