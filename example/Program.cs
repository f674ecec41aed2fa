/*
 * Drives one GamePlay level from the console. Main stores each KEY=N argument in PlayerPrefs, then
 * StartGame requests the scene and runs one zero-length frame. During that frame the sceneLoaded
 * hook builds the scene's objects in code and their Start runs. Each input line then goes to Run,
 * which advances frames, sets a player or GameManager field, or calls a public GameManager method
 * by reflection. PrintScreen then reports the scene, timeScale, GameManager's visible objects and
 * texts, and a fixed set of stored keys.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for one level: stores the KEY=N arguments in PlayerPrefs, loads the
/// "GamePlay" scene laid out in code, then runs each line typed on standard input and prints
/// what the screen shows and what is stored.
/// </summary>
public static class Program
{
    //-------------------------------------------------------------
    static Program ()
    {
        // The static constructor runs before Main or any other first use, such as a test calling
        // StartGame, so the hook is in place before the first load finishes.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    //-------------------------------------------------------------
    public static void Main (string[] args)
    {
        foreach (string arg in args)
        {
            // Anything but one '=' followed by an int is only reported: SELECTEDLEVELINDEX=3
            // stores 3, while LEVEL=3=4 is left out.
            string[] pair = arg.Split('=');
            int value;
            if (pair.Length == 2 && int.TryParse(pair[1], out value))
            {
                PlayerPrefs.SetInt(pair[0], value);
            }
            else
            {
                Console.WriteLine("Not KEY=N, left out: " + arg);
            }
        }
        StartGame();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            PrintScreen();
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// Loads GamePlay as the engine does at launch: the scene is laid out, and its first frame
    /// runs Start.
    /// </summary>
    public static void StartGame ()
    {
        // This only records the load; the frame below destroys the old objects, lays out the new
        // scene and runs Start, all with deltaTime 0.
        SceneManager.LoadSceneAsync("GamePlay");
        Engine.RunFrame(0f);
    }

    //-------------------------------------------------------------
    /// <summary>
    /// Runs one line: "wait S", a field that other scripts set, or a public method of GameManager.
    /// </summary>
    public static void Run (string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0f;
        // hasNumber holds only for exactly two words whose second is a float in the invariant
        // culture, so 1.9 parses on any machine and 1,9 does not.
        bool hasNumber = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        string name = words.Length == 0 ? "" : words[0];
        GameManager manager = GameManager.Instance;
        // DeclaredOnly keeps inherited members such as StartCoroutine out of reach.
        MethodInfo method = typeof(GameManager).GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (words.Length == 2 && !hasNumber)
        {
            Console.WriteLine("Not a number: " + line);
        }
        else if (name == "wait" && hasNumber)
        {
            // Each step is one 0.02 s frame, so wait 1.9 runs 95 frames; zero or negative seconds
            // run none. Frames are scaled by timeScale, so at 0 they still run but waiting
            // coroutines do not advance.
            for (int frame = (int)Math.Round(number * 50); frame > 0; frame--)
            {
                Engine.RunFrame(0.02f);
            }
        }
        else if (manager == null)
        {
            Console.WriteLine("No GameManager in " + SceneManager.GetActiveScene().name + ": " + line);
        }
        else if (name == "hitPoints" && hasNumber)
        {
            manager.player.hitPoints = number;
        }
        else if (name == "currentWeapon" && hasNumber)
        {
            // The cast truncates toward zero: currentWeapon 6.7 selects 6.
            manager.player.PlayerWeaponsComponent.currentWeapon = (int)number;
        }
        else if (name == "headShots" && hasNumber)
        {
            manager.headShots = (int)number;
        }
        else if (method == null || method.GetParameters().Length != words.Length - 1)
        {
            Console.WriteLine("Unknown line: " + line);
        }
        else
        {
            // ChangeType converts the float to the parameter's type; for an int it rounds to
            // nearest instead of truncating as the field lines do.
            object[] arguments = hasNumber ? new object[] { Convert.ChangeType(number, method.GetParameters()[0].ParameterType) } : null;
            // An IEnumerator result is started as a coroutine. It runs now up to its first yield,
            // and later frames such as those of wait resume it; other results are dropped.
            IEnumerator routine = method.Invoke(manager, arguments) as IEnumerator;
            if (routine != null)
            {
                manager.StartCoroutine(routine);
            }
        }
    }

    //-------------------------------------------------------------
    private static void PrintScreen ()
    {
        GameManager manager = GameManager.Instance;
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale);
        if (manager != null)
        {
            string shown = "";
            string texts = "";
            // Only public fields are listed; a destroyed GameObject compares equal to null and is
            // skipped, and a hidden one is left out.
            foreach (FieldInfo field in typeof(GameManager).GetFields())
            {
                GameObject shownObject = field.GetValue(manager) as GameObject;
                Text text = field.GetValue(manager) as Text;
                if (shownObject != null && shownObject.activeSelf)
                {
                    shown += " " + field.Name;
                }
                if (text != null)
                {
                    texts += " " + field.Name + "=\"" + text.text + "\"";
                }
            }
            Sprite sprite = manager.scopeSprite.sprite;
            Console.WriteLine("shown:" + shown);
            Console.WriteLine("texts:" + texts);
            Console.WriteLine("health fill " + manager.healthFillImage.fillAmount
                + ", scope overlay " + (manager.scopeImage.gameObject.activeSelf ? "shown" : "hidden")
                + " (sprite " + (sprite == null ? "none" : sprite.name) + ")"
                + ", activateBulletTime " + manager.activateBulletTime);
        }
        // The star and unlock keys follow the stored level: level 3 prints LEVEL-3STAR and
        // LEVEL-4. Unset keys print 0.
        int level = PlayerPrefs.GetInt("SELECTEDLEVELINDEX");
        string stored = "";
        foreach (string key in new string[] { "SELECTEDLEVELINDEX", "HEALTHKIT", "GRENADE", "LEVEL-" + level + "STAR", "LEVEL-" + (level + 1), "CASH", "GOLD", "ASSUALTPROMOTION", "SNIPERPROMOTION", "NEXTBUTTONPRESSED" })
        {
            stored += " " + key + "=" + PlayerPrefs.GetInt(key);
        }
        Console.WriteLine("stored:" + stored);
    }

    //-------------------------------------------------------------
    private static void OnSceneLoaded (Scene scene)
    {
        // Any other scene loads with no objects, so the previous GameManager is left destroyed.
        if (scene.name == "GamePlay")
        {
            LayOutGamePlay();
        }
        else
        {
            Console.WriteLine(scene.name + " is loaded; it is not in these files");
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// The GamePlay scene, blank and with no art: the objects that GameManager's fields name,
    /// the player with its weapons, and the MusicController.
    /// </summary>
    private static void LayOutGamePlay ()
    {
        GameObject music = new GameObject("MusicController");
        MusicController musicController = music.AddComponent<MusicController>();
        musicController.audioSource = music.AddComponent<AudioSource>();
        musicController.buttonSound = new AudioClip { name = "ButtonSound" };

        GameObject playerObject = new GameObject("Player");
        FPSPlayer player = playerObject.AddComponent<FPSPlayer>();
        player.PlayerWeaponsComponent = playerObject.AddComponent<PlayerWeapons>();

        // Its Awake has already run here, with every field still empty; the fields are filled
        // below, before Start runs later in the same frame.
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.player = player;
        // Every public GameObject field gets a blank object, hidden except uiCanvas and
        // gamePlayPanel, and every Text field gets its own Text, so new fields of those types need
        // no change here.
        foreach (FieldInfo field in typeof(GameManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(manager, Blank(field.Name, field.Name == "uiCanvas" || field.Name == "gamePlayPanel"));
            }
            else if (field.FieldType == typeof(Text))
            {
                field.SetValue(manager, new GameObject(field.Name).AddComponent<Text>());
            }
        }
        // Image and array fields are set one by one. The overlay and every spawner and environment
        // start hidden, while both scopes and the spawn point start shown.
        manager.healthFillImage = new GameObject("healthFillImage").AddComponent<Image>();
        manager.scopeImage = Blank("scopeImage", false).AddComponent<Image>();
        manager.scopeSprite = new GameObject("scopeSprite").AddComponent<Image>();
        manager.scopeSprites = new Sprite[5];
        for (int i = 0; i < manager.scopeSprites.Length; i++)
        {
            manager.scopeSprites[i] = new Sprite { name = "scopeSprite_" + i };
        }
        manager.scopes = new GameObject[] { Blank("scope_0", true), Blank("scope_1", true) };
        manager.skyboxMaterials = new Material[3];
        for (int i = 0; i < manager.skyboxMaterials.Length; i++)
        {
            manager.skyboxMaterials[i] = new Material { name = "skybox_" + i };
        }
        manager.environments = new GameObject[] { Blank("environment_0", false) };
        manager.playerSpawnPoints = new GameObject[] { Blank("playerSpawnPoint_0", true) };
        manager.enemySpawners = new GameObject[30];
        for (int i = 0; i < manager.enemySpawners.Length; i++)
        {
            manager.enemySpawners[i] = Blank("enemySpawner_" + i, false);
        }
    }

    //-------------------------------------------------------------
    private static GameObject Blank (string name, bool active)
    {
        // The constructor registers the object with the engine, so the next scene load destroys
        // it.
        GameObject blank = new GameObject(name);
        blank.SetActive(active);
        return blank;
    }
}
