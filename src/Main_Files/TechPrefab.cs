using UnityEngine;

public class TechPrefab : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        transform.Rotate(Vector3.forward * Random.Range(0f, 360f), Space.Self);
        // Integer Random.Range excludes 8, so the depth is 0 to 7.
        transform.localPosition = (Vector3.forward * Random.Range(0, 8));
    }
}
