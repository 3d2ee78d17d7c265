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
        // Steps follow frame time, so over apexTime the wave grows by waveSize and fades fully. With
        // waveSize 3 and apexTime 0.5, grow is 0.1 per frame at 60 fps.
        float grow = waveSize / apexTime * Time.deltaTime;
        float fade = 1.00f / apexTime * Time.deltaTime;

        elapse += Time.deltaTime;
        transform.localScale = transform.localScale + new Vector3(grow,grow,grow);
        GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, GetComponent<Renderer>().material.color.a - fade);
        if (elapse >= apexTime)
        {
            // The material read above is this wave's own copy, so it goes with the wave.
            Destroy(GetComponent<Renderer>().material);
            Destroy(gameObject);
        }
    }
}
