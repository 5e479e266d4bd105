using UnityEngine;

/// <summary>
/// Only holds a PlayerData reference; Start and Update are empty.
/// </summary>
public class Tester : MonoBehaviour
{
    public PlayerData playerData;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
