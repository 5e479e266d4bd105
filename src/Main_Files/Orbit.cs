using UnityEngine;

public class Orbit : TechPrefab
{
    public float speed;
    public bool reverse;

    // Start is called before the first frame update
    void Start()
    {
        // This Start hides TechPrefab.Start, so base.Start must be called to get the random
        // placement.
        base.Start();

        // Set a random direction to orbit
        reverse = Random.value > 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Inverse orbit
        transform.Rotate(0, 0, Time.deltaTime * (reverse ? speed : -speed));
    }
}
