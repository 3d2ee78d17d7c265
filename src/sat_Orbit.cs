using UnityEngine;

public class sat_Orbit : MonoBehaviour
{
    Vector3 axis;

    // Start is called before the first frame update
    void Start()
    {
        axis = new Vector3(Random.value, Random.value, Random.value);
    }

    // Update is called once per frame
    void Update()
    {
        // Turns a fixed 0.2 degrees per frame, so spin speed follows frame rate.
        transform.Rotate(axis, 0.2f);
    }
}
