using UnityEngine;

public class waveerrerer : MonoBehaviour
{
    public float waveSize;
    public float apexTime;
    private float elapse;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Step sizes assume 60 frames per second. With waveSize 3 and apexTime 0.5, a is 0.1 per
        // frame.
        float a = waveSize / apexTime / 60.0f;
        float b = 1.00f / apexTime / 60.0f;

        elapse += Time.deltaTime;
        transform.localScale = transform.localScale + new Vector3(a,a,a);
        GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, GetComponent<Renderer>().material.color.a - b);
        // The lifetime uses real time, but growth and fade are per frame, so final size and alpha
        // depend on frame rate.
        if (elapse >= apexTime)
        {
            Destroy(gameObject);
        }
    }
}
