/*
 * Checks GameManager through the same entry points as the console host. StartLevel stores the
 * level and calls Program.StartGame, and Program.Run then feeds lines such as wait, field settings
 * and method names. The asserts read GameManager's fields, RenderSettings, Time.timeScale and
 * PlayerPrefs. The constructor resets the shared static state before each test, and KillAll
 * repeats OnEnemyKilled until the kill count reaches the total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Runs GameManager in the example's GamePlay scene, one line at a time as the example does.
/// The engine's state is static, so these tests run one after another in this one class.
/// </summary>
public class GameManagerTests
{
    //-------------------------------------------------------------
    public GameManagerTests ()
    {
        // xUnit builds a new instance for each test, so this runs before every one. A pause or
        // panel leaves the static timeScale at 0, which would freeze every later wait, while old
        // scene objects are cleared by the next load instead.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
    }

    //-------------------------------------------------------------
    private static GameManager StartLevel (int level)
    {
        // The level must be stored before StartGame, whose single frame runs GameManager's Start.
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", level);
        Program.StartGame();
        return GameManager.Instance;
    }

    //-------------------------------------------------------------
    private static void Run (params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    //-------------------------------------------------------------
    private static void KillAll (GameManager manager)
    {
        // Stops once the count reaches the total, so a level whose total is 0 gets no kill here.
        while (manager.enemyKilled < manager.totalEnemies)
        {
            Run("OnEnemyKilled");
        }
    }

    //-------------------------------------------------------------
    [Fact]
    public void LevelStartShowsItsSpawnerCounterSceneryAndTexts ()
    {
        PlayerPrefs.SetInt("HEALTHKIT", 2);
        PlayerPrefs.SetInt("GRENADE", 1);
        GameManager manager = StartLevel(3);

        // Level 3 expects only spawner index 2 shown, and level 4 later expects index 3, so
        // spawners count from level 1.
        for (int i = 0; i < manager.enemySpawners.Length; i++)
        {
            Assert.Equal(i == 2, manager.enemySpawners[i].activeSelf);
        }
        Assert.Equal("0/8", manager.enemyKilledText.text);
        Assert.True(RenderSettings.fog);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), RenderSettings.fogColor);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        Assert.Same(manager.skyboxMaterials[2], RenderSettings.skybox);
        Assert.Equal("Mission Complete", manager.firstObjectiveText.text);
        Assert.Equal("Target Time: 3:30", manager.secondObjectiveText.text);
        Assert.Equal("4 HeadShots", manager.thirdObjectiveText.text);
        Assert.Equal("2", manager.healthKitAmountText.text);
        Assert.Equal("1", manager.grenadeAmountText.text);
    }

    //-------------------------------------------------------------
    [Theory]
    [InlineData(3, "wait 99")]
    [InlineData(2, "wait 101")]
    [InlineData(3, "wait 50", "_PauseButton", "wait 51", "_ResumeButton")]
    public void CountdownDecidesTheTimeGoalAndStopsWhilePaused (int stars, params string[] lines)
    {
        GameManager manager = StartLevel(1);

        // wait 99 runs 4950 frames of 0.02 s. In the third case the 51 s waited at timeScale 0
        // have deltaTime 0, so only 50 s count, and the stars match the 99 s case rather than the
        // 101 s one.
        Run(lines);
        KillAll(manager);

        Assert.Equal(stars, PlayerPrefs.GetInt("LEVEL-1STAR"));
    }

    //-------------------------------------------------------------
    [Fact]
    public void OnlyTheFinalKillRaisesBulletTimeAndCompletes ()
    {
        GameManager manager = StartLevel(1);

        // Level 1 totals six enemies; five kills must neither raise bullet time nor unlock level
        // 2.
        Run("OnEnemyKilled", "OnEnemyKilled", "OnEnemyKilled", "OnEnemyKilled", "OnEnemyKilled");
        Assert.Equal("5/6", manager.enemyKilledText.text);
        Assert.False(manager.activateBulletTime);
        Assert.Equal(0, PlayerPrefs.GetInt("LEVEL-2"));

        // The sixth kill raises both at once, with no frame run.
        Run("OnEnemyKilled");
        Assert.Equal("6/6", manager.enemyKilledText.text);
        Assert.True(manager.activateBulletTime);
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL-2"));
    }

    //-------------------------------------------------------------
    [Theory]
    [InlineData(2, "ASSUALTPROMOTION", "assualtPromotionPanel", 170, 7)]
    [InlineData(5, "SNIPERPROMOTION", "sniperPromotionPanel", 200, 14)]
    public void LevelCompleteStoresAtOnceAndShowsItsPanelsAfterTwoSeconds (int level, string promotionKey, string promotionPanel, int cash, int gold)
    {
        // Starting the promotion at 2 and cash at 1000 lets the asserts see the promotion advance
        // to 3 and the reward added to the stored cash.
        PlayerPrefs.SetInt(promotionKey, 2);
        PlayerPrefs.SetInt("CASH", 1000);
        GameManager manager = StartLevel(level);
        GameObject panel = (GameObject)typeof(GameManager).GetField(promotionPanel).GetValue(manager);

        // Stars, cash, gold, the reward text and the unlock are expected right after the final
        // kill, before any frame runs.
        KillAll(manager);
        Assert.Equal(2, PlayerPrefs.GetInt("LEVEL-" + level + "STAR"));
        Assert.Equal(1000 + cash, PlayerPrefs.GetInt("CASH"));
        Assert.Equal(gold, PlayerPrefs.GetInt("GOLD"));
        Assert.Equal(cash.ToString(), manager.cashRewardText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL-" + (level + 1)));

        // 95 frames make 1.9 s, short of the two-second delay; the next 10 bring it to 2.1 s,
        // leaving margin on both sides of the wait counted down in 0.02 steps.
        Run("wait 1.9");
        Assert.False(manager.levelCompletePanel.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Run("wait 0.2");
        Assert.True(manager.levelCompletePanel.activeSelf);
        Assert.False(manager.uiCanvas.activeSelf);
        Assert.True(panel.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt(promotionKey));
        Assert.Equal(0f, Time.timeScale);
    }

    //-------------------------------------------------------------
    [Fact]
    public void ShowLevelFailShowsItsPanelAfterHalfASecond ()
    {
        GameManager manager = StartLevel(1);

        // The panel and the stop of time are expected only after half a second: not at 0.4 s, but
        // by 0.6 s.
        Run("ShowLevelFail", "wait 0.4");
        Assert.False(manager.levelFailPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Run("wait 0.2");
        Assert.True(manager.levelFailPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    //-------------------------------------------------------------
    [Fact]
    public void HealthFillsTheBarAndHeadShotShowsItsText ()
    {
        GameManager manager = StartLevel(1);

        // UpdatePlayerHealth receives 45 converted from the parsed float, on the 0..100 scale, so
        // the fill reads 0.45.
        Run("UpdatePlayerHealth 45", "ShowHeadShotText");

        Assert.Equal(0.45f, manager.healthFillImage.fillAmount);
        Assert.True(manager.headShotText.activeSelf);
    }

    //-------------------------------------------------------------
    [Fact]
    public void ScopeOverlayPicksTheSpriteOfWeaponsSixToTen ()
    {
        GameManager manager = StartLevel(1);

        // Weapons 6 to 10 map to sprites 0 to 4 in order, and weapon 3 expects sprite 4. Showing
        // the overlay hides every scope, and DiableScopeImage shows them again.
        for (int weapon = 6; weapon <= 10; weapon++)
        {
            Run("currentWeapon " + weapon, "EnableScopeImage");
            Assert.Same(manager.scopeSprites[weapon - 6], manager.scopeSprite.sprite);
        }
        Run("currentWeapon 3", "EnableScopeImage");
        Assert.Same(manager.scopeSprites[4], manager.scopeSprite.sprite);
        Assert.True(manager.scopeImage.gameObject.activeSelf);
        Assert.All(manager.scopes, scope => Assert.False(scope.activeSelf));

        Run("DiableScopeImage");
        Assert.False(manager.scopeImage.gameObject.activeSelf);
        Assert.All(manager.scopes, scope => Assert.True(scope.activeSelf));
    }

    //-------------------------------------------------------------
    [Fact]
    public void PauseThenResume ()
    {
        GameManager manager = StartLevel(1);

        // Pausing swaps the UI canvas for the pause panel and stops time; resuming restores both
        // panels and timeScale 1.
        Run("_PauseButton");
        Assert.True(manager.pausePanel.activeSelf);
        Assert.False(manager.uiCanvas.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Run("_ResumeButton");
        Assert.False(manager.pausePanel.activeSelf);
        Assert.True(manager.gamePlayPanel.activeSelf);
        Assert.True(manager.uiCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    //-------------------------------------------------------------
    [Fact]
    public void RestartRunsTheLevelAgainAndNextLoadsMainMenu ()
    {
        GameManager first = StartLevel(4);

        // One kill before restarting lets the new scene's 0/8 show that the count starts afresh.
        Run("OnEnemyKilled", "_PauseButton", "_RestartButton");
        Assert.True(first.loadingPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // A single frame finishes the pending load, so the GameManager read afterwards is the new
        // one built by OnSceneLoaded.
        Run("wait 0.02");
        GameManager second = GameManager.Instance;
        Assert.NotSame(first, second);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal("0/8", second.enemyKilledText.text);
        Assert.True(second.enemySpawners[3].activeSelf);

        // MainMenu gets no layout, so the old GameManager is destroyed and nothing replaces it.
        Run("_NextButton", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("NEXTBUTTONPRESSED"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // == uses Object's operator, which treats a destroyed object as null; Assert.Null would
        // check the raw reference instead.
        Assert.True(GameManager.Instance == null);
    }

    //-------------------------------------------------------------
    [Theory]
    [InlineData(2, 1, 100f, 1f)]
    [InlineData(0, 0, 30f, 0.3f)]
    public void HealthKitRefillsOnlyWhileKitsAreLeft (int kits, int kitsLeft, float hitPoints, float fill)
    {
        PlayerPrefs.SetInt("HEALTHKIT", kits);
        GameManager manager = StartLevel(1);

        // The field and the health bar are set separately so that both start at 30 before the kit
        // is used.
        Run("hitPoints 30", "UpdatePlayerHealth 30", "_HealthKitButton");

        // With two kits one is used, and hit points and the bar return to full; with none, all
        // three stay as they were.
        Assert.Equal(kitsLeft, PlayerPrefs.GetInt("HEALTHKIT"));
        Assert.Equal(kitsLeft.ToString(), manager.healthKitAmountText.text);
        Assert.Equal(hitPoints, manager.player.hitPoints);
        Assert.Equal(fill, manager.healthFillImage.fillAmount);
    }

    //-------------------------------------------------------------
    [Fact]
    public void CloseButtonHidesBothPromotionPanels ()
    {
        GameManager manager = StartLevel(1);
        manager.assualtPromotionPanel.SetActive(true);
        manager.sniperPromotionPanel.SetActive(true);

        Run("_CloseButton");

        Assert.False(manager.assualtPromotionPanel.activeSelf);
        Assert.False(manager.sniperPromotionPanel.activeSelf);
    }

    //-------------------------------------------------------------
    [Theory]
    [InlineData(2, 100, 3, 0, 3)]
    [InlineData(2, 100, 0, 0, 2)]
    [InlineData(2, 30, 3, 3, 3)]
    [InlineData(2, 30, 0, 2, 2)]
    [InlineData(2, 30, 0, 3, 3)]
    [InlineData(2, 30, 0, 0, 1)]
    [InlineData(6, 100, 4, 0, 3)]
    [InlineData(6, 100, 0, 0, 2)]
    [InlineData(6, 30, 4, 3, 3)]
    [InlineData(6, 30, 0, 2, 2)]
    [InlineData(6, 30, 0, 3, 3)]
    [InlineData(6, 30, 0, 0, 1)]
    public void StarsCountTheGoalsMetAndKeepAStoredBest (int level, int hitPoints, int headShots, int stored, int stars)
    {
        PlayerPrefs.SetInt("LEVEL-" + level + "STAR", stored);
        GameManager manager = StartLevel(level);

        // No frame runs between the start and the kills, so no time passes and only hit points,
        // headshots and the stored value vary. A higher stored value is kept: at level 2 with 30
        // hit points and no headshots, stored 3 stays 3 while stored 0 gives 1.
        Run("hitPoints " + hitPoints, "headShots " + headShots);
        KillAll(manager);

        Assert.Equal(stars, PlayerPrefs.GetInt("LEVEL-" + level + "STAR"));
        // The star objects follow the resulting count: star_1 always, star_2 from 2, and star_3
        // only at 3.
        Assert.True(manager.star_1.activeSelf);
        Assert.Equal(stars >= 2, manager.star_2.activeSelf);
        Assert.Equal(stars == 3, manager.star_3.activeSelf);
    }

    //-------------------------------------------------------------
    [Fact]
    public void LevelOutsideOneToThirtyHasNoEnemiesAndTheFirstKillCompletes ()
    {
        // Level 31 is past the thirty spawners, so none is shown and the total is 0.
        GameManager manager = StartLevel(31);

        Assert.All(manager.enemySpawners, spawner => Assert.False(spawner.activeSelf));
        Assert.Equal("0/0", manager.enemyKilledText.text);

        // KillAll would do nothing with a total of 0, so the kill is run directly. It still
        // unlocks level 32 and shows the panel after the two-second delay.
        Run("OnEnemyKilled", "wait 2.1");
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL-32"));
        Assert.True(manager.levelCompletePanel.activeSelf);
    }
}
