/*
 * Runs one level of the game. On start it reads the level number stored in PlayerPrefs under
 * SELECTEDLEVELINDEX and uses it to set the time limit, the active enemy spawner, the enemy total,
 * the fog, the skybox and the two extra goal texts. During play, Update counts the timer down.
 * Public methods let the rest of the game report kills, health and headshots and refresh the HUD.
 * When the kill count reaches the total, a coroutine checks time, health and headshots against
 * that level's goals, saves a star rating that never drops below the saved one, adds cash and
 * gold, unlocks the next level and freezes time under the complete panel. The button handlers
 * pause, resume, reload or leave the scene, and each one that loads a scene first sets
 * Time.timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

/// <summary>
/// Scene-level controller reached through the static Instance set in MakeSingleton. Every inspector
/// reference below must be filled, because none of the methods check for null. The level number is
/// read again from PlayerPrefs in most methods rather than taken from currentLevel, so both always
/// hold the value that was read at Start.
/// </summary>
public class GameManager : MonoBehaviour
{
    //-------------------------------------------------------------
    public static GameManager Instance;

    //-------------------------------------------------------------
    public GameObject uiCanvas;
    /// <summary>
    /// gamePlayPanel is not among the objects ShowPanel hides. _ResumeButton shows it and then
    /// turns uiCanvas back on.
    /// </summary>
    public GameObject gamePlayPanel;
    /// <summary>
    /// ShowPanel switches off this panel, the level complete, level fail and loading panels below,
    /// and uiCanvas, then turns on the one panel it was asked to show.
    /// </summary>
    public GameObject pausePanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailPanel;
    public GameObject loadingPanel;
    /// <summary>
    /// Shown only when level 2 is finished while ASSUALTPROMOTION is 2. The flag is then set to 3,
    /// so the panel appears at most once per save. _CloseButton hides it.
    /// </summary>
    public GameObject assualtPromotionPanel;
    public GameObject sniperPromotionPanel;
    /// <summary>
    /// Lit by SetOneStar, SetTwoStars or SetThreeStars: one, two or all three. Nothing in this
    /// class turns them off again.
    /// </summary>
    public GameObject star_1;
    public GameObject star_2;
    public GameObject star_3;
    /// <summary>
    /// Activated by ShowHeadShotText and never deactivated in this class.
    /// </summary>
    public GameObject headShotText;
    /// <summary>
    /// Read for hitPoints, maximumHitPoints, the current weapon index and its transform. InitLevel
    /// moves it to the spawn point, and _HealthKitButton writes its hitPoints.
    /// </summary>
    public FPSPlayer player;

    //-------------------------------------------------------------
    public Text enemyKilledText;
    /// <summary>
    /// These two texts show counts stored in PlayerPrefs under HEALTHKIT and GRENADE. They change
    /// on screen only when UpdateText runs.
    /// </summary>
    public Text healthKitAmountText;
    public Text grenadeAmountText;
    /// <summary>
    /// The first objective always reads the same completion text. InitMissions sets the second and
    /// third per level.
    /// </summary>
    public Text firstObjectiveText;
    public Text secondObjectiveText;
    public Text thirdObjectiveText;
    /// <summary>
    /// ShowLevelComplete fills this and goldRewardText with literal strings that match the amounts
    /// it adds to PlayerPrefs.
    /// </summary>
    public Text cashRewardText;
    public Text goldRewardText;

    //-------------------------------------------------------------
    public Image healthFillImage;
    /// <summary>
    /// Scope overlay. EnableScopeImage turns it on and hides every object in scopes;
    /// DiableScopeImage does the reverse.
    /// </summary>
    public Image scopeImage;
    public Image scopeSprite;
    /// <summary>
    /// Must hold at least five sprites, because weapon indices 6 to 10 map to elements 0 to 4.
    /// </summary>
    public Sprite[] scopeSprites;
    /// <summary>
    /// Every element is hidden while the overlay is up and shown again when it closes, so no
    /// element may be null.
    /// </summary>
    public GameObject[] scopes;

    //-------------------------------------------------------------
    public Material[] skyboxMaterials;
    /// <summary>
    /// Only element 0 is ever enabled, whatever the level.
    /// </summary>
    public GameObject[] environments;
    /// <summary>
    /// Only element 0 is used; every level starts the player there.
    /// </summary>
    public GameObject[] playerSpawnPoints;
    /// <summary>
    /// Indexed by level number minus one, so level 30 needs at least 30 entries. Exactly one
    /// spawner is enabled for each level from 1 to 30.
    /// </summary>
    public GameObject[] enemySpawners;

    //-------------------------------------------------------------
    [HideInInspector]
    public int headShots;
    /// <summary>
    /// Set in InitLevel from enemiesPerLevel. It stays 0 for a level number with no case, and then
    /// the first reported kill completes the level.
    /// </summary>
    [HideInInspector]
    public int totalEnemies;
    /// <summary>
    /// Raised only by OnEnemyKilled and shown on the HUD as kills/total.
    /// </summary>
    [HideInInspector]
    public int enemyKilled;
    /// <summary>
    /// Seconds allowed for the level, chosen in InitTime and copied once into remainingTime.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Counts down in Update. A time goal is met when this is still zero or above at the final
    /// kill. This class never fails the level when it runs out.
    /// </summary>
    private float remainingTime;
    /// <summary>
    /// Each of these three flags stops the countdown. The pause flag clears on resume. The complete
    /// and fail flags are never cleared here; a scene load builds a new manager.
    /// </summary>
    private bool isLevelPause;
    private bool isLevelComplete;
    private bool isLevelFail;

    //-------------------------------------------------------------
    private Color newColor;
    /// <summary>
    /// Set true on the call that kills the final enemy and never reset in this class.
    /// </summary>
    [HideInInspector]
    public bool activateBulletTime;

    //-------------------------------------------------------------
    private int currentLevel;

    /// <summary>
    /// Indexed directly by level number, so element 0 is unused padding and elements 1 to 30 hold
    /// each level's enemy total. For example, level 1 needs 6 kills and level 30 needs 27. A new
    /// level needs an entry here plus a case in InitTime, InitLevel, InitMissions and
    /// ShowLevelComplete.
    /// </summary>
    private static readonly int[] enemiesPerLevel =
    {
        0, 6, 8, 8, 8, 8, 8, 10, 12, 12, 12,
        13, 13, 13, 16, 13, 15, 18, 14, 15, 19,
        21, 21, 18, 8, 15, 25, 18, 24, 24, 27
    };
    //-------------------------------------------------------------
    void Awake ()
    {
        // Called in Awake so Instance is set before Start runs on any object that is already in
        // the scene.
        MakeSingleton();
    }

    //-------------------------------------------------------------
    void Start ()
    {
        // Starts as an all-zero colour. InitLevel overwrites it from a hex string for every level
        // that uses fog.
        newColor = new Color ();
        // InitTime and InitLevel each read SELECTEDLEVELINDEX on their own. UpdateText must run
        // after InitLevel so the HUD shows 0 out of the real total instead of 0/0.
        InitTime();
        InitLevel();
        InitMissions();
        UpdateText();
        // Sends the start event once setup is done; LevelEvent describes how the name is built.
        LevelEvent("LevelStart");
    }

    //-------------------------------------------------------------
    void Update ()
    {
        // Counting stops on the first frame the value falls below zero, so it ends slightly under
        // zero. Time.deltaTime is also 0 while Time.timeScale is 0, so any freeze holds it as
        // well.
        if (remainingTime >= 0 && !isLevelFail && !isLevelComplete && !isLevelPause)
        {
            remainingTime -= Time.deltaTime;
        }
    }

    //-------------------------------------------------------------
    private void MakeSingleton ()
    {
        // A second GameManager destroys its whole GameObject and leaves the first as Instance.
        // Unity's equality treats a destroyed object as null, so after a scene change the manager
        // in the new scene takes over.
        if(Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    //-------------------------------------------------------------
    private void LevelEvent (string value)
    {
        // The event name joins the app version, the label and the selected level with underscores,
        // for example "<version>_LevelComplete_12". No extra parameters are sent.
        Analytics.CustomEvent(Application.version +"_"+ value + "_" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX"));
    }

    //-------------------------------------------------------------
    private void ShowPanel (GameObject panelToShow)
    {
        // Hides uiCanvas and the four overlay panels first, then enables the requested one.
        // Because of this order, passing one of those same panels still leaves it visible.
        // gamePlayPanel is not in the hide list, so it must be handled by the caller.
        uiCanvas.SetActive(false);
        pausePanel.SetActive(false);
        levelCompletePanel.SetActive(false);
        levelFailPanel.SetActive(false);
        loadingPanel.SetActive(false);
        panelToShow.SetActive(true);
    }

    //-------------------------------------------------------------
    public void EnableScopeImage ()
    {
        // The overlay replaces every object in scopes while it is shown.
        scopeImage.gameObject.SetActive(true);
        foreach (GameObject scope in scopes)
        {
            scope.SetActive(false);
        }

        // Weapon indices 6 to 10 choose scopeSprites 0 to 4; for example, weapon 8 uses
        // scopeSprites[2]. Any other index leaves whatever sprite was set last.
        switch (player.PlayerWeaponsComponent.currentWeapon)
        {
            case 6:
                scopeSprite.sprite = scopeSprites[0];
                break;
            case 7:
                scopeSprite.sprite = scopeSprites[1];
                break;
            case 8:
                scopeSprite.sprite = scopeSprites[2];
                break;
            case 9:
                scopeSprite.sprite = scopeSprites[3];
                break;
            case 10:
                scopeSprite.sprite = scopeSprites[4];
                break;
        }
    }

    //-------------------------------------------------------------
    public void DiableScopeImage()
    {
        // Undoes EnableScopeImage: hides the overlay and re-enables every scope object. The chosen
        // sprite is left as it was.
        scopeImage.gameObject.SetActive(false);
        foreach (GameObject scope in scopes)
        {
            scope.SetActive(true);
        }
    }

    //-------------------------------------------------------------
    private void InitTime()
    {
        // Seconds allowed per level. Level 1 has 100 s, levels 2 to 8 have that many minutes, and
        // 9 and 10 stay at 480 s. From level 11 the limit grows by 10 s per level, for example
        // 8*60+20 = 500 s for level 11 and 590 s for level 20, up to 670 s for level 28. Levels 29
        // and 30 both get 700 s.
        switch(PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            case 1:
                totalTime= 100; //100s
                break;

            case 2:
                totalTime = 2 * 60;   //120s
                break;

            case 3:
                totalTime = 3 * 60;
                break;

            case 4:
                totalTime = 4 * 60;
                break;

            case 5:
                totalTime = 5 * 60;
                break;

            case 6:
                totalTime = 6 * 60;
                break;

            case 7:
                totalTime = 7 * 60;
                break;

            case 8:
                totalTime = 8 * 60;
                break;

            case 9:
                totalTime = 8 * 60;
                break;

            case 10:
                totalTime = 8 * 60;
                break;

            case 11:
                totalTime = 8 * 60 + 20;
                break;

            case 12:
                totalTime = 8 * 60 + 30;
                break;

            case 13:
                totalTime = 8 * 60 + 40;
                break;

            case 14:
                totalTime = 8 * 60 + 50;
                break;

            case 15:
                totalTime = 9 * 60;
                break;

            case 16:
                totalTime = 9 * 60 + 10;
                break;

            case 17:
                totalTime = 9 * 60 + 20;
                break;

            case 18:
                totalTime = 9 * 60 + 30;
                break;

            case 19:
                totalTime = 9 * 60 + 40;
                break;

            case 20:
                totalTime = 9 * 60 + 50;
                break;

            case 21:
                totalTime = 10 * 60;
                break;

            case 22:
                totalTime = 10 * 60 + 10;
                break;

            case 23:
                totalTime = 10 * 60 + 20;
                break;

            case 24:
                totalTime = 10 * 60 + 30;
                break;

            case 25:
                totalTime = 10 * 60 + 40;
                break;

            case 26:
                totalTime = 10 * 60 + 50;
                break;

            case 27:
                totalTime = 11 * 60;
                break;

            case 28:
                totalTime = 11 * 60 + 10;
                break;

            case 29:
                totalTime = 11 * 60 + 40;
                break;

            case 30:
                totalTime = 11 * 60 + 40;
                break;
        }
        // A level with no case leaves totalTime at 0. remainingTime then starts at 0 and goes
        // negative on the first frame with time running, so every time goal on that level fails.
        remainingTime = totalTime;
    }

    //-------------------------------------------------------------
    private void InitLevel()
    {
        // Every level uses spawn point 0 and environment 0. Only the spawner, the enemy total, the
        // fog and the skybox depend on the level.
        currentLevel = PlayerPrefs.GetInt("SELECTEDLEVELINDEX");
        player.transform.position = playerSpawnPoints[0].transform.position;
        environments[0].SetActive(true);

        // Levels are grouped by shared look. Each group enables spawner currentLevel-1 and takes
        // its total from enemiesPerLevel; level 15, for example, enables enemySpawners[14] and
        // needs 13 kills. A level with no case enables no spawner and keeps the scene's fog and
        // skybox.
        switch (currentLevel)
        {
            case 2: 
            case 8: 
            case 15: 
            case 22:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                // TryParseHtmlString writes the parsed colour into newColor, which becomes the fog
                // colour. This group uses skybox 0.
                ColorUtility.TryParseHtmlString("#1C1A17FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                break;
            case 1:
            case 9:
            case 16:
            case 23:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                // This group differs from the one above in fog colour and in using skybox 1.
                ColorUtility.TryParseHtmlString("#585858FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[1];
                break;
            case 3:
            case 10:
            case 17:
            case 24:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                // Only this group also sets fogDensity, to 0.02. The other groups with fog keep
                // whatever density RenderSettings already has. This group uses skybox 2.
                ColorUtility.TryParseHtmlString("#FFFFFFFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogDensity = 0.02f;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                break;
            case 4:
            case 11:
            case 18:
            case 25:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                // Same fog colour string as the next group; the two differ only in skybox, 0 here
                // and 2 there.
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                break;
            case 5:
            case 12:
            case 19:
            case 26:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                break;
            case 6:
            case 13:
            case 20:
            case 27:
            // Level 29 belongs to this group as well.
            case 29:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                break;
            case 7:
            case 14:
            case 21:
            case 28:
            case 30:
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = enemiesPerLevel[currentLevel];
                // Fog is turned off, so newColor is neither set nor used for these levels. Level
                // 30 also falls here.
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                break;
        }
    }

    //-------------------------------------------------------------
    private void InitMissions()
    {
        // This text is the same on every level. The other two lines only describe the level's
        // goals. The star checks in ShowLevelComplete test remainingTime against the limit from
        // InitTime, not the times written here, so editing a text changes no rule.
        firstObjectiveText.text = "Mission Complete";

        // A level number outside 1 to 30 leaves the second and third texts as they were in the
        // scene.
        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            case 1:
              secondObjectiveText.text = "Target Time: 4:30";
              thirdObjectiveText.text = "Over 60% HP";  
              break;

            case 2:
                secondObjectiveText.text = "Over 60% HP";
                thirdObjectiveText.text = "3 HeadShots";
                break;

            case 3:
                secondObjectiveText.text = "Target Time: 3:30";
                thirdObjectiveText.text = "4 HeadShots";
                break;

            case 4:
                secondObjectiveText.text = "Target Time: 3:00";
                thirdObjectiveText.text = "Over 55% HP";
                break;

            case 5:
                secondObjectiveText.text = "Over 50% HP";
                thirdObjectiveText.text = "4 HeadShots";
                break;

            case 6:
                secondObjectiveText.text = "Over 60% HP";
                thirdObjectiveText.text = "4 HeadShots";
                break;

            case 7:
                secondObjectiveText.text = "Target Time: 2:30";
                thirdObjectiveText.text = "Over 60% HP";
                break;

            case 8:
                secondObjectiveText.text = "Over 60% HP";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 9:
                secondObjectiveText.text = "Target Time: 2:30";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 10:
                secondObjectiveText.text = "Over 60% HP";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 11:
                // From level 11 on, the time goal uses the "Target Time->" form.
                secondObjectiveText.text = "Target Time->3:30";
                thirdObjectiveText.text = "Over 40% HP";
                break;

            case 12:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 13:
                secondObjectiveText.text = "Target Time->3:30";
                thirdObjectiveText.text = "Over 40% HP";
                break;

            case 14:
                secondObjectiveText.text = "Target Time->4:00";
                thirdObjectiveText.text = "Over 40% HP";
                break;

            case 15:
                secondObjectiveText.text = "Target Time->3:30";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 16:
                secondObjectiveText.text = "Target Time->3:00";
                thirdObjectiveText.text = "Over 40% HP";
                break;

            case 17:
                // On level 17 the headshot goal comes second and the health goal third.
                // ShowLevelComplete checks both, with no time goal.
                secondObjectiveText.text = "5 HeadShots";
                thirdObjectiveText.text = "Over 35% HP";
                break;

            case 18:
                secondObjectiveText.text = "Target Time->02:30";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 19:
                secondObjectiveText.text = "Target Time->02:00";
                thirdObjectiveText.text = "Over 30% HP";
                break;

            case 20:
                secondObjectiveText.text = "Target Time->2:00";
                thirdObjectiveText.text = "4 HeadShots";
                break;

            case 21:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "5 HeadShots";
                break;

            case 22:
                secondObjectiveText.text = "Target Time->2:00";
                thirdObjectiveText.text = "Over 30% HP";
                break;

            case 23:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "6 HeadShots";
                break;

            case 24:
                secondObjectiveText.text = "Target Time->2:00";
                thirdObjectiveText.text = "Over 30% HP";
                break;

            case 25:
                secondObjectiveText.text = "Target Time->2:00";
                thirdObjectiveText.text = "6 HeadShots";
                break;

            case 26:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "Over 30% HP";
                break;

            case 27:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "7 HeadShots";
                break;

            case 28:
                secondObjectiveText.text = "Target Time->2:30";
                thirdObjectiveText.text = "Over 20% HP";
                break;

            case 29:
                secondObjectiveText.text = "Target Time->3:30";
                thirdObjectiveText.text = "8 HeadShots";
                break;

            case 30:
                secondObjectiveText.text = "Target Time->3:30";
                thirdObjectiveText.text = "Over 20% HP";
                break;
        }
    }

    //-------------------------------------------------------------
    public void UpdateText()
    {
        // Kit and grenade counts are read from PlayerPrefs on every call, so this must run again
        // whenever they change. With 3 of 8 enemies killed the text reads 3/8.
        enemyKilledText.text = enemyKilled + "/" + totalEnemies;
        healthKitAmountText.text = PlayerPrefs.GetInt("HEALTHKIT").ToString();
        grenadeAmountText.text = PlayerPrefs.GetInt("GRENADE").ToString();
    }

    //-------------------------------------------------------------
    public void UpdatePlayerHealth (float hitPoints)
    {
        // Treats hitPoints as a 0 to 100 scale: 75 gives a fill of 0.75. The health goals in
        // ShowLevelComplete compare the same raw number, so 60 there means a bar at 0.6.
        healthFillImage.fillAmount = hitPoints / 100;
    }

    //-------------------------------------------------------------
    public void ShowHeadShotText()
    {
        // Only shows the object; headShots is not changed by this class.
        headShotText.SetActive(true);
    }

    //-------------------------------------------------------------
    public void OnEnemyKilled ()
    {
        // True only on the call that kills the final enemy. With 8 enemies and 7 already killed, 8
        // - 7 = 1 turns bullet time on, and the count then becomes 8.
        if (totalEnemies - enemyKilled == 1)
        {
            activateBulletTime = true;
        }

        enemyKilled++;
        // The HUD is refreshed before the completion check, so the last kill shows as 8/8 before
        // the complete panel appears.
        UpdateText();
        if (enemyKilled >= totalEnemies)
        {
            // Started as a coroutine so the wait inside it does not hold up this call.
            StartCoroutine(ShowLevelComplete());
        }
    }

    //-------------------------------------------------------------
    private IEnumerator ShowLevelComplete()
    {
        // Completion is reported before stars or rewards are worked out.
        LevelEvent("LevelComplete");
        // Setting this flag stops Update's countdown, so remainingTime is judged as it stood at
        // the final kill.
        isLevelComplete = true;
        // Each case checks two goals that match the texts from InitMissions, saves stars through
        // the Set methods and adds that level's cash and gold to the saved totals. A level outside
        // 1 to 30 gets no stars and no reward, but the next level is still unlocked below.
        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {

            // Level 1 goals are remainingTime at zero or above within its 100 s, and 60 or more
            // hitPoints. A finish at 45 hitPoints with 20 s left meets one goal. A first clear
            // then saves 2 stars, while a level already saved at 3 keeps 3.
            case 1:
                if(remainingTime >= 0 && player.hitPoints >=60)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 60)
                {
                    // The key is built as LEVEL-<level>STAR, for example LEVEL-1STAR. A level
                    // never finished reads 0, because GetInt returns its default for a missing
                    // key.
                    if(PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // Cash and gold are read, increased and written back. The displayed amounts are
                // separate literals, so any change here must also be made in the text lines that
                // follow.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 150);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 5);
                cashRewardText.text = "150";
                goldRewardText.text = "5";
                break;

            case 2:
                // Level 2 pairs 3 headshots with 60 hitPoints. Both checks use >=, so exactly 3
                // headshots at exactly 60 hitPoints earns three stars.
                if (headShots >= 3 && player.hitPoints >= 60)
                {
                    SetThreeStars();
                }
                else if (headShots >= 3 || player.hitPoints >= 60)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // Level 2 pays 170 cash and 7 gold.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 170);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 7);
                cashRewardText.text = "170";
                goldRewardText.text = "7";
                break;

            // Level 3 pairs 4 headshots with its 180 s limit. With 3 headshots and 10 s left, one
            // goal is met, which gives 2 stars unless 3 are saved.
            case 3:
                // From this level on, as on levels 1 and 2, meeting both listed goals gives three
                // stars and meeting one gives two, unless three are stored. Otherwise the stored
                // best of three or two is kept, and failing that one star is given.
                if (headShots >= 4 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 4 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // Level 3 pays 150 cash, the same as level 1, with 10 gold.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 150);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 10);
                cashRewardText.text = "150";
                goldRewardText.text = "10";
                break;

            // Level 4 pairs 55 hitPoints with its 240 s limit. Ending at 54 hitPoints misses the
            // health goal, because the comparison is against 55 exactly.
            case 4:
                if (player.hitPoints >= 55 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 55 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // Level 4 pays 170 cash and 12 gold.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 170);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 12);
                cashRewardText.text = "170";
                goldRewardText.text = "12";
                break;

            // Level 5 pairs 50 hitPoints with 4 headshots. Time is not judged here, so finishing
            // late still allows three stars.
            case 5:
                if (player.hitPoints >= 50 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 50 || headShots >=4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // From level 5 the cash reward rises by 10 per level, from 200 here up to 430 at
                // level 28. Gold grows mostly by 2, starting at 14 here.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 200);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 14);
                cashRewardText.text = "200";
                goldRewardText.text = "14";
                break;

            // Level 6 pairs 60 hitPoints with 4 headshots. 70 hitPoints with 2 headshots meets one
            // goal and gives 2 stars, or keeps a saved 3.
            case 6:
                if (player.hitPoints >= 60 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 210);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 16);
                cashRewardText.text = "210";
                goldRewardText.text = "16";
                break;

            // Level 7 pairs 60 hitPoints with its 420 s limit.
            case 7:
                if (player.hitPoints >= 60 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                // Level 7 pays 220 cash and 18 gold.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 220);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 18);
                cashRewardText.text = "220";
                goldRewardText.text = "18";
                break;

            // Level 8 pairs 60 hitPoints with 5 headshots and pays 230 cash and 20 gold.
            case 8:
                if (player.hitPoints >= 60 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 230);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 20);
                cashRewardText.text = "230";
                goldRewardText.text = "20";
                break;

            // Level 9 pairs its 480 s limit with 5 headshots. Gold rises by only 1 here, to 21.
            case 9:
                if (remainingTime >= 0 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 240);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 21);
                cashRewardText.text = "240";
                goldRewardText.text = "21";
                break;

            // Level 10 uses the same pair as level 8: 60 hitPoints and 5 headshots. Its 480 s
            // limit plays no part in the stars.
            case 10:
                if (player.hitPoints >= 60 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 250);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 22);
                cashRewardText.text = "250";
                goldRewardText.text = "22";
                break;

            // Level 11 pairs 40 hitPoints with its 500 s limit. Finishing at 40 hitPoints with the
            // timer already below zero meets one goal.
            case 11:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 260);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 24);
                cashRewardText.text = "260";
                goldRewardText.text = "24";
                break;

            // Level 12 pairs 5 headshots with its 510 s limit and pays 270 cash and 26 gold.
            case 12:
                if (headShots >= 5 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 5 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 270);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 26);
                cashRewardText.text = "270";
                goldRewardText.text = "26";
                break;

            // Level 13 pairs 40 hitPoints with its 520 s limit.
            case 13:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 280);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 28);
                cashRewardText.text = "280";
                goldRewardText.text = "28";
                break;

            // Level 14 pairs 40 hitPoints with its 530 s limit and pays 290 cash and 30 gold.
            case 14:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 290);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 30);
                cashRewardText.text = "290";
                goldRewardText.text = "30";
                break;

            // Level 15 pairs 5 headshots with its 540 s limit.
            case 15:
                if (headShots >= 5 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 5 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 300);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 32);
                cashRewardText.text = "300";
                goldRewardText.text = "32";
                break;

            // Level 16 pairs 40 hitPoints with its 550 s limit.
            case 16:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 310);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 34);
                cashRewardText.text = "310";
                goldRewardText.text = "34";
                break;

            // Level 17 pairs 35 hitPoints with 5 headshots. remainingTime is not checked, so only
            // those two numbers decide the stars.
            case 17:
                if (player.hitPoints >= 35 && headShots >=5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 35 || headShots >=5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 320);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 36);
                cashRewardText.text = "320";
                goldRewardText.text = "36";
                break;

            // Level 18 pairs its 570 s limit with 5 headshots and pays 330 cash and 38 gold.
            case 18:
                if (remainingTime >=0 && headShots >=5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >=5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 330);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 38);
                cashRewardText.text = "330";
                goldRewardText.text = "38";
                break;

            // Level 19 pairs its 580 s limit with 30 hitPoints. Running out of time at 25
            // hitPoints misses both goals, so the saved rating is kept, or 1 star is given.
            case 19:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 340);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 40);
                cashRewardText.text = "340";
                goldRewardText.text = "40";
                break;

            // Level 20 pairs its 590 s limit with 4 headshots, one fewer than levels 18 and 21.
            case 20:
                if (remainingTime >= 0 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 350);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 42);
                cashRewardText.text = "350";
                goldRewardText.text = "42";
                break;

            // Level 21 pairs its 600 s limit with 5 headshots.
            case 21:
                if (remainingTime >= 0 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 360);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 44);
                cashRewardText.text = "360";
                goldRewardText.text = "44";
                break;

            // Level 22 pairs its 610 s limit with 30 hitPoints and pays 370 cash and 46 gold.
            case 22:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 370);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 46);
                cashRewardText.text = "370";
                goldRewardText.text = "46";
                break;

            // Level 23 pairs its 620 s limit with 6 headshots.
            case 23:
                if (remainingTime >= 0 && headShots >= 6)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 6)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 380);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 48);
                cashRewardText.text = "380";
                goldRewardText.text = "48";
                break;

            // Level 24 pairs its 630 s limit with 30 hitPoints.
            case 24:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 390);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 50);
                cashRewardText.text = "390";
                goldRewardText.text = "50";
                break;

            // Level 25 pairs its 640 s limit with 6 headshots and pays 400 cash and 52 gold.
            case 25:
                if (remainingTime >= 0 && headShots >= 6)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 6)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 400);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 52);
                cashRewardText.text = "400";
                goldRewardText.text = "52";
                break;

            // Level 26 pairs its 650 s limit with 30 hitPoints.
            case 26:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 410);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 54);
                cashRewardText.text = "410";
                goldRewardText.text = "54";
                break;

            // Level 27 pairs its 660 s limit with 7 headshots.
            case 27:
                if (remainingTime >= 0 && headShots >= 7)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 7)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 420);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 56);
                cashRewardText.text = "420";
                goldRewardText.text = "56";
                break;

            // Level 28 pairs its 670 s limit with 20 hitPoints and pays 430 cash and 58 gold.
            case 28:
                if (remainingTime >= 0 && player.hitPoints >= 20)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 20)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 430);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 58);
                cashRewardText.text = "430";
                goldRewardText.text = "58";
                break;

            // Level 29 pairs its 700 s limit with 8 headshots, the highest headshot goal, and pays
            // 450 cash.
            case 29:
                if (remainingTime >= 0 && headShots >= 8)
                {
                    SetThreeStars();
                }
                else if(remainingTime >= 0 || headShots >= 8)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 450);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 60);
                cashRewardText.text = "450";
                goldRewardText.text = "60";
                break;

            // Level 30 pairs its 700 s limit with 20 hitPoints and pays the largest reward, 500
            // cash and 70 gold.
            case 30:
                if (remainingTime >= 0 && player.hitPoints >= 20)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 20)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                    {
                        SetTwoStars();
                    }
                    else
                    {
                        SetOneStar();
                    }
                }
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 500);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 70);
                cashRewardText.text = "500";
                goldRewardText.text = "70";
                break;

        }
        // Unlocks the next level by writing 1 under LEVEL-<level+1>; finishing level 5 sets
        // LEVEL-6, and finishing level 30 writes LEVEL-31. This key has no STAR suffix, so it is
        // kept apart from the star ratings.
        PlayerPrefs.SetInt("LEVEL-" + (PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + 1), 1);
        // WaitForSeconds runs on scaled time, so pausing during these 2 s delays the complete
        // panel until play resumes.
        yield return new WaitForSeconds(2f);
        // ShowPanel also hides the HUD canvas, so only the complete panel and its stars remain on
        // screen.
        ShowPanel(levelCompletePanel);
        // Writes a fixed message to the console.
        print("游戏胜利");
        // Calls AndroidTool.single.Ad2Func, as the pause, resume, restart, quit and next handlers
        // also do.
        AndroidTool.single.Ad2Func();
        // A promotion panel opens only when its flag is exactly 2, and the flag is then moved to 3
        // so it stays closed on later clears. If the assault branch runs, the sniper check is
        // skipped for this completion.
        if (PlayerPrefs.GetInt("ASSUALTPROMOTION").Equals(2) && PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(2))
        {
            PlayerPrefs.SetInt("ASSUALTPROMOTION", 3);
            assualtPromotionPanel.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("SNIPERPROMOTION").Equals(2))
        {
            // The sniper panel needs SNIPERPROMOTION at 2 and level 5 finished. On any other level
            // the flag stays at 2.
            if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(5))
            {
                PlayerPrefs.SetInt("SNIPERPROMOTION", 3);
                sniperPromotionPanel.SetActive(true);
            }
        }
        // Time is frozen last, after the panels are up. The restart, quit and next buttons set it
        // back to 1 before loading a scene.
        Time.timeScale = 0f;

    }

    //-------------------------------------------------------------
    private void SetOneStar ()
    {
        // Saves the rating under LEVEL-<level>STAR and lights the matching star objects. The
        // branches above call a lower Set method only when the saved value is not higher, so the
        // saved rating never drops.
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 1);
        star_1.SetActive(true);
    }

    //-------------------------------------------------------------
    private void SetTwoStars ()
    {
        // Overwrites the saved rating with 2. ShowLevelComplete reaches this only when the saved
        // value is below 3.
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 2);
        star_1.SetActive(true);
        star_2.SetActive(true);
    }

    //-------------------------------------------------------------
    private void SetThreeStars ()
    {
        // Saves 3 and lights all three star objects.
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 3);
        star_1.SetActive(true);
        star_2.SetActive(true);
        star_3.SetActive(true);
    }

    //-------------------------------------------------------------
    public IEnumerator ShowLevelFail()
    {
        // Public coroutine, so callers must start it with StartCoroutine. The flag stops the
        // countdown at once. The fail panel appears after half a second of scaled time, and then
        // time is frozen.
        isLevelFail = true;
        yield return new WaitForSeconds(0.5f);
        ShowPanel(levelFailPanel);
        Time.timeScale = 0f;
    }

    //-------------------------------------------------------------
    private IEnumerator ShowLoading (string sceneName)
    {
        // The load starts before the panel is shown. In the default single-scene mode, finishing
        // the load unloads this scene, this manager included, which ends the loop.
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        ShowPanel(loadingPanel);
        // Polls once per frame. yield return null keeps running even at a time scale of 0, though
        // every caller resets it to 1 first.
        while(!operation.isDone)
        {
            Mathf.Clamp01(operation.progress / 0.9f);
            yield return null;
        }
    }

    public void _PauseButton ()
    {
        AndroidTool.single.Ad2Func();
        // The flag stops the countdown in Update as well as the zero time scale.
        isLevelPause = true;
        // The pause panel replaces the HUD and any other overlay that was showing.
        ShowPanel(pausePanel);
        Time.timeScale = 0f;
    }

    public void _ResumeButton ()
    {
        AndroidTool.single.Ad2Func();
        // Time is restored before the sound plays and the panels switch.
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        isLevelPause = false;
        // ShowPanel turns uiCanvas off, so it is switched back on after the gameplay panel is
        // shown.
        ShowPanel(gamePlayPanel);
        uiCanvas.SetActive(true);
    }

    public void _RestartButton ()
    {
        AndroidTool.single.Ad2Func();
        // Time.timeScale is global and carries over a scene load, so it is reset here; without
        // this the reloaded level would start frozen.
        Time.timeScale = 1f;
        // Reloads the current scene by name. This rebuilds the manager and reads
        // SELECTEDLEVELINDEX again, so the same level replays.
        StartCoroutine(ShowLoading(SceneManager.GetActiveScene().name));
    }

    public void _QuitButton()
    {
        AndroidTool.single.Ad2Func();
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        // Loads the scene named MainMenu through the loading panel.
        StartCoroutine(ShowLoading("MainMenu"));
    }

    public void _NextButton ()
    {
        AndroidTool.single.Ad2Func();
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        // Saved before the load begins, so the value is already in PlayerPrefs when the menu scene
        // starts.
        PlayerPrefs.SetInt("NEXTBUTTONPRESSED", 1);
        StartCoroutine(ShowLoading("MainMenu"));
    }

    public void _HealthKitButton()
    {
        MusicController.Instance.PlayButtonSound();
        // With no kits left, only the sound plays. With 2 kits, the count drops to 1 and health
        // returns to maximumHitPoints.
        if (PlayerPrefs.GetInt("HEALTHKIT") > 0)
        {
            PlayerPrefs.SetInt("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") - 1);
            player.hitPoints = player.maximumHitPoints;
            // Both the bar and the kit count are refreshed here, because neither updates on its
            // own.
            UpdatePlayerHealth(player.hitPoints);
            UpdateText();
        }
    }

    public void _CloseButton()
    {
        MusicController.Instance.PlayButtonSound();
        // Hides both promotion panels, whichever one is open. Time stays frozen under the complete
        // panel.
        assualtPromotionPanel.SetActive(false);
        sniperPromotionPanel.SetActive(false);
    }

    /// <summary>
    /// Plays the button sound and does nothing else in this class.
    /// </summary>
    public void PurchaseUnlockMK16 ()
    {
        MusicController.Instance.PlayButtonSound();
    }

    /// <summary>
    /// Plays the button sound and does nothing else in this class.
    /// </summary>
    public void PurchaseUnlockDragonOv()
    {
        MusicController.Instance.PlayButtonSound();
    }
}
