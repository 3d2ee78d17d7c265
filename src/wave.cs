using UnityEngine;

public class wave : MonoBehaviour
{
    public GameObject wavePrefabs;

    public float waveTime;
    private float elapse;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        elapse += Time.deltaTime;
        // Resetting to zero rather than subtracting waveTime drops the overshoot, so the spacing
        // drifts slightly longer than waveTime.
        if (elapse>=waveTime)
        {
            elapse = 0;
            Instantiate(wavePrefabs,transform.position,Quaternion.identity);
        }
    }
}
