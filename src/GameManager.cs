using UnityEngine;

/// <summary>
/// Holds scene references set in the Inspector; Start and Update do nothing.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject BGWave;
    public CanvasGroup GOver;
    public CanvasGroup GWin;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
