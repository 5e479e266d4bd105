// The game's start. It does the Unity engine's part for the scenes, which are Unity files not here:
// it builds them from the scripts, wired as the Inspector would, runs the frames,
// and takes a player's keys and clicks from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Runs the game from standard input. Game.Start makes the assets that all scenes share, registers
// how each scene is built, and runs one frame so the main menu exists and has started before the
// first screen is printed. Each input line is echoed, turned by Game.Run into input state or a UI
// event, and followed by a fixed number of 0.1-second frames through Engine.Frame; the visible UI
// is then dumped as text. Scene loads that scripts request happen only at the start of a later
// frame. The loop stops when input ends or when Application.isPlaying is cleared, which
// Application.Quit does.
Game.Start();
Console.WriteLine(Game.Screen());
string line;
// isPlaying is tested before ReadLine, so after a quit no further line is read.
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    // A bad key name, a missing argument, an unparsable number or a UI name that matches nothing
    // lands here: usage goes to the error stream and the loop carries on. Any frames the command
    // had already run stay run.
    try
    {
        Console.WriteLine(Game.Run(line));
    }
    catch (Exception)
    {
        Console.Error.WriteLine(Game.usage);
    }
}

public static class Game
{
    public const string usage = "Commands: hold <key> <seconds>, press <key>, wait <seconds>, click <button>, slide <slider> <value>";
    // Each frame's time, in seconds
    public const float frameTime = 0.1f;

    /// <summary>
    /// Made once in Start and handed to every scene build. A scene load clears only GameObjects, so
    /// money and the system records survive moving between scenes.
    /// </summary>
    static PlayerData playerData;
    static List<TechObject> techs;

    // A new game: the assets once for all scenes, then the main menu
    public static void Start()
    {
        Application.isPlaying = true;

        // Made before a scene loads, so no scene holds them
        PSystemObject helios = System("Helios", "A young star with three rocky planets.", 0, true);
        PSystemObject kepler = System("Kepler", "An old red star, far out.", 500, false);
        playerData = ScriptableObject.CreateInstance<PlayerData>();
        playerData.starterMoney = 1000f;
        playerData.solarSystems = new List<PSystemObject> { helios, kepler };
        techs = new List<TechObject>
        {
            Tech("Solar Collector", "Gathers the star's light: energy +5/s.", 100, false, 5, 0, 0, 0, typeof(Orbit)),
            Tech("Atmosphere Generator", "Thickens the air and warms it.", 200, true, -1, 2, 1, 0, typeof(TechPrefab)),
            Tech("Heat Sink", "Cools the planet.", 150, true, -1, 0, -1, 0, typeof(TechPrefab)),
            Tech("Ice Importer", "Brings comets' ice.", 300, true, -2, 0, 0, 3, typeof(Orbit)),
        };

        // The list position is the build index: 0 is the menu, 1 Helios and 2 Kepler. LoadScene by
        // name matches these names, so a system's scene must be listed under its defaultName.
        SceneManager.buildScenes = new List<(string name, Action build)>
        {
            ("MainMenu", MainMenu),
            (helios.defaultName, () => StarSystem(helios, "Terra", "Ares", "Cryo")),
            (kepler.defaultName, () => StarSystem(kepler, "Kepler-b", "Kepler-c", "Kepler-d")),
        };
        // This only records the index. The Frame that follows builds the menu at its start and
        // runs the new scripts' Start in the same frame.
        SceneManager.LoadScene(0);
        Engine.Frame(frameTime);
    }

    // One command, then the screen
    public static string Run(string command)
    {
        // Split on single spaces, so names with spaces are joined again. For example, "click
        // Previous Planet" gives name "Previous Planet". An empty line falls to default, which
        // runs no frames.
        string[] words = command.Trim().Split(' ');
        string name = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "hold":
                // Case is ignored, so "hold d 1.5" holds KeyCode.D.
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.held.Add(key);
                // The key stays in held for every frame of the wait. For 1.5 seconds that is 15
                // frames; a wait that rounds to zero frames means no script ever sees the key.
                Wait(float.Parse(words[2]));
                Input.held.Remove(key);
                break;
            case "press":
                // Frame empties pressed at its end, so GetKeyDown is true only in the first of the
                // two Settle frames.
                Input.pressed.Add(Enum.Parse<KeyCode>(words[1], true));
                Settle();
                break;
            case "wait":
                Wait(float.Parse(words[1]));
                break;
            case "click":
                // The listeners run at once, outside any frame. Only buttons on active objects are
                // searched, and if two active ones share a name, the one made first wins.
                Shown<Button>(name).onClick.Invoke();
                Settle();
                break;
            case "slide":
                // The slider name is everything between the command and the last word. "slide
                // Music 0.5" sets the Music slider to 0.5, which fires its listeners only if the
                // value changed.
                Shown<Slider>(string.Join(" ", words[1..^1])).value = float.Parse(words[^1]);
                Settle();
                break;
            default:
                Console.Error.WriteLine(usage);
                break;
        }
        return Screen();
    }

    // Each shown text, slider, image, button and audio source, by name
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // The main menu builds no camera, so this line appears only in a star system scene.
        if (Camera.main != null)
            screen.AppendLine("Camera x: " + Camera.main.transform.position.x.ToString("F1"));
        // The list is in creation order and holds only active objects, so anything under the
        // hidden tablet UI is left out.
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            string shown = c switch
            {
                TextMeshProUGUI text => text.text,
                Slider slider => "slider " + slider.value.ToString("F2"),
                Image image => image.sprite?.name + " " + image.color + (Flipped(image) ? " flipped" : ""),
                Button => "button",
                AudioSource audio => "volume " + audio.volume.ToString("F2"),
                _ => null
            };
            if (shown != null)
                screen.AppendLine(c.gameObject.name + ": " + shown);
        }
        return screen.ToString();
    }

    static bool Flipped(Image image)
    {
        // Either a negative y scale or a z angle of 180 after the modulo counts as flipped. The
        // stub sums angles without wrapping, so 540 gives 180 and is flipped, while C#'s remainder
        // keeps -180 as -180, which is not.
        return image.rectTransform.localScale.y < 0 || image.rectTransform.eulerAngles.z % 360 == 180;
    }

    // The frame that takes a key or click, and the next, where what it showed has started
    static void Settle()
    {
        Wait(2 * frameTime);
    }

    static void Wait(float seconds)
    {
        // One second at 0.1 s a frame gives 10 frames. A zero or negative time gives none.
        for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            Engine.Frame(frameTime);
    }

    static T Shown<T>(string name) where T : Component
    {
        // First throws when nothing matches, and the main loop reports that as usage.
        return Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);
    }

    static PSystemObject System(string name, string description, float price, bool unlocked)
    {
        PSystemObject system = ScriptableObject.CreateInstance<PSystemObject>();
        system.defaultName = name;
        system.description = description;
        system.price = price;
        system.unlocked = unlocked;
        return system;
    }

    /// <summary>
    /// The four rates are per stat, in the order energy, atmosphere, temperature, water. Heat Sink,
    /// for example, costs 1 energy and lowers temperature by 1.
    /// </summary>
    static TechObject Tech(string name, string description, int cost, bool planetOnly, float energy, float atmos, float temp, float water, Type prefab)
    {
        TechObject tech = ScriptableObject.CreateInstance<TechObject>();
        tech.objName = name;
        tech.description = description;
        tech.cost = cost;
        tech.planetOnly = planetOnly;
        tech.energyRate = energy;
        tech.atmosRate = atmos;
        tech.tempRate = temp;
        tech.waterRate = water;
        tech.sprite = Art(name);
        // This GameObject joins the scene list, but the first scene load clears it. It is then
        // never found by FindObjectsOfType and never started, and is reachable only through
        // tech.prefab.
        tech.prefab = new GameObject(name, prefab);
        // Only the prefabs made with Orbit get a speed here: Solar Collector and Ice Importer.
        if (tech.prefab.GetComponent<Orbit>() is Orbit orbit)
            orbit.speed = 45f;
        return tech;
    }

    // Blank placeholder art
    static Sprite Art(string name)
    {
        // Each call makes a new sprite, which Screen can tell apart only by its name.
        return new Sprite { name = name };
    }

    // Every object is made with a RectTransform, under its parent
    static T Make<T>(string name, Component parent) where T : Component
    {
        // The RectTransform matters because Image.rectTransform casts transform to RectTransform,
        // and that cast would fail on a plain Transform.
        GameObject obj = new GameObject(name, typeof(RectTransform), typeof(T));
        // A null parent makes a root. Since activeInHierarchy follows parents, hiding a parent
        // hides its children from Screen and from the frames.
        obj.transform.parent = parent?.transform;
        return obj.GetComponent<T>();
    }

    static TextMeshProUGUI Text(string name, Component parent)
    {
        return Make<TextMeshProUGUI>(name, parent);
    }

    static Image Picture(string name, Component parent, Sprite sprite)
    {
        Image image = Make<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    static Button Click(string name, Component parent, Action call)
    {
        Button button = Make<Button>(name, parent);
        button.onClick.AddListener(call);
        return button;
    }

    static void MainMenu()
    {
        MainMenuHandler menu = Make<MainMenuHandler>("Main Menu", null);
        // Index 1 is the Helios scene in buildScenes.
        Click("Play", menu, () => menu.LoadScene(1));
        Click("Quit", menu, menu.ExitGame);

        PlayerSettings settings = Make<PlayerSettings>("Settings", null);
        settings.musicPlayer = Make<AudioSource>("Music Player", settings);
        settings.sfxPlayer = Make<AudioSource>("SFX Player", settings);
        settings.musicVolSlider = Make<Slider>("Music", settings);
        // The slider starts at 0, so this fires onValueChanged while it has no listener. Setting
        // the value before AddListener keeps the volume handlers from running during the build.
        settings.musicVolSlider.value = 1f;
        // The new value is dropped; the handler gets no argument.
        settings.musicVolSlider.onValueChanged.AddListener(v => settings.ChangeMusicVolume());
        settings.sfxVolSlider = Make<Slider>("SFX", settings);
        settings.sfxVolSlider.value = 1f;
        settings.sfxVolSlider.onValueChanged.AddListener(v => settings.ChangeSFXVolume());
    }

    static void StarSystem(PSystemObject record, params string[] planetNames)
    {
        // Base atmosphere, temperature and water: only the first planet is habitable
        float[][] stats = { new[] { 50f, 55f, 45f }, new[] { 20f, 80f, 10f }, new[] { 75f, 15f, 90f } };

        GameManager gameManager = Make<GameManager>("Game Manager", null);
        gameManager.playerData = playerData;
        gameManager.moneyText = Text("Money", null);

        PSystem star = Make<PSystem>(record.defaultName, null);
        // The star sits at x -10 and the planets at 0, 10 and 20, so the camera's start at x 0
        // lines up with the first planet.
        star.transform.position = new Vector3(-10, 0, 0);
        star.systemRecord = record;
        // As a child of the star, the holder's position is the star's plus its own.
        star.techHolder = Make<TechHolder>("Star Techs", star);
        star.energyText = Text("Energy", null);
        star.planets = new List<Planet>();
        for (int i = 0; i < planetNames.Length; i++)
        {
            Planet planet = Make<Planet>(planetNames[i], null);
            planet.transform.position = new Vector3(10 * i, 0, 0);
            planet.planetName = planetNames[i];
            planet.planetDescription = planetNames[i] + ": atmosphere " + stats[i][0] + ", temperature " + stats[i][1] + ", water " + stats[i][2] + ".";
            planet.baseAtmos = stats[i][0];
            planet.baseTemp = stats[i][1];
            planet.baseWater = stats[i][2];
            planet.atmosResistance = planet.tempResistance = planet.waterResistance = 1f;
            planet.techHolder = Make<TechHolder>(planetNames[i] + " Techs", planet);
            star.planets.Add(planet);
        }
        gameManager.currentPSystem = star;

        // The camera and the planet readout
        CameraMove cam = new GameObject("Main Camera", typeof(RectTransform), typeof(Camera), typeof(CameraMove)).GetComponent<CameraMove>();
        cam.transform.position = new Vector3(0, 0, -10);
        cam.distanceToShowStats = 3f;
        cam.goodColor = new Color(0, 1, 0);
        cam.badColor = new Color(1, 0, 0);
        cam.arrow1 = Art("Arrow 1");
        cam.arrow2 = Art("Arrow 2");
        cam.arrow3 = Art("Arrow 3");
        cam.equiv = Art("Equal");
        cam.planetNameText = Text("Planet Name", null);
        cam.AtmosSlider = Make<Slider>("Atmosphere", null);
        // Each readout text and rate image is a child of its slider, so hiding a slider hides them
        // as well.
        cam.atmosDisplayText = Text("Atmosphere %", cam.AtmosSlider);
        cam.atmosRateImage = Make<Image>("Atmosphere Rate", cam.AtmosSlider);
        cam.TempSlider = Make<Slider>("Temperature", null);
        cam.tempDisplayText = Text("Temperature %", cam.TempSlider);
        cam.tempRateImage = Make<Image>("Temperature Rate", cam.TempSlider);
        cam.WaterSlider = Make<Slider>("Water", null);
        cam.waterDisplayText = Text("Water %", cam.WaterSlider);
        cam.waterRateImage = Make<Image>("Water Rate", cam.WaterSlider);
        gameManager.cam = cam;

        // The tablet and the buttons that open its pages
        TabletHandler tablet = Make<TabletHandler>("Tablet", null);
        tablet.gameManager = gameManager;
        tablet.tabletUI = Make<RectTransform>("Tablet UI", tablet);
        // Pages and everything under them are inactive from the start. The frames call scripts
        // only on active objects, so SystemPanel and TechShop get their Start only once the tablet
        // UI is made active.
        tablet.tabletUI.gameObject.SetActive(false);
        tablet.tabletPages = new[] { "System Page", "Shop Page", "Menu Page" }.Select(p => Make<RectTransform>(p, tablet.tabletUI)).ToArray();
        // The tab buttons are roots, so they stay visible and clickable while the tablet UI is
        // hidden.
        Click("System", null, () => tablet.ActivatePage(0));
        Click("Shop", null, () => tablet.ActivatePage(1));
        Click("Menu", null, () => tablet.ActivatePage(2));

        // The System page
        RectTransform page = tablet.tabletPages[0];
        SystemPanel panel = Make<SystemPanel>("System Panel", page);
        panel.tabletHandler = tablet;
        panel.currentSystemNameText = Text("Current System", page);
        panel.currentPlanetNameText = Text("Current Planet", page);
        panel.currentPlanetDescText = Text("Current Planet Description", page);
        panel.planetNameText = Text("System Page Planet", page);
        // The foreach variable is a new one each pass, so every lambda selects its own system. The
        // button takes the system's name, as in "click Kepler".
        foreach (PSystemObject system in playerData.solarSystems)
        {
            Button button = Click(system.defaultName, page, () => panel.SelectSystem(system));
            PSystemButton icon = Make<PSystemButton>(system.defaultName + " Icon", button);
            icon.systemObj = system;
            icon.lockedImage = Picture(system.defaultName + " Locked", icon, Art("Lock"));
            icon.checkImage = Picture(system.defaultName + " Check", icon, Art("Check"));
            icon.systemName = Text(system.defaultName + " Name", icon);
            icon.systemPrice = Text(system.defaultName + " Price", icon);
        }
        panel.systemNameText = Text("System Name", page);
        panel.systemDescriptionText = Text("System Description", page);
        panel.systemPriceText = Text("System Price", page);
        // This shares the name "Buy" with the shop's button, so a click reaches whichever active
        // one was made first.
        panel.BuyButton = Click("Buy", page, panel.BuySystem);
        panel.GoButton = Click("Go", page, panel.GoToSystem);

        // The Shop page
        page = tablet.tabletPages[1];
        TechShop shop = Make<TechShop>("Tech Shop", page);
        shop.tabletHandler = tablet;
        shop.planetNameText = Text("Shop Planet", page);
        Click("Previous Planet", page, () => tablet.ChangePlanet(-1));
        Click("Next Planet", page, () => tablet.ChangePlanet(1));
        foreach (TechObject tech in techs)
        {
            // As with the systems, each lambda keeps its own tech.
            Button button = Click(tech.objName, page, () => shop.SelectTech(tech));
            TechButton card = Make<TechButton>(tech.objName + " Card", button);
            card.techObj = tech;
            card.techImage = Make<Image>(tech.objName + " Image", card);
            card.techName = Text(tech.objName + " Name", card);
            card.techPrice = Text(tech.objName + " Price", card);
            card.stat1 = Make<Image>(tech.objName + " Stat 1", card);
            card.effect1 = Make<Image>(tech.objName + " Effect 1", card);
            card.stat2 = Make<Image>(tech.objName + " Stat 2", card);
            card.effect2 = Make<Image>(tech.objName + " Effect 2", card);
            card.atmosSprite = Art("Atmosphere");
            card.tempSprite = Art("Temperature");
            card.waterSprite = Art("Water");
            // The cards share the camera's arrow sprites rather than making new ones.
            card.arrow1 = cam.arrow1;
            card.arrow2 = cam.arrow2;
            card.arrow3 = cam.arrow3;
        }
        shop.selectedTechImage = Make<Image>("Selected Tech", page);
        shop.selectedTechNameText = Text("Selected Tech Name", page);
        shop.selectedTechDescText = Text("Selected Tech Description", page);
        shop.selectedTechCostText = Text("Selected Tech Cost", page);
        Click("Buy", page, shop.BuyTech);

        // The Menu page
        page = tablet.tabletPages[2];
        Click("Resume", page, tablet.ResumeGame);
        // Index 0 is the main menu in buildScenes.
        Click("Main Menu", page, () => gameManager.ChangeScene(0));
    }
}
