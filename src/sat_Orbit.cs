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
        // Turns 12 degrees a second, 0.2 degrees per frame at 60 fps.
        transform.Rotate(axis, 12f * Time.deltaTime);
    }
}
