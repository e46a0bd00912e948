/*
 * Each test drives the example with the one-line commands that Program.Command reads, then checks
 * which objects are active, what texts and fills show, what PlayerPrefs hold and which lines were
 * printed. Time passes only through wait commands, which become frames of 1/30 s, so every
 * duration here is game time. Clicks by number press PanelButtons, and sends call a component
 * method by name, as an animation event does. The stubbed services print instead of acting, so
 * purchases, ads, sounds and opened pages are checked by counting printed lines.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Invector.vCharacterController;
using SIS;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, run as the example runs it.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void LevelStart()
    {
        // Loading level 1 and running 45 frames is enough for the scene to be built and the
        // level's two enemies copied in.
        Run("level 1", "wait 1.5");
        Assert.True(Active("Level1"));
        Assert.False(Active("Level2"));
        Assert.Equal(Obj("Level1Start").transform.position, Obj("Player").transform.position);
        Assert.True(Active("Droid(Clone)") && Active("Alien(Clone)"));
        // Level 1 lists a droid and an alien, hence a total of 2.
        Assert.Equal("2", Text("totalEnemyText"));
        Assert.True(Active("InstructionPanel"));
        Assert.False(Active("LevelUpPanel") || Active("LevelFailPanel") || Active("Button16"));
        Assert.Equal("Destroy the droid and the alien", Text("instructionText"));
        Assert.True(Active("tutorialPanel") && Active("adRemoveBtn"));
    }

    [Fact]
    public void LevelStartWithTutorialSeenNoAdsOwnedAndASave()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        // The save is deserialized with fields included, so the speed of 7 comes back in the
        // private playerIap field checked below.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerStat"), "{\"mPlayer\":[{\"speed\":7}]}");
        DBManager.owned.Add("no_ads");
        // Tutorial seen, one earlier purchase and no_ads owned are set during level 1, and the
        // load of level 2 checks that they hide the tutorial panel and the remove-ads button.
        Run("level 1", "wait 0.1", "send MyGameManager SetTutorial 1", "pref hasPurchasedOnce 1", "level 2", "wait 0.1");
        Assert.False(Active("tutorialPanel") || Active("adRemoveBtn"));
        var saved = (PlayerIAP)typeof(MyGameManager).GetField("playerIap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MyGameManager.instance);
        Assert.Equal(7, saved.mPlayer[0].speed);
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerStat"));
    }

    [Fact]
    public void Countdown()
    {
        Playing();
        // 2.1 s is 63 frames, which leaves 60 − 2.1 = 57.9 s of level 1's limit, shown as 00:57.
        Run("wait 2.1");
        Assert.Equal("00:57", Text("timeText"));
        Assert.True(Active("Button16") && Active("Button17") && Active("Button18"));
        // Another 58 s makes 60.1 s in all, past the limit, so the fail sound plays exactly once.
        Run("wait 58");
        Assert.Equal(1, Count("sound fail"));
        Assert.True(Active("LevelFailPanel") && Active("nativePnl"));
    }

    [Fact]
    public void LevelComplete()
    {
        Playing();
        KillAll();
        Assert.Equal(1, Count("sound win"));
        Assert.False(Active("LevelUpPanel"));
        // The win sound comes at once, but the level-up panel only appears later, checked here
        // after 3 s.
        Run("wait 3");
        Assert.True(Active("LevelUpPanel") && Active("Star1") && Active("Star2") && Active("Star3"));

        Playing();
        // With 57.5 of 60 s gone, the kill leaves 2.5 s, which earns one star instead of three,
        // and no fail sound plays because the limit is not reached.
        Run("wait 57.5");
        KillAll();
        Run("wait 3");
        Assert.Equal(0, Count("sound fail"));
        Assert.True(Active("LevelUpPanel") && Active("Star1") && !Active("Star2"));
    }

    [Fact]
    public void LevelResult()
    {
        DBManager.funds["cash"] = 250;
        Playing();
        KillAll();
        Run("wait 3", "send MyGameManager SetLevelUpText");
        Assert.Equal("0", Text("levelScoreTxt"));
        // The 250 funds set in the SIS stub before play show as the total.
        Assert.Equal("250", Text("totalScoreTxt"));
        Run("click 0", "click 1", "wait 0.1");
        Assert.Contains("open https://play.google.com/store/apps/details", Output);
        // From LevelManger.LevelCompleted with CurrentLevel 1: 3 stars beat the stored 0, and
        // level 1 + 1 = 2 beats the stored 0 for UnlockedLevel.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStars1"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Equal("LevelSelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseResumeSettingsStore()
    {
        Playing();
        Run("click 16");
        Assert.True(Active("LevelPausePanel") && Active("nativePnl"));
        Assert.Equal(0, Time.timeScale);
        Run("click 7");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Button16") && !Active("LevelPausePanel") && !Active("nativePnl"));
        // Only NativeAdScene.OnDestroy prints this line, so resuming must destroy the native ad
        // object exactly once.
        Assert.Equal(1, Count("native ad closes"));
        Run("click 18");
        Assert.True(Active("SettingPanel"));
        Run("click 15");
        Assert.True(Active("PurchasePanel") && !Active("SettingPanel"));
        Run("click 17", "wait 0.1");
        // "Store" has no builder, so the scene is empty, but its name still becomes the active
        // scene's.
        Assert.Equal("Store", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DeathAndRevive()
    {
        Playing();
        // Enemy laser 3 fires from z 3 toward the player at z 0, against the default 100 health.
        // Within 30 frames the player dies, and the controller's dead flag keeps "Player dies"
        // from repeating.
        Run("checkpoint", "send Alien(Clone) OnEnemyAnimPlay", "wait 1");
        Assert.Equal(1, Count("Player dies"));
        Assert.True(Active("RevivePanel"));
        Assert.False(Active("prefabClone"));
        Run("click 14", "wait 0.1");
        Assert.False(Active("RevivePanel"));
        Assert.True(Active("Button16"));
        Assert.Equal(1, Fill("reviveImg"));
    }

    [Fact]
    public void RemoveAds()
    {
        Playing();
        Run("send MyGameManager RemoveAds");
        Assert.True(Active("AdRemovePanel") && !Active("Button16"));
        Assert.Equal(0, Time.timeScale);
        Run("click 12", "send MyGameManager UnlockAllLevels");
        // The button and UnlockAllLevels both buy no_ads, and the SIS stub fails every purchase,
        // hence two of each line.
        Assert.Equal(2, Count("purchase no_ads"));
        Assert.Equal(2, Count("purchase of no_ads failed: no billing here"));
        Run("click 13");
        Assert.True(Active("Button16") && !Active("AdRemovePanel"));
        Assert.Equal(1, Time.timeScale);
        // Succeed marks no_ads owned and raises the success event, after which the remove-ads
        // button must be hidden.
        IAPManager.Succeed("no_ads");
        Assert.False(Active("adRemoveBtn"));
    }

    [Fact]
    public void Offers()
    {
        Playing();
        Run("send MyGameManager UnlockAll");
        Assert.True(Active("WinRatePanel"));
        Assert.Equal(0, Time.timeScale);
        Run("click 8");
        Assert.Contains("open https://play.google.com/store/apps/details", Output);
        Run("click 9");
        Assert.True(Active("Button16") && !Active("WinRatePanel"));
        Assert.Equal(1, Time.timeScale);
        Run("click 11");
        Assert.True(Active("LevelFailPanel"));
        Run("send MyGameManager ShowLessStartMessage");
        Assert.True(Active("LessSartPanel") && !Active("LevelFailPanel") && !Active("Button16"));
        Run("click 10", "wait 0.1");
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void Transform()
    {
        Playing();
        Run("send MyGameManager preTransform true");
        Assert.True(Active("TransformParticle"));
        Assert.False(Active("MainControls") || Active("CarControl"));
        Run("wait 2.6");
        Assert.True(Active("Car") && Active("CarControl") && Active("mRCCCamera"));
        Assert.False(Active("Player") || Active("MainCamera"));
        Assert.Equal(new Vector3(0, 5, 0), Obj("Car").transform.position);
        Assert.Same(Obj("Car"), bl_MiniMap.instance.m_Target);
        Run("wait 1.5");
        Assert.False(Active("TransformParticle"));
        Obj("Car").transform.position = new Vector3(0, 0, -7);
        Run("send MyGameManager preTransform false", "wait 2.6");
        Assert.True(Active("Player") && Active("MainControls") && Active("MainCamera"));
        Assert.False(Active("Car") || Active("mRCCCamera"));
        // The player returns where the car was moved to, z -7.
        Assert.Equal(new Vector3(0, 0, -7), Obj("Player").transform.position);
        Assert.Same(Obj("Player"), bl_MiniMap.instance.m_Target);
    }

    [Fact]
    public void PlayerAttacks()
    {
        Playing();
        Run("send MyGameManager Attack1AnimationPlay", "send MyGameManager Attack2AnimationPlay", "send Player SpecialAttack1Effect", "wait 0.1");
        Assert.Contains("Player animator RangeAttack2\nPlayer animator SpecialAttack1\nsound laser", Output.Replace("\r", ""));
        Assert.True(Active("PlayerLaser"));
        Run("wait 0.2", "send Player SpecialAttack2Effect");
        Assert.False(Active("PlayerLaser"));
        Assert.Equal(new Vector3(0, 0.1f, 0), Obj("GroundDestroyer(Clone)").transform.position);
        Run("send Player AttackPlayWithAnimation", "wait 0.6");
        Assert.True(Active("Beam"));
        Assert.Equal(1, Count("sound beam"));
        Run("send Player RightPunch", "send Player LeftPunch", "send Player Kick", "wait 5.5");
        Assert.Equal(3, Count("sound rightPunch") + Count("sound leftPunch") + Count("sound kick"));
        // After 5.5 s the ground destroyer's copy must be gone from the scene.
        Assert.DoesNotContain(Host.objects, g => g.name == "GroundDestroyer(Clone)");
    }

    [Fact]
    public void LaserBeam()
    {
        Playing();
        Obj("PlayerLaser").transform.position = new Vector3(0, 0, 1);
        Run("send Player SpecialAttack1Effect", "wait 0.04");
        var line = Obj("PlayerLaser").GetComponent<LineRenderer>().positions;
        Assert.Equal(new Vector3(0, 0, 1), line[0]);
        // The ray goes from z 1 along +z. The droid at spawn z 5 lies 4 ahead on the axis, so its
        // 0.5 sphere is hit at 4 − 0.5 = 3.5, at point z 4.5.
        Assert.Equal(new Vector3(0, 0, 4.5f), line[1]);
        Run("wait 0.2");
        // After six more frames the end is at z 31, no longer stopped at the droid.
        Assert.Equal(new Vector3(0, 0, 31), line[1]);
    }

    [Fact]
    public void EnemyAttacks()
    {
        Playing();
        Run("send Alien(Clone) OnEnemyFirstAnimPlay");
        Assert.True(Active("EnemyLaser3") && !Active("EnemyLaser1"));
        Run("wait 0.3");
        Assert.False(Active("EnemyLaser3"));
        Run("send Alien(Clone) OnEnemyAnimPlay", "wait 0.5");
        Assert.True(Active("EnemyLaser1") && Active("EnemyLaser2") && Active("EnemyLaser3"));
        Run("wait 0.2", "send Alien(Clone) AlienAttack");
        Assert.False(Active("EnemyLaser1") || Active("EnemyLaser2") || Active("EnemyLaser3"));
        // One sound from each attack-animation send.
        Assert.Equal(2, Count("sound alienLaser"));
        Assert.Equal(1, Count("Alien(Clone) animator Attack"));
    }

    [Fact]
    public void HealthBar()
    {
        Playing();
        Run("send Alien(Clone) OnEnemyFirstAnimPlay", "wait 0.3");
        var health = Obj("Player").GetComponent<vThirdPersonController>();
        float share = health.currentHealth / health.maxHealth;
        // Right after the hits, the bar's fill lags above the health share. Within 2 s it reaches
        // the share, to two decimals.
        Assert.InRange(Fill("HealthBar"), share + 0.01f, 1);
        Run("wait 2");
        Assert.Equal(share, Fill("HealthBar"), 2);
    }

    [Fact]
    public void MainMenu()
    {
        Run("send MainMenu Play", "send MainMenu RateUs", "send MainMenu More", "send MainMenu Exit", "send MainMenu SoundToggle false");
        Assert.Equal(1, Count("interstitial MainMenuScreen"));
        Assert.Contains("open https://play.google.com/store/apps/developer", Output);
        Assert.Equal(1, Count("quit"));
        // SoundToggle false sets the listener's volume to 0, and true restores 1.
        Assert.Equal(0, AudioListener.volume);
        Run("send MainMenu SoundToggle true");
        Assert.Equal(1, AudioListener.volume);
        Run("click LevelsButton", "wait 0.1");
        Assert.Equal(2, Count("scene LevelSelection"));
    }

    [Fact]
    public void PizzaScene()
    {
        Run("send PizzaScene Pizza1Activation");
        Assert.True(Active("pizza1") && !Active("pizza2"));
        Run("send PizzaScene Pizza2Activation");
        Assert.True(Active("pizza2"));
    }

    [Fact]
    public void KeptAcrossScenes()
    {
        Run("level 1", "wait 0.1");
        Assert.True(Active("Music"));
        // MainMenu and PizzaScene are not kept, so Host.Frame destroys them when gameplay loads,
        // while Music stays.
        Assert.DoesNotContain(Host.objects, g => g.name == "MainMenu" || g.name == "PizzaScene");
    }
}
