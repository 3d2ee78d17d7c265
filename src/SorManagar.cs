using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SorManagar : MonoBehaviour
{
    public AudioMixer mixer;

    public List<float> maxVol;
    public List<float> minVol;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            FadeIn(1);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            FadeIn(2);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            FadeIn(3);
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            FadeIn(4);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            FadeIn(5);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            FadeIn(6);
        }
    }

    public void FadeIn(int index)
    {
        switch (index)
        {
            case 1:
                StartCoroutine(FadeInLayer(1, "01_Vol"));
                break;
            case 2:
                StartCoroutine(FadeInLayer(2, "02_Vol"));
                break;
            case 3:
                StartCoroutine(FadeInLayer(3, "03_Vol"));
                break;
            case 4:
                StartCoroutine(FadeInLayer(4, "04_Vol"));
                break;
            case 5:
                StartCoroutine(FadeInLayer(5, "05_Vol"));
                break;
            case 6:
                StartCoroutine(FadeInLayer(6, "06_Vol"));
                break;
            // Any index outside 1 to 6 starts no fade.
            default:
                break;
        }
    }

    /// <summary>
    /// Raises the exposed mixer parameter by 12 a second, 0.2 per frame at 60 fps, until it
    /// reaches maxVol; from -80 to 0 takes about 6.7 seconds.
    /// </summary>
    IEnumerator FadeInLayer(int i, string parameter)
    {
        // The index arrives 1-based and maxVol is 0-based, so maxVol needs six entries.
        i--;
        float vol;

        mixer.GetFloat(parameter, out vol); // 해당 audioMixer매개변수의 값을 가져옴 첫번째 매개변수에 해당 매개변수 이름참조문자열 넘겨준다

        // The final value can pass the maximum by less than one step.
        while (vol < maxVol[i])
        {
            vol += 12f * Time.deltaTime;
            mixer.SetFloat(parameter, vol); // 매개변수 값을 제어함
            yield return null;
        }

        Debug.Log("end");
    }
}
