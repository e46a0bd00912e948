/*
 * Handles the main menu buttons: it opens store pages, quits, goes to level selection with a
 * possible interstitial ad, and switches all game audio on or off.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void RateUs()
    {
        
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelterio.future.hero");
       

    }
    public void Exit()
    {
        Application.Quit();
    }
    public void Play()
    {

        SceneManager.LoadScene("LevelSelection");
        // LoadScene takes effect at the end of the frame, so this check still runs; the ad shows
        // only when one is ready and no_ads was not bought.
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.MainMenuScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.MainMenuScreen);
    }
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Pelterio+-+Car+Moto+Bike+Racing+Games");
    }

    public void SoundToggle(bool n)
    {
        if (n)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
}
