using UnityEngine;

/// <summary>
/// Trigger zone. With checker set it draws a live shot to its centre. Without it, shots inside stop
/// ageing until they leave.
/// </summary>
public class OpenerHelperZone : MonoBehaviour
{
    public bool checker;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "bullet")
        {
            if (checker)
            {
                // Clearing velocity on every stay makes the translate, about 10 units per second
                // toward the centre, the only motion. The direction is in world space, however the
                // shot has turned.
                other.gameObject.GetComponent<PlayerBehav>().ClearVelocity();
                other.transform.Translate((this.transform.position - other.transform.position).normalized * 10 * Time.deltaTime, Space.World);
            }
            else
            {
                other.gameObject.GetComponent<PlayerBehav>().dying = false;
            }
        }
        else if (other.gameObject.tag == "GuideBullet")
        {
            if (!checker)
            {
                other.gameObject.GetComponent<guideCon>().dying = false;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "bullet")
        {
            if (checker)
            {
                
            }
            else
            {
                other.gameObject.GetComponent<PlayerBehav>().dying = true;
            }
        }
        else if (other.gameObject.tag == "GuideBullet")
        {
            if (!checker)
            {
                other.gameObject.GetComponent<guideCon>().dying = true;
            }
        }
    }
}
