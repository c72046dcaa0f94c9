/*
 * Runs the player's story interactions. Trigger zones tagged Note, Enkaz and Tabanca arm prompts,
 * E and F act on them, and coroutines show timed lines in the Text on the Canvas's fourth child.
 * whichRead counts notes read. It picks the note panel on E and, after closeNote, the subtitle
 * lines, so the order of reading fixes what is shown. EnemyAI sets blood, which fades bloodImage
 * in or out each frame. Start applies the SoundEffects preference to four scene AudioSources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoteReading : MonoBehaviour
{
    /// <summary>
    /// read and search are set by the Note and Enkaz triggers and cleared on exit or when their key
    /// is used. konusma gates whether the subtitle coroutines speak.
    /// </summary>
    bool read,search,konusma;
    /// <summary>
    /// whichRead starts at 0 and rises by one per note read. whichSearch is compared with 0 in
    /// subtitlesEnkaz.
    /// </summary>
    int whichRead,whichSearch;
    public GameObject weapon,bulletprefab;
    public GameObject bloodImage;
    public bool blood;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(subtitlesGiris());
        konusma = true;
        // SoundEffects is written by the main menu. PlayerPrefs.GetInt returns 0 for a missing
        // key, which also disables these four sources.
        if(PlayerPrefs.GetInt("SoundEffects") == 0)
        {
            GameObject.Find("Sandstorm").GetComponent<AudioSource>().enabled = false;
            GameObject.Find("weirdnoise").GetComponent<AudioSource>().enabled = false;
            GameObject.Find("paper").GetComponent<AudioSource>().enabled = false;
            GameObject.Find("ambient").GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GameObject.Find("Sandstorm").GetComponent<AudioSource>().enabled = true;
            GameObject.Find("weirdnoise").GetComponent<AudioSource>().enabled = true;
            GameObject.Find("paper").GetComponent<AudioSource>().enabled = true;
            GameObject.Find("ambient").GetComponent<AudioSource>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // GetKeyDown is true only on the press frame, and read is cleared below, so one press
        // reads one note.
        if(read && Input.GetKeyDown(KeyCode.E))
        {
            GameObject.Find("paper").GetComponent<AudioSource>().Play();
            // The panel is chosen by whichRead: 0 shows Canvas child 2, 1 shows child 4, 2 shows
            // child 5 and 3 shows child 6. At 4 or above no panel opens, but the paper sound still
            // plays and the count still rises.
            if(whichRead == 0)
            GameObject.Find("Canvas").transform.GetChild(2).gameObject.SetActive(true);
            if(whichRead == 1)
            GameObject.Find("Canvas").transform.GetChild(4).gameObject.SetActive(true);
            // The third note starts the sandstorm sound and both camera particle systems. It slows
            // the player to speed 3 with the animator at 0.8. The fourth note stops these and
            // restores speed 4 and animator speed 1.
            if(whichRead == 2)
            {
                GameObject.Find("Canvas").transform.GetChild(5).gameObject.SetActive(true);
                GameObject.Find("Sandstorm").GetComponent<AudioSource>().Play();
                Camera.main.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                Camera.main.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                gameObject.GetComponent<Animations>().speed = 3f;
                gameObject.GetComponent<Animator>().speed = 0.8f;
            }
            if(whichRead == 3)
            {
                GameObject.Find("Canvas").transform.GetChild(6).gameObject.SetActive(true);
                GameObject.Find("Sandstorm").GetComponent<AudioSource>().Stop();
                Camera.main.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
                Camera.main.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
                gameObject.GetComponent<Animations>().speed = 4f;
                gameObject.GetComponent<Animator>().speed = 1f;
            }
            // The count rises before closeNote runs. After the first note, whichRead is 1, so
            // subtitles plays the "something is wrong" lines.
            whichRead++;
            read = false;
            GameObject.Find("Canvas").transform.GetChild(0).gameObject.SetActive(false);
        }
        // Setting konusma here lets subtitlesEnkaz speak even after an earlier search cleared it.
        if(search && Input.GetKeyDown(KeyCode.F))
        {
            konusma = true;
            StartCoroutine(subtitlesEnkaz());
            search = false;
            GameObject.Find("Canvas").transform.GetChild(1).gameObject.SetActive(false);
        }
        
        // Alpha rises by 0.1 and falls by 0.02 per frame. Going from 0 to 1 takes 10 frames, and
        // going back from 1 to 0 takes 50.
        if(blood)
        {
            bloodImage.GetComponent<CanvasGroup>().alpha += 0.1f;
        }
        else
        {
            bloodImage.GetComponent<CanvasGroup>().alpha -= 0.02f;
        }
    }

    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.tag == "Note")
        {
            GameObject.Find("Canvas").transform.GetChild(0).gameObject.SetActive(true);
            read = true;
        }

        if(other.gameObject.tag == "Enkaz")
        {
            search = true;
            GameObject.Find("Canvas").transform.GetChild(1).gameObject.SetActive(true);
        }
        
        // Entering the pistol zone enables TakeWeapon on the Character, which handles the same tag
        // in its own triggers.
        if(other.gameObject.tag == "Tabanca")
        {
            GameObject.Find("Character").GetComponent<TakeWeapon>().enabled = true;
        }
    }

    /// <summary>
    /// Leaving a zone hides its prompt and disarms its key. The Tabanca tag has no exit handling
    /// here.
    /// </summary>
    private void OnTriggerExit(Collider other) 
    {
        if(other.gameObject.tag == "Note")
        {
            GameObject.Find("Canvas").transform.GetChild(0).gameObject.SetActive(false);
            read = false;
        }
        if(other.gameObject.tag == "Enkaz")
        {
            GameObject.Find("Canvas").transform.GetChild(1).gameObject.SetActive(false);
            search = false;
        }
    }

    /// <summary>
    /// Hides all four note panels, whichever one is open, and then plays the lines for the current
    /// whichRead.
    /// </summary>
    public void closeNote()
    {
        konusma = true;
        GameObject.Find("Canvas").transform.GetChild(2).gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.GetChild(4).gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.GetChild(5).gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.GetChild(6).gameObject.SetActive(false);
        
        StartCoroutine(subtitles());
    }

    /// <summary>
    /// All subtitle coroutines share one Text component. Each case sets the text, enables it, waits
    /// and disables it. Only whichRead 1 to 4 have lines, so other values show nothing.
    /// </summary>
    public IEnumerator subtitles()
    {
        if(konusma)
        {
            if(whichRead == 1)
            {
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Oh, something is wrong.";
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
                yield return new WaitForSeconds(3f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "I need to find my mom and dad.";
                yield return new WaitForSeconds(4f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
            }
            if(whichRead == 2)
            {
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Maybe my family could be there.";
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
                yield return new WaitForSeconds(3f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
            }
            if(whichRead == 3)
            {
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "No! Sandstorm started.";
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
                yield return new WaitForSeconds(2f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Looks like I've been here too long..";
                yield return new WaitForSeconds(4f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
            }
            if(whichRead == 4)
            {
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Seems to they regretted it.";
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
                yield return new WaitForSeconds(2f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Maybe my family is in that collection area.";
                yield return new WaitForSeconds(3f);
                GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
            }
        }
    }

    public IEnumerator subtitlesEnkaz()
    {
        // The line plays only while konusma is set and whichSearch is 0. konusma is cleared after
        // the 3 s line.
        if(konusma && whichSearch == 0)
        {
        GameObject.Find("garbage").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "There's nothing here, just what's left.";
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(3f);
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
        konusma = false;
        }
    }

    /// <summary>
    /// Started from Start. The two lines show for 2 s and 3 s, then the Text is hidden.
    /// </summary>
    public IEnumerator subtitlesGiris()
    {
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "What is this place?";
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(2f);
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().text = "Where am i?";
        yield return new WaitForSeconds(3f);
        GameObject.Find("Canvas").transform.GetChild(3).GetComponent<Text>().enabled = false;
    }  
}
