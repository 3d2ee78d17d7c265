/*
 * Eight UI images in seque grow one after another toward full size when the scene starts, with
 * short pauses between them. Pressing Space stops that and shrinks every image together to zero.
 * Both coroutines read and write the same localScale values. The pop-in indexes seque[0] to
 * seque[7] directly, so the list needs at least eight entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in the Inspector; list order sets the pop-in order.
    /// </summary>
    public List<UnityEngine.UI.Image> seque;

    void Start()
    {
        StartCoroutine(UIAnim());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Stops the pop-in and any earlier shrink first, so nothing grows the panels again.
            StopAllCoroutines();
            StartCoroutine(UIAnimOut());
        }
    }

    IEnumerator UIAnimOut()
    {
        // Only seque[0] decides when the shrink ends, even though every entry is scaled.
        while (seque[0].rectTransform.localScale.x > 0.05)
        {
            for (int i = 0; i < seque.Count; i++)
            {
                
                // Lerp with t = deltaTime*10 removes that fraction of the remaining scale each
                // frame. At 60 fps t is about 0.167, so going from 1 to 0.05 takes about 17
                // frames.
                seque[i].rectTransform.localScale=Vector3.Lerp(seque[i].rectTransform.localScale,Vector3.zero,Time.deltaTime*10);
                
            }
            yield return null;
        }
        // Lerp only approaches zero, so the last step sets the scale to exactly zero.
        for (int i = 0; i < seque.Count; i++)
        {
            seque[i].rectTransform.localScale = Vector3.zero;
            
        }
    }
    
    
    IEnumerator UIAnim()
    {

        Debug.Log("start 1");
        // If an image's x scale is already 0.95 or more, its loop is skipped and only the pause
        // after it runs.
        while (seque[0].rectTransform.localScale.x < 0.95)
        {
            // The easing matches the shrink but heads toward Vector3.one. The stage ends once x
            // passes 0.95, so the scale is left just short of one.
            seque[0].rectTransform.localScale = Vector3.Lerp(seque[0].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[0].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);
        while (seque[1].rectTransform.localScale.x < 0.95)
        {
            seque[1].rectTransform.localScale = Vector3.Lerp(seque[1].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[1].rectTransform.localScale.x);
            yield return null;
        }
        // This gap after the third image's stage is twice as long as the others.
        yield return new WaitForSeconds(0.1f);

        while (seque[2].rectTransform.localScale.x < 0.95)
        {
            seque[2].rectTransform.localScale = Vector3.Lerp(seque[2].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[2].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);

        while (seque[3].rectTransform.localScale.x < 0.95)
        {
            seque[3].rectTransform.localScale = Vector3.Lerp(seque[3].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[3].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);

        while (seque[4].rectTransform.localScale.x < 0.95)
        {
            seque[4].rectTransform.localScale = Vector3.Lerp(seque[4].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[4].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);
        while (seque[5].rectTransform.localScale.x < 0.95)
        {
            seque[5].rectTransform.localScale = Vector3.Lerp(seque[5].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[5].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);
        while (seque[6].rectTransform.localScale.x < 0.95)
        {
            seque[6].rectTransform.localScale = Vector3.Lerp(seque[6].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[6].rectTransform.localScale.x);
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);
        while (seque[7].rectTransform.localScale.x < 0.95)
        {
            seque[7].rectTransform.localScale = Vector3.Lerp(seque[7].rectTransform.localScale, Vector3.one, Time.deltaTime * 10);
            Debug.Log(seque[7].rectTransform.localScale.x);
            yield return null;
        }



    }

}
