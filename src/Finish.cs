/*
 * Runs the end sequence through stage flags that Update turns into per-frame fades of 0.02 alpha.
 * On load, started fades finishPanel out. When the Character enters this trigger, finishScene
 * switches from ambient to finish music and sets bir to fade the panel back in. It then sets iki
 * for 5 s and uc for 18 s, fading text1 and then text2 in and out again. Finally dort fades in the
 * credits and skip button. Once the credits are fully opaque they rise 0.06 units per frame.
 * skipCredits loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Finish : MonoBehaviour
{
    bool started = true;
    bool bir,iki,uc,dort;
    public GameObject finishPanel;
    public Text text1,text2,credits;
    public Button btnskip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(started)
        {
            finishPanel.SetActive(true);
            finishPanel.GetComponent<CanvasGroup>().alpha -= 0.02f;
            // From alpha 1, fifty steps of 0.02 bring the panel to 0. Only then does started
            // clear, and the check needs alpha to land exactly on 0.
            if(finishPanel.GetComponent<CanvasGroup>().alpha == 0)
            {
                started = false;
                finishPanel.SetActive(false);
            }
        }

        if(bir)
        {
            finishPanel.SetActive(true);
            finishPanel.GetComponent<CanvasGroup>().alpha+=0.02f;
            // The tank noise component on the main camera is disabled while the ending fades in.
            Camera.main.GetComponent<CreatingTankNoises>().enabled = false;
        }

        if(iki)
        {
            text1.GetComponent<CanvasGroup>().alpha+=0.02f;
        }
        else
        {
            text1.GetComponent<CanvasGroup>().alpha -= 0.02f;
        }

        if(uc)
        {
            text2.GetComponent<CanvasGroup>().alpha+=0.02f;
        }
        else
        {
            text2.GetComponent<CanvasGroup>().alpha-=0.02f;
        }

        if(dort)
        {
            credits.GetComponent<CanvasGroup>().alpha+=0.02f;
            btnskip.GetComponent<CanvasGroup>().alpha += 0.02f;
        }

        if(credits.GetComponent<CanvasGroup>().alpha == 1)
        {
            credits.transform.position += new Vector3(0,0.06f,0);
        }


    }
    public void skipCredits()
    {
        SceneManager.LoadScene(0);
    }

    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.name == "Character")
        {
            StartCoroutine(finishScene());
        }    
    }

    IEnumerator finishScene()
    {
        GameObject.Find("finishmusic").GetComponent<AudioSource>().Play();
        GameObject.Find("ambient").GetComponent<AudioSource>().Stop();
        bir = true;
        yield return new WaitForSeconds(2f);
        iki = true;
        yield return new WaitForSeconds(5f);
        iki = false;
        uc = true;
        yield return new WaitForSeconds(18f);
        uc = false;
        dort = true;
    }
}
