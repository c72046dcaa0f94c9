/*
 * Controls the main menu. Buttons call the public handlers, which swap the menu and settings
 * panels, store Music and SoundEffects as 1 or 0 in PlayerPrefs, quit, or set startClicked. Update
 * reads Music every frame to enable or disable the mainmenusong AudioSource, so a settings click
 * takes effect on the next frame. After start is clicked, girisPaneli fades in by 0.02 per frame
 * and scene 1 loads once it is fully opaque. NoteReading reads SoundEffects in the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    bool startClicked;
    public GameObject girisPaneli;
    public Button soundOn,soundOff,musicOn,musicOff;
    public GameObject settingsPanel;
    public GameObject menuPanel;
    
    // Start is called before the first frame update
    void Start()
    {
        // Both keys are reset to 1 on every menu load before being read. The checks below
        // therefore always select the On buttons, and earlier choices are overwritten here.
        PlayerPrefs.SetInt("SoundEffects", 1);
        PlayerPrefs.SetInt("Music", 1);
        if (PlayerPrefs.GetInt("SoundEffects")==1)
        {
            soundOn.Select();
        }
        else
        {
            soundOff.Select();
        }
        if (PlayerPrefs.GetInt("Music")==1)
        {
            musicOn.Select();
        }
        else
        {
            musicOff.Select();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerPrefs.GetInt("Music")==0)
        {
            GameObject.Find("mainmenusong").GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GameObject.Find("mainmenusong").GetComponent<AudioSource>().enabled = true;
        }
        if(startClicked)
        {
            girisPaneli.SetActive(true);
            girisPaneli.GetComponent<CanvasGroup>().alpha += 0.02f;
            if(girisPaneli.GetComponent<CanvasGroup>().alpha == 1)
            {
                // From alpha 0 this takes fifty frames and relies on alpha reaching exactly 1.
                SceneManager.LoadScene(1);
            }
        }
    }
    public void toStartGame()
    {
        startClicked = true;
    }
    public void toSettings()
    {
        menuPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }
    public void backToMenu()
    {
        menuPanel.SetActive(true);
        settingsPanel.SetActive(false);
    }

    public void musicOnClick()
    {
        PlayerPrefs.SetInt("Music", 1);
    }

    public void musicOffClick()
    {
        PlayerPrefs.SetInt("Music", 0);
    }

    public void soundOnClick()
    {
        PlayerPrefs.SetInt("SoundEffects", 1);
    }

    public void soundOffClick()
    {
        PlayerPrefs.SetInt("SoundEffects", 0);
    }
    public void exitGame()
    {
        Application.Quit();
    }

}
