/*
 * Runs one level session. Awake reads the current level from PlayerPrefs, shows that level, places
 * the player, spawns its enemies and starts typing the instruction; the clock stays off until the
 * player confirms the instruction panel. Update counts the clock down and drains the revive bar.
 * It declares a win when enemyDeadCount reaches the level's enemy total, and a loss when time runs
 * out. Every button in PanelButtons reports its index to one dispatcher, and all panel visibility
 * goes through PanelActivation's thirteen flags. Ads and the ad-removal button depend on the
 * no_ads purchase, and other scripts reach the manager through the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using BayatGames.SaveGameFree;
using SIS;

/// <summary>
/// Per-level settings, indexed by LevelId in playerData.
/// </summary>
[Serializable]
public class PlayerData
{
    public string Name;
    public string Instruction;
    public GameObject Level;
    public GameObject LevelStartPosition;
    /// <summary>
    /// Parallel to Enemies: spawn point i gets Enemies[i], so Enemies needs at least as many
    /// entries as there are spawn points.
    /// </summary>
    public GameObject[] EnemySpawnPoints;
    public GameObject[] Enemies;
    /// <summary>
    /// Init fills this from Enemies.Length, so every listed enemy must die before the level is won.
    /// </summary>
    [HideInInspector]
    public int TotalEnemiesTokill;
    /// <summary>
    /// Seconds on the clock at the start; it is also the divisor for the star rating, so it must be
    /// above zero.
    /// </summary>
    [Header("Time Setting")]
    public float TotalTime;
}
public class MyGameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds left, which count down only while isTimeRunnig is true.
    /// </summary>
    float time;
    public static int checkPointCounter = 0;
    /// <summary>
    /// Off after Init. OK, Resume and WatchVideoToRevive turn it on; pause, settings, revive, win
    /// and loss turn it off.
    /// </summary>
    bool isTimeRunnig;
    bool isReviveTimeRunnig;
    public LevelStatus status;
    public string MenuSeceneName, StoreSceneName;
    
    [Header("All Panels")]
    public GameObject LevelUpPanel;
    public GameObject LevelFailPanel;
    public GameObject LevelPausePanel;
    public GameObject WinRatePanel;
    public GameObject PurchasePanel;
    public GameObject AdRemovePanel;
    public GameObject RevivePanel;
    public GameObject SettingPanel;
    public GameObject InstructionPanel;
    public GameObject LessSartPanel;
    public GameObject MainControls, tutorialPanel,adRemoveBtn;
    public TextMeshProUGUI totalEnemyText, currentEnemiesText, timeText, instructionText;
    public Image reviveImg;

    [Space(10)]
    [Header("Level Up Texts")]
    public TextMeshProUGUI currentFlipsTxt;
    public TextMeshProUGUI completeTimeTxt;
    public TextMeshProUGUI earnedCheckPointsTxt;
    public TextMeshProUGUI levelScoreTxt;
    public TextMeshProUGUI totalScoreTxt;
    public PlayerData[] playerData;
    public GameObject [] Player;
    /// <summary>
    /// Each button's index is its handler code in AllButtonClickHandler, so codes 0 to 19 expect 20
    /// buttons; PanelActivation also shows or hides entries 16, 17 and 18 as the pause, store and
    /// setting buttons.
    /// </summary>
    public Button[] PanelButtons;
    public AudioClip[] clips;

    /// <summary>
    /// Delay before each typed character; a 200-character instruction at 0.05 takes 10 seconds to
    /// appear.
    /// </summary>
    [Range(0.01f,0.1f)]
    public float stringShowTime;
    
    public int PlayerId, LevelId, totalScore;
    /// <summary>
    /// A static value outlives scene loads, so Init resets it for each level; ReviveSession offers
    /// a revive only when it is true.
    /// </summary>
    public static bool isCheckPoint;


    /// <summary>
    /// Init sets this during Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static MyGameManager instance;
    public GameObject Car, CarControl,prefabClone,TransformParticle;

    /// <summary>
    /// This class never changes it; Update compares it with the level's enemy total.
    /// </summary>
    internal int enemyDeadCount = 0;
    /// <summary>
    /// Each flip is worth 100 points in SetLevelUpText.
    /// </summary>
    public static int flipCounter = 0;
    public GameObject mRCCCamera,MainCamera;

    public enum LevelStatus { Good, Better, Best }

    public GameObject nativePnl;
    public Image[] StarsImage;
    public Light mLight;

    private PlayerIAP playerIap;


    /// <summary>
    /// Latches after the first LevelUp, so the win check in Update fires once.
    /// </summary>
    private bool levelUpCheck=false;

    private void Awake()
    {
        Init();
    }
    void Start()
    {
        // Time scale is global and survives scene loads, and the pause and purchase panels set it
        // to 0, so each level resets it here.
        Time.timeScale = 1;
        #region
        for (int i = 0; i < PanelButtons.Length; i++)
        {
            // The loop variable is copied so that each listener captures its own index; the shared
            // loop variable would only be read after the loop had ended.
            int index = i;
            PanelButtons[i].gameObject.GetComponent<Button>().onClick.AddListener(() => { AllButtonClickHandler(index); });
        }

        // player stats

        if(PlayerPrefs.GetInt("hasPurchasedOnce") == 1)
        {
             // The saved PlayerIAP is loaded only once a purchase has been recorded.
             Load();
             SetPlayerData();
        }
        Debug.Log(PlayerPrefs.GetInt("gameTutorial"));
       
        // A stored 1, written through SetTutorial, keeps the tutorial hidden.
        if (PlayerPrefs.GetInt("gameTutorial")== 1)
        {
            tutorialPanel.SetActive(false);
        }
        nativePnl.SetActive(false);

        if (DBManager.isPurchased("no_ads"))
        {
            adRemoveBtn.SetActive(false);
        }

       

        #endregion
    }

    public void SpawnEnemies()
    {
        // Places one enemy per spawn point, with no rotation.
        for (int i = 0; i < playerData[LevelId].EnemySpawnPoints.Length; i++)
        {
            Instantiate(playerData[LevelId].Enemies[i], playerData[LevelId].EnemySpawnPoints[i].transform.position, Quaternion.identity);
        }
    }

    public void SetTutorial(int i)
    {
        PlayerPrefs.SetInt("gameTutorial", i);
    }


    public void Load()
    {
        // When no save exists, playerIap keeps its current value.
        if (SaveGame.Exists("PlayerStat"))
        {
            playerIap = SaveGame.Load<PlayerIAP>("PlayerStat", new PlayerIAP());
        }
    }

    public void SetPlayerData()
    {
    }
    private void Update()
    {
        if (isTimeRunnig)
        {
            time -= Time.deltaTime;
            // Example: time 125.7 casts to 125, which is 2 minutes and 5 seconds and shows as
            // 02:05.
            timeText.text = ((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00");
        }
        if (isReviveTimeRunnig)
        {
            // The bar drains by a fixed 0.004 each frame, so a full bar lasts 250 frames, about 4
            // seconds at 60 fps; when it empties, the settings panel replaces the revive offer.
            reviveImg.fillAmount = reviveImg.fillAmount-0.004f;
            if (reviveImg.fillAmount <= 0)
            {
                isReviveTimeRunnig = false;
                MostPreLevelFailed();
            }
        }

        // Runs every frame, even before the clock starts; a level with no enemies is won on the
        // first frame, because both counts are zero.
        if (playerData[LevelId].TotalEnemiesTokill == enemyDeadCount && !levelUpCheck)
        {
            LevelUp();
            levelUpCheck = true;
        }

        // The check needs isTimeRunnig, so a paused or finished level never fails on time;
        // LevelFailed clears the flag, so this fires only once.
        if(time <= 0 && isTimeRunnig)
        {
            LevelFailed();
        }
    }

    void Init()
    {
        instance = this;
        // PlayerIndex is forced to 0 just before it is read, so PlayerId is always 0.
        PlayerPrefs.SetInt("PlayerIndex", 0);
        // CurrentLevel is stored counting from 1: a stored 3 selects playerData[2], so the stored
        // value must be at least 1.
        LevelId = PlayerPrefs.GetInt("CurrentLevel") - 1;
        PlayerId = PlayerPrefs.GetInt("PlayerIndex");
        playerData[LevelId].TotalEnemiesTokill = playerData[LevelId].Enemies.Length;
        playerData[LevelId].Level.SetActive(true);
        Player[PlayerId].SetActive(true);
        Player[PlayerId].transform.position= playerData[LevelId].LevelStartPosition.transform.position;
        
        time = playerData[LevelId].TotalTime;
        // Only the instruction panel is shown; the pause, store and setting buttons stay hidden
        // until OK.
        PanelActivation(false, false, false,false, false, false, false, false,false,false,false,true,false);
        StartCoroutine(InstructionRunner());
        isCheckPoint = false;
        SpawnEnemies();
        totalEnemyText.text = playerData[LevelId].Enemies.Length.ToString();
    }

    public void PlayerStats(float speed, float groundWeightFactor, float inAirSpeedRotation, float WheelieStrength, float leanSpeed, Texture motorcycleTexture, Texture bikerTexture)
    {
    }

    /// <summary>
    /// Appends one character per stringShowTime of scaled time; instructionText should start empty,
    /// since this only adds to it.
    /// </summary>
    IEnumerator InstructionRunner()
    {
        string s = playerData[LevelId].Instruction;
        for(int i=0; i < s.Length;i++)
        {
            char t = s[i];
            yield return new WaitForSeconds(stringShowTime);
            instructionText.text += t.ToString();
        }
    }

    /// <summary>
    /// Argument order must match the panels below.
    /// </summary>
    public void PanelActivation(bool SetLevelUpPanel, bool SetLevelFailPanel, bool SetLevelPausePanel, bool SetWinRatePanel, bool SetPurchasePanel, bool SetAdRemovePanel, bool SetRevivePanel, bool SetSettingPanel, bool SetPauseButton, bool SetStoreButton, bool SetSettingButton,bool SetInstructionPanel,bool SetLessStarPanel)
    {
        // The flags map in parameter order to the level-up, fail, pause, win-rate, purchase,
        // ad-remove, revive and setting panels, then to PanelButtons 16 to 18, then to the
        // instruction and less-star panels; every call sets all thirteen, so any panel not passed
        // true is hidden.
        LevelUpPanel.SetActive(SetLevelUpPanel);
        LevelFailPanel.SetActive(SetLevelFailPanel);
        LevelPausePanel.SetActive(SetLevelPausePanel);
        WinRatePanel.SetActive(SetWinRatePanel);
        PurchasePanel.SetActive(SetPurchasePanel);
        AdRemovePanel.SetActive(SetAdRemovePanel);
        RevivePanel.SetActive(SetRevivePanel);
        SettingPanel.SetActive(SetSettingPanel);
        PanelButtons[16].gameObject.SetActive(SetPauseButton);
        PanelButtons[17].gameObject.SetActive(SetStoreButton);
        PanelButtons[18].gameObject.SetActive(SetSettingButton);
        InstructionPanel.SetActive(SetInstructionPanel);
        LessSartPanel.SetActive(SetLessStarPanel);
    }

    internal void LevelUp()
    {
        // The parent of the manager must carry an AudioSource; the win plays clips[0] on it and
        // the loss plays clips[1].
        transform.parent.GetComponent<AudioSource>().clip = clips[0];
        transform.parent.GetComponent<AudioSource>().Play();
        transform.parent.GetComponent<AudioSource>().loop = false;
        // Stopping the clock here freezes the time left, which PostLevelUp then rates.
        isTimeRunnig = false;
        // Invoke finds PostLevelUp by name after 3 seconds of scaled time, so renaming the method
        // breaks this without an error.
        Invoke("PostLevelUp", 3);
    }

    private void PostLevelUp()
    {
       
        // Example: TotalTime 120 with 100 seconds left rates 83.3, Best with three stars; 90 left
        // rates 75, Better with two; 60 left rates 50, Good with one.
        LevelStatusCalculate();
        // Bands: 80 and up gives three stars, 60 to 80 gives two, under 60 gives one.
        if (LevelStatusCalculate() >= 80)
        {

            status = LevelStatus.Best;
            SetStars(3);
        }
        if (LevelStatusCalculate() >= 60 && LevelStatusCalculate() < 80)
        {
            status = LevelStatus.Better;
            SetStars(2);

        }
        if (LevelStatusCalculate() < 60)
        {
            status = LevelStatus.Good;
            SetStars(1);
        }

        isTimeRunnig = false;
        nativePnl.SetActive(true);
        // Shows only the level-up panel and hides the pause, store and setting buttons.
        PanelActivation(true, false, false, false, false, false, false, false, false, false, false, false, false);

    }

    /// <summary>
    /// Share of the level's time left, in percent.
    /// </summary>
    private float LevelStatusCalculate()
    {
        // Example: 30 of 120 seconds left gives 25.
        return time / playerData[LevelId].TotalTime * 100;
    }

    public void SetStars(int stars)
    {
        Debug.Log(stars);
        // Turns on the first images in StarsImage and never turns any off, so the array needs at
        // least three entries for the Best case.
        for(int i = 0; i < stars; i++)
        {
            StarsImage[i].gameObject.SetActive(true);
        }
    }

    public void SetLevelUpText()
    {
        levelScoreTxt.text = (flipCounter * 100).ToString();
        totalScoreTxt.text = DBManager.GetFunds("cash").ToString();
    }

    /// <summary>
    /// a is the PanelButtons index captured in Start. The checks are separate ifs, but the codes
    /// never overlap, so each value from 0 to 19 runs one action and any other value runs none.
    /// </summary>
    private void AllButtonClickHandler(int a)
    {
        if (a == 0 || a == 10)//Rate us - unlock players now
        {
            if (a == 10)
            {
                
                // Code 10 loads the menu scene.
                UnlockAllPlayersNow();
            }
            else
            {
              RateUs();
            }
           
        }

        
        if (a == 1 || a == 11)//Next Game - unlock player later
        {
            if (a == 11)
            {
                // Code 11 shows only the level-fail panel.
                UnlockAllPlayersLater();
            }
            else
            {
                Next();
            }

        }
        if (a == 2 || a == 12)//Total Score - remove ads now
        {
            if(a == 12)
            {
                RemoveAdsNow();
            }
            else
            {
                RateUs();
            }

        }

        if (a == 3 || a == 13)//Restart fail -  remove ads later
        {
            if(a == 13)
            {
                // Codes 13 and 9 both close a panel that was opened with time scale 0, and they
                // restore it to 1.
                RemoveAdsLater();
            }
            else
            {
                Restart();
            }
        }

        if (a == 4 || a == 14)//Menu -  easy revive
        {
            if(a == 14)
            {
                WatchVideoToRevive();
            }
            else
            {
                Menu();
            }
        }

        if (a == 5 || a == 15)//Menu fail - setting menu
        {
            if(a == 15)
            {
                // Code 15 moves from the settings panel, shown when a revive ends, on to the
                // purchase panel.
                SettingCanel();
            }
            else
            {
                Menu();
            }
        }

        if (a == 6)//Restart fail
        {
            Restart();
        }
        if (a == 16)//call pause
        {
            LevelPause();
        }

        if (a == 7)//Resume pause
        {
            Resume();
        }
        if (a == 17)//call Store
        {
            Store();
        }

        if (a == 8)//WinRate - Win rate now
        {
            
            WinRateNow();

        }
        if (a == 18)//call Setting
        {
            Setting();
        }
        if (a == 9)//WinRate - win rate later
        {
            WinRateLater();
        }

        if(a == 19)
        {
            OK();
        }
    }

    internal void ShowLessStartMessage()
    {
        // Shows only the less-star panel, hiding every other panel and the three top buttons.
        PanelActivation(false, false, false, false, false, false, false, false,  false,  false, false, false, true);
    }
    private void OK()
    {
        // Starts the clock that Init leaves off, and brings back the top buttons and the main
        // controls.
        isTimeRunnig = true;
        PanelActivation(false, false, false, false, false, false, false, false, true, true, true, false, false);
        MainControls.SetActive(true);
    }
    private void Store()
    {
        SceneManager.LoadScene(StoreSceneName);
    }

    private void Setting()
    {
        // Stops the clock but leaves time scale running.
        isTimeRunnig = false;
        PanelActivation(false, false,false, false, false, false, false, true, false,false,false,false,false);
    }
    private void LevelPause()
    {
        isTimeRunnig = false;
        nativePnl.SetActive(true);
        PanelActivation(false, false, true, false, false, false, false, false, false, false, false, false, false);
        // Time scale 0 halts physics and scaled timers such as Invoke and WaitForSeconds until
        // Resume sets it back.
        Time.timeScale = 0;
    }
    private void SettingCanel()
    {
        PreLevelFailed();
    }
    private void WatchVideoToRevive()
    {
        // Hides the revive panel, refills the bar for any later revive and resumes the clock where
        // it stopped.
        PanelActivation(false, false, false, false, false, false, false, false, true, true, true, false, false);
        isReviveTimeRunnig = false;
        reviveImg.fillAmount = 1f;
        isTimeRunnig = true; 
    }
    private void RemoveAdsLater()
    {
        // Restores time scale after UnlockAll or RemoveAds set it to 0.
        PanelActivation(false, false, false, false, false, false, false, false, true, true, true, false, false);
        Time.timeScale = 1;
    }
    private void RemoveAdsNow()
    {
            // This only starts the purchase; the result arrives through PurchaseSuccess or
            // PurchaseFailed, which OnEnable subscribes.
            IAPManager.PurchaseProduct("no_ads");
            adRemoveBtn.SetActive(true);
        
    }
    private void UnlockAllPlayersLater()
    {
        PanelActivation(false,true, false, false, false, false, false, false, false, false, false, false, false);
    }
    private void UnlockAllPlayersNow()
    {
        SceneManager.LoadScene(MenuSeceneName);
    }
    private void WinRateLater()
    {
        RemoveAdsLater();
    }

    private void WinRateNow()
    {
        RateUs();
    }

    private void Resume()
    {
        isTimeRunnig = true;
        Time.timeScale = 1;
        PanelActivation(false, false, false, false, false, false, false, false, true, true, true, false, false);
        nativePnl.SetActive(false);
        // The interstitial shows only when one is ready for the pause event and no_ads was not
        // bought.
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.GamePauseScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.GamePauseScreen);
        NativeAdScene.ins.OnDestroy();
    }

    private void Menu()
    {
        // LoadScene completes at the end of the frame, so the lines after it still run in this
        // scene.
        SceneManager.LoadScene(MenuSeceneName);
       
        nativePnl.SetActive(false);
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.GamePauseScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.GamePauseScreen);
        
    }

    private void Restart()
    {
        // Reloads the active scene, which runs Awake and Init again for the same CurrentLevel.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        nativePnl.SetActive(false);
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.LevelFailScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.LevelFailScreen);
    }

    public void OnSuccessFunction()
    {
        SceneManager.LoadScene("LevelSelection");
        nativePnl.SetActive(false);
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.LevelSuccessScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.LevelSuccessScreen);
    }
    private void Next()
    {
       // Maps the rating to the star count passed on: Good 1, Better 2, Best 3. Good is the first
       // enum value, so it is used if PostLevelUp never ran.
       if(status == LevelStatus.Good)
        {
            LevelManger.ins.LevelCompleted(1);
        }
       if(status == LevelStatus.Better)
        {
            LevelManger.ins.LevelCompleted(2);
        }
       if (status == LevelStatus.Best)
        {
            LevelManger.ins.LevelCompleted(3);
        }
        if (ConsoliAds.Instance.IsInterstitialAvailable((int)ConsoliAds.InterstitialEvent.LevelSuccessScreen) && !SIS.DBManager.isPurchased("no_ads"))
            ConsoliAds.Instance.ShowInterstitial((int)ConsoliAds.InterstitialEvent.LevelSuccessScreen);
        Debug.Log("debug");
        // Level selection loads last, after the progress is recorded and the ad is requested.
        SceneManager.LoadScene("LevelSelection");
    }
    
    public void UnlockAllLevels()
    {
        IAPManager.PurchaseProduct("no_ads");
    }

    private void OnEnable() {
        // The IAPManager events are static, so OnDisable removes these handlers to keep a
        // destroyed manager from being called after a scene change.
        IAPManager.purchaseSucceededEvent += PurchaseSuccess;
        IAPManager.purchaseFailedEvent += PurchaseFailed;
    }

    private void OnDisable() {
        IAPManager.purchaseSucceededEvent -= PurchaseSuccess;
        IAPManager.purchaseFailedEvent -= PurchaseFailed;
    }

    public void PurchaseFailed(string error)
    {
        Debug.Log(error);
    }
    public void PurchaseSuccess(string id)
    {
        Debug.Log("puchase success");
        // Any product id containing no_ads hides the ad-removal button.
        if (id.Contains("no_ads"))
        {
            adRemoveBtn.SetActive(false);
        }
    }

    public void UnlockAll()
    {
        PanelActivation(false, false, false, true, false, false, false, false, false, false, false, false, false);
        // Time stays paused until RemoveAdsLater, through code 9 or 13, restores it.
        Time.timeScale = 0;
    }
    
    private  void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelterio.future.hero");
    }
    
    public void Revive()
    {
    }
    public void RemoveAds()
    {
        PanelActivation(false, false, false, false, false, true, false, false, false, false, false, false, false);
        Time.timeScale = 0;
    }

    internal void ReviveSession()
    {
        // When isCheckPoint is true, the revive panel opens and Update starts draining the revive
        // bar; otherwise the player goes straight to the settings panel.
        if (isCheckPoint)
        {
            Destroy(prefabClone);
            isTimeRunnig = false;
            PanelActivation(false, false, false, false, false, false, true, false, false, false, false, false, false);
            isReviveTimeRunnig= true;
        }
        else
        {
            MostPreLevelFailed();
        }
    }

    private void MostPreLevelFailed()
    {
        isTimeRunnig = false;
        // Shows only the settings panel, the eighth flag; from there code 15 leads to the purchase
        // panel.
        PanelActivation(false, false, false, false, false, false, false, true, false, false, false, false, false);
    }

    private void PreLevelFailed()
    {
        PanelActivation(false, false, false, false, true, false, false, false, false, false, false, false, false);
    }

    internal void LevelFailed()
    {
        transform.parent.GetComponent<AudioSource>().clip = clips[1];
        transform.parent.GetComponent<AudioSource>().Play();
        transform.parent.GetComponent<AudioSource>().loop = false;
        isTimeRunnig = false;
        nativePnl.SetActive(true);
        PanelActivation(false, true, false, false, false, false, false, false, false, false, false, false, false);
    }

    public void Attack1AnimationPlay()
    {
        // Each state name must exist in the player's Animator controller; Play switches to it
        // without a transition.
        Player[PlayerId].GetComponent<Animator>().Play("RangeAttack2");
    }
    public void Attack2AnimationPlay()
    {
        Player[PlayerId].GetComponent<Animator>().Play("SpecialAttack1");
    }

    public void preTransform(bool n)
    {

        // The particle turns on and the controls turn off at once; Transformer makes the swap 2.5
        // seconds later and hides the particle 1.5 seconds after that, 4 seconds in all.
        TransformParticle.SetActive(true);
        MainControls.SetActive(false);
        CarControl.SetActive(false);
        StartCoroutine(Transformer(n));

    }

    public IEnumerator Transformer(bool n)
    {
        yield return new WaitForSeconds(2.5f);
        if (n)
        {
          
            // The minimap follows the car, which appears 5 units above the player and faces the
            // same way.
            bl_MiniMap.instance.m_Target = Car;
            Player[PlayerId].SetActive(false);
            Car.SetActive(true);
            CarControl.SetActive(true);
            MainCamera.SetActive(false);
            mRCCCamera.SetActive(true);
            // Reading the player's position after deactivating it still works, because an inactive
            // transform keeps its position.
            Car.transform.position = Player[PlayerId].transform.position + new Vector3(0, 5, 0);
            Car.transform.rotation = Player[PlayerId].transform.rotation;
        }

        if (!n)
        {
          
            // The player takes the car's position and the main controls return; only the other
            // branch turns the car controls back on.
            bl_MiniMap.instance.m_Target = Player[PlayerId];
            Car.SetActive(false);
            Player[PlayerId].SetActive(true);
            MainControls.SetActive(true);
            Car.SetActive(false);
            MainCamera.SetActive(true);
            mRCCCamera.SetActive(false);
            CarControl.SetActive(false);
            Player[PlayerId].transform.position = Car.transform.position;
            Debug.Log("Car Off");
        }

        yield return new WaitForSeconds(1.5f);
        TransformParticle.SetActive(false);
    }

    public void AllyCarHit(string hitTagName)
    {
        if(hitTagName== "AllyCar")
        {
        }
    }
}
