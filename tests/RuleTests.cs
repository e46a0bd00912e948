/*
 * Checks gameplay rules through the Play base: each test starts from a reset engine, drives the
 * game with command strings, then reads object activity, text, fill amounts and counts of printed
 * lines. Output accumulates across the rounds within one test, so later checks either count totals
 * or take differences.
 */
using SIS;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, each along a path that no job test takes.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void StarBandsFromTheShareOfTimeLeftAndNextRecordsThem()
    {
        // 60 s in all. Played worst first, since the best result is kept.
        foreach (var (wait, stars) in new[] { ("30", 1), ("18", 2), ("5", 3) })
        {
            // The rounds run worst first so that each one improves on the stored best.
            Playing();
            // Waits of 30, 18 and 5 s leave roughly 30, 42 and 55 of the 60 s.
            Run("wait " + wait);
            KillAll();
            Run("wait 3");
            Assert.Equal(stars >= 1, Active("Star1"));
            Assert.Equal(stars >= 2, Active("Star2"));
            Assert.Equal(stars >= 3, Active("Star3"));
            Run("click 1");
            // Every round beats the previous one, so the saved stars always equal this round's
            // band.
            Assert.Equal(stars, PlayerPrefs.GetInt("LevelStars1"));
        }
    }

    [Fact]
    public void CountdownStopsWhilePausedAndInSettingsAndTimesOutOnlyWhileRunning()
    {
        // The countdown has not started before the instruction's OK, so 70 s here cause no
        // failure.
        Run("level 1", "wait 70");
        Assert.False(Active("LevelFailPanel"));
        Run("click 19", "wait 1", "click 16");
        // The timer text is read once paused and must not change through the pause or the settings
        // visit.
        var shown = Text("timeText");
        Run("wait 5");
        Assert.Equal(shown, Text("timeText"));
        Run("click 7", "click 18", "wait 70");
        Assert.Equal(shown, Text("timeText"));
        // About 141 s have passed in all, but no failure has happened yet.
        Assert.Equal(0, Count("sound fail"));
        // Only 1 s ran before the pause, so 60 more running seconds pass the limit and fail
        // exactly once.
        Run("click 19", "wait 60");
        Assert.Equal(1, Count("sound fail"));
    }

    [Fact]
    public void ReviveBarEmptyingFailsAndWithoutACheckpointThePlayerFailsAtOnce()
    {
        Playing();
        // With a checkpoint, the alien's attack opens the revive panel instead of failing.
        Run("checkpoint", "send Alien(Clone) OnEnemyAnimPlay", "wait 1");
        Assert.True(Active("RevivePanel"));
        Run("wait 5");
        // After 5 of the roughly 9 s, the bar is partly drained.
        Assert.True(Fill("reviveImg") is > 0 and < 1);
        Run("wait 4");
        Assert.True(Active("SettingPanel") && !Active("RevivePanel"));

        // This round sends no checkpoint, so the same attack fails at once.
        Playing();
        Run("send Alien(Clone) OnEnemyAnimPlay", "wait 1");
        Assert.True(Active("SettingPanel") && !Active("RevivePanel"));
    }

    [Fact]
    public void InterstitialsUnlessNoAdsIsOwned()
    {
        int Interstitials()
        {
            // Splitting on a word yields one more piece than its occurrences, so the difference
            // counts the new interstitials.
            int before = Output.Split("interstitial").Length;
            Run("scene MainMenu", "wait 0.1", "send MainMenu Play");
            Playing();
            Run("click 16", "click 7", "click 4", "click 3", "send MyGameManager OnSuccessFunction", "click 1", "wait 0.1");
            return Output.Split("interstitial").Length - before;
        }
        Assert.Equal(6, Interstitials());
        // The purchase fails, so the button stays and ads continue.
        Run("level 1", "wait 0.1", "click 12");
        Assert.Equal(1, Count("purchase of no_ads failed: no billing here"));
        Assert.False(DBManager.isPurchased("no_ads"));
        Assert.True(Active("adRemoveBtn"));
        Assert.Equal(6, Interstitials());
        // Play's constructor clears the owned set, so the item counts as bought only from here on.
        DBManager.owned.Add("no_ads");
        Assert.Equal(0, Interstitials());
    }

    [Fact]
    public void LaserSides()
    {
        Playing();
        KillAll();
        Assert.Equal(1, Count("Droid(Clone) dies"));
        Assert.Equal(1, Count("Alien(Clone) dies"));
        // With the laser moved to z -3, the second burst hits nothing and the health fill stays 1.
        Obj("PlayerLaser").transform.position = new Vector3(0, 0, -3);
        KillAll();
        Assert.Equal(1, Fill("HealthBar"));

        Playing();
        var beam = Obj("EnemyLaser3").transform;
        beam.position = new Vector3(0, 0, 7);
        Run("send Alien(Clone) OnEnemyAnimPlay", "wait 1");
        Assert.True(Active("Droid(Clone)"));
        // At z 7 the enemy beam spared the droid; at z 3 it reaches the player.
        beam.position = new Vector3(0, 0, 3);
        Run("send Alien(Clone) OnEnemyAnimPlay", "wait 1");
        Assert.Equal(1, Count("Player dies"));
    }

    [Fact]
    public void AttackOnAnimationBranches()
    {
        Playing();
        var flags = Obj("Beam").GetComponent<WSP_LaserBeamWS>();
        // The beam flags stay off at 0.4 s, are on by 0.6 s, and are off again with Beam hidden by
        // 1.6 s.
        Run("send Player AttackPlayWithAnimation", "wait 0.4");
        Assert.False(flags.LaserBeamActive || flags.LaserCanFire);
        Run("wait 0.2");
        Assert.True(flags.LaserBeamActive && flags.LaserCanFire);
        Run("wait 1");
        Assert.False(flags.LaserBeamActive || flags.LaserCanFire || Active("Beam"));

        Run("send Alien(Clone) AttackPlayWithAnimation", "wait 0.1");
        Assert.True(Active("Fireball(Clone)"));
        Assert.Equal(1, Count("sound fireball"));
        Run("wait 2");
        Assert.False(Active("Fireball(Clone)"));
    }

    [Fact]
    public void RestartRunsTheLevelStartAgain()
    {
        Playing();
        KillAll();
        // Moving the player shows that the restart resets the position; the two scene lines are
        // the first load plus the restart.
        Obj("Player").transform.position = new Vector3(0, 0, -9);
        Run("wait 3", "click 3", "wait 1.5");
        Assert.Equal(2, Count("scene Gameplay"));
        Assert.Equal(new Vector3(0, 0, 0), Obj("Player").transform.position);
        Assert.True(Active("Droid(Clone)") && Active("Alien(Clone)") && Active("InstructionPanel"));
        Assert.False(Active("LevelUpPanel") || Active("Star1"));
        Assert.Equal("Destroy the droid and the alien", Text("instructionText"));
    }
}
