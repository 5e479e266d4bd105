// One test a job, through the scenes and commands of the game's start (example/Program.cs)
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    readonly StringWriter log = new StringWriter();

    // A new game with a new prefs file, its log caught
    public GameTests()
    {
        // Each test gets its own empty temp prefs file, so money saved by one test never shows up
        // in the next. The variable and the redirected error stream are process-wide, which is why
        // the assembly turns off parallel tests.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        // Script errors and log messages go to this writer. Dispose scans it for "Exception", and
        // the shop and system tests look in it for "Not enough money".
        Console.SetError(log);
        // xUnit builds a new instance of this class for each test, so each test starts from a
        // freshly started game.
        Game.Start();
    }

    // No script threw
    public void Dispose()
    {
        // Runs after every test, so a test also fails if any script threw during it, even if its
        // own assertions passed.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    /// <summary>
    /// Returns the first active object of that type, or null when the current scene has none. The
    /// scene tests rely on that null.
    /// </summary>
    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// The money is added to the starting balance, not set. Play(300) means the starting amount
    /// plus 300.
    /// </summary>
    static PlayerData Play(float money)
    {
        Game.Run("click Play");
        // The GameManager only exists once Play has loaded the game scene, so this lookup must
        // come after the click.
        PlayerData data = Find<GameManager>().playerData;
        data.ChangeMoney(money);
        return data;
    }

    // Buys a tech from the shop for the planet in focus
    static void Buy(string tech)
    {
        Game.Run("press Tab");
        Game.Run("click " + tech);
        Game.Run("click Buy");
        // The second Tab closes the tablet again. With the tablet open, pan input is ignored, so
        // later "hold" commands would not move the camera.
        Game.Run("press Tab");
    }

    static Planet Planet(string name)
    {
        // Single throws when no planet, or more than one, has that name, which makes a misspelt
        // name fail loudly.
        return Find<PSystem>().planets.Single(p => p.planetName == name);
    }

    [Fact]
    public void PanMovesTheCameraWithinItsBoundsButNotWhileTheTabletIsOpen()
    {
        Game.Run("click Play");
        Transform cam = Camera.main.transform;
        Game.Run("hold D 1");
        // One second of holding D moves the camera 5 units, so holding for 5 seconds would reach
        // 25.
        Assert.Equal(5, cam.position.x, 0.01);
        Game.Run("hold D 5");
        // The move stops at 20, the right bound where Cryo sits. Planets are 10 apart: Terra at 0,
        // Ares at 10, Cryo at 20.
        Assert.Equal(20, cam.position.x, 0.01);
        Game.Run("hold A 1");
        Assert.Equal(15, cam.position.x, 0.01);
        Game.Run("hold A 5");
        // Moving left is clamped the same way, at 0, Terra's position.
        Assert.Equal(0, cam.position.x, 0.01);

        Game.Run("press Tab");
        Game.Run("hold D 1");
        // With the tablet open the camera does not move at all.
        Assert.Equal(0, cam.position.x, 0.01);
    }

    [Fact]
    public void PlanetReadoutShowsNearAPlanetAndHidesAwayFromThem()
    {
        // Run returns the visible UI as text, one "Label: value" line per element.
        string screen = Game.Run("click Play");
        Assert.Contains("Planet Name: Terra", screen);
        Assert.Contains("Atmosphere: slider 0.50", screen);
        Assert.Contains("Atmosphere %: 0.0%", screen);
        Assert.Contains("Temperature %: +10.0%", screen);
        Assert.Contains("Water %: -10.0%", screen);

        // At x = 5 the camera is between Terra and Ares, so the whole readout is hidden.
        screen = Game.Run("hold D 1");
        Assert.DoesNotContain("Planet Name", screen);
        Assert.DoesNotContain("slider", screen);
        Assert.DoesNotContain("%", screen);

        // A second hold brings the camera to x = 10, Ares.
        screen = Game.Run("hold D 1");
        Assert.Contains("Planet Name: Ares", screen);
        Assert.Contains("Atmosphere %: -60.0%", screen);
    }

    [Fact]
    public void RateArrowsShowTheSizeAndDirectionOfAStatsChange()
    {
        Play(300);
        CameraMove cam = Find<CameraMove>();
        Image atmos = cam.atmosRateImage;
        // With no tech bought, Terra's stats are not changing, so the arrow shows the "equal"
        // sprite in white.
        Assert.Same(cam.equiv, atmos.sprite);
        Assert.Equal(Color.white, atmos.color);

        // Atmosphere +2 and temperature +1 on Terra, from 50 and 55
        Buy("Solar Collector");
        Buy("Atmosphere Generator");
        // A +2 atmosphere change gives the two-arrow sprite. Temperature rises by 1 from 55,
        // moving away from 50, so it gets one arrow in the bad colour.
        Assert.Same(cam.arrow2, atmos.sprite);
        Assert.Same(cam.arrow1, cam.tempRateImage.sprite);
        Assert.Equal(cam.badColor, cam.tempRateImage.color);

        // Within the threshold, then by size, colour toward 50 and flip when falling
        cam.SetRateImage(atmos, 30f, -0.1f);
        // A change of -0.1 is small enough to count as no change.
        Assert.Same(cam.equiv, atmos.sprite);
        cam.SetRateImage(atmos, 30f, 0.5f);
        // At 30, a rise of 0.5 heads toward 50: one arrow, good colour, not flipped.
        Assert.Equal((cam.arrow1, cam.goodColor, 1f), (atmos.sprite, atmos.color, atmos.transform.localScale.y));
        cam.SetRateImage(atmos, 30f, -1.5f);
        // At 30, a fall of 1.5 heads away from 50: two arrows, bad colour, flipped to point down.
        Assert.Equal((cam.arrow2, cam.badColor, -1f), (atmos.sprite, atmos.color, atmos.transform.localScale.y));
        cam.SetRateImage(atmos, 70f, -3f);
        // At 70 a fall moves toward 50, so a fall of 3 gets three arrows in the good colour, still
        // flipped.
        Assert.Equal((cam.arrow3, cam.goodColor, -1f), (atmos.sprite, atmos.color, atmos.transform.localScale.y));
        cam.SetRateImage(atmos, 70f, 2f);
        Assert.Equal((cam.arrow2, cam.badColor, 1f), (atmos.sprite, atmos.color, atmos.transform.localScale.y));
    }

    [Fact]
    public void TerraformingMovesStatsWhileTheStarHasEnergyAndHabitablePlanetsEarn()
    {
        PlayerData data = Play(1000);
        Planet ares = Planet("Ares");
        // Two seconds of D bring the camera to Ares, so the shop buys for Ares.
        Game.Run("hold D 2");

        // Bankrupt: the tech does nothing
        Buy("Atmosphere Generator");
        Game.Run("wait 1");
        // Ares keeps its base values, atmosphere 20 and temperature 80.
        Assert.Equal((20f, 80f), (ares.atmos, ares.temp));

        // With energy, atmosphere and temperature rise
        Buy("Solar Collector");
        Game.Run("wait 5");
        Assert.True(ares.atmos > 20.5f);
        Assert.True(ares.temp > 80f);
        // Neither tech changes water.
        Assert.Equal(10f, ares.water);

        // Resistance pulls atmosphere back toward base, and the heat sink cools
        float atmos = ares.atmos;
        // Single also checks that Ares holds just the Atmosphere Generator.
        ares.techHolder.RemoveTech(ares.techHolder.techObjects.Values.Single());
        Buy("Heat Sink");
        Game.Run("wait 5");
        Assert.True(ares.atmos < atmos);
        // The atmosphere falls back toward its base of 20 but does not go past it.
        Assert.True(ares.atmos > 20f);
        Assert.True(ares.temp < 80f);

        // Only Terra is habitable: 50 a second
        float money = data.playerMoney;
        Game.Run("wait 1");
        // Terra earns 50 each second. Ares and Cryo earn nothing because they are not habitable.
        Assert.Equal(money + 50, data.playerMoney, 0.1);
        Assert.Equal((true, false, false), (Planet("Terra").isHabitable, ares.isHabitable, Planet("Cryo").isHabitable));
    }

    [Fact]
    public void EnergyAddsTheRatesOfAllTechsAndTheStarGoesBankruptAtZero()
    {
        Play(500);
        PSystem star = Find<PSystem>();
        // The star starts out bankrupt, before any tech is bought.
        Assert.True(star.energyBankrupt);

        Buy("Solar Collector");
        Buy("Atmosphere Generator");
        // The two techs' energy rates add up to 4 a second.
        Assert.Equal(4f, star.energyRate);
        float energy = star.energy;
        Game.Run("wait 1");
        Assert.Equal(energy + 4, star.energy, 0.01);
        Assert.False(star.energyBankrupt);
        // The label is built from the float's default string form.
        Assert.Equal("Energy: " + star.energy, star.energyText.text);

        // Falling to 0, then bankrupt
        star.techHolder.RemoveTech(star.techHolder.techObjects.Values.Single());
        Game.Run("wait 1");
        // One second in, the star still has some energy left.
        Assert.False(star.energyBankrupt);
        Game.Run("wait 10");
        Assert.Equal((0f, true), (star.energy, star.energyBankrupt));
    }

    [Fact]
    public void MoneyIsShownSavedAndBackInANewGame()
    {
        PlayerData data = Play(0);
        // Zeroing Terra's profit stops the balance from drifting while the value is checked.
        Planet("Terra").profit = 0;
        data.ChangeMoney(123 - data.playerMoney);
        // The label text already contains "Money: ", so the screen line shows it twice.
        Assert.Contains("Money: Money: 123\n", Game.Run("wait 0.1"));
        // The balance is saved as a whole number under "PlayerMoney". The -1 default tells "not
        // saved" apart from zero.
        Assert.Equal(123, PlayerPrefs.GetInt("PlayerMoney", -1));

        // What was saved, and Terra's profit in the two frames of the click
        Game.Start();
        // The saved 123, plus Terra's profit over the two frames of the Play click. Play(0) adds
        // nothing.
        Assert.Equal(123 + 10, Play(0).playerMoney, 0.01);
    }

    [Fact]
    public void TabletOpensOnTheShopForThePlanetInFocusAndSwitchesPages()
    {
        Game.Run("click Play");
        Game.Run("hold D 2");
        TabletHandler tablet = Find<TabletHandler>();
        // The pages are in the order system, shop, menu, as the assertions below show.
        bool[] Pages() => tablet.tabletPages.Select(p => p.gameObject.activeInHierarchy).ToArray();

        string screen = Game.Run("press Tab");
        Assert.Equal(new[] { false, true, false }, Pages());
        Assert.Contains("Shop Planet: Ares", screen);
        Game.Run("press Tab");
        // Pressing Tab again closes the whole tablet.
        Assert.False(tablet.tabletUI.gameObject.activeSelf);

        Game.Run("click System");
        Assert.Equal(new[] { true, false, false }, Pages());
        Game.Run("click Menu");
        Assert.Equal(new[] { false, false, true }, Pages());
        // Clicking the button of the page that is already open closes the tablet.
        Game.Run("click Menu");
        Assert.False(tablet.tabletUI.gameObject.activeSelf);

        Game.Run("click Menu");
        Game.Run("click Resume");
        Assert.False(tablet.tabletUI.gameObject.activeSelf);
        // Resume closes the tablet and lets the camera move again.
        Assert.True(Find<CameraMove>().canMove);
    }

    [Fact]
    public void PlanetArrowsStepThroughThePlanetsWrappingAndMoveTheCamera()
    {
        Game.Run("click Play");
        Game.Run("press Tab");
        TabletHandler tablet = Find<TabletHandler>();
        // From Terra, Next goes to Ares and moves the camera to its x of 10.
        Assert.Contains("Shop Planet: Ares", Game.Run("click Next Planet"));
        Assert.Equal(10, Camera.main.transform.position.x, 0.01);
        Game.Run("click Previous Planet");
        Game.Run("click Previous Planet");
        // Going back from Ares reaches Terra, and going back from Terra wraps to the last planet,
        // Cryo.
        Assert.Equal(("Cryo", 20f), (tablet.tabletFocusedPlanet.planetName, Camera.main.transform.position.x));
        Game.Run("click Next Planet");
        // Next from the last planet wraps to the first.
        Assert.Equal(("Terra", 0f), (tablet.tabletFocusedPlanet.planetName, Camera.main.transform.position.x));
    }

    [Fact]
    public void TechShopShowsTechsAndBuysTheSelectedOneWhenAffordable()
    {
        PlayerData data = Play(250);
        string screen = Game.Run("press Tab");
        Assert.Contains("Atmosphere Generator Image: Atmosphere Generator", screen);
        Assert.Contains("Atmosphere Generator Name: Atmosphere Generator", screen);
        Assert.Contains("Atmosphere Generator Price: $200", screen);
        Assert.Contains("Atmosphere Generator Stat 1: Atmosphere", screen);
        // The line ends right after the colour, so this arrow is not flipped. Heat Sink's single
        // arrow below is flipped because it cools.
        Assert.Contains("Atmosphere Generator Effect 1: Arrow 2 RGBA(1, 1, 1, 1)\n", screen);
        Assert.Contains("Atmosphere Generator Stat 2: Temperature", screen);
        Assert.Contains("Atmosphere Generator Effect 2: Arrow 1", screen);
        Assert.Contains("Heat Sink Effect 1: Arrow 1 RGBA(1, 1, 1, 1) flipped", screen);
        Assert.DoesNotContain("Heat Sink Stat 2", screen);
        Assert.Contains("Ice Importer Stat 1: Water", screen);
        // Nothing is selected until a tech is clicked.
        Assert.DoesNotContain("Selected Tech", screen);

        screen = Game.Run("click Atmosphere Generator");
        Assert.Contains("Selected Tech: Atmosphere Generator", screen);
        Assert.Contains("Selected Tech Description: Thickens the air and warms it.", screen);
        Assert.Contains("Selected Tech Cost: $200", screen);
        // Terra earns 10 in the two frames of a click
        float money = data.playerMoney;
        Game.Run("click Buy");
        Assert.Equal("Atmosphere Generator", Planet("Terra").techHolder.techObjects.Values.Single().objName);
        // The 200 price is paid, and Terra's profit over the click is earned.
        Assert.Equal(money - 200 + 10, data.playerMoney, 0.01);

        // Too dear: nothing changes
        Game.Run("click Ice Importer");
        money = data.playerMoney;
        Game.Run("click Buy");
        // A purchase the player cannot afford only logs this message.
        Assert.Contains("Not enough money", log.ToString());
        Assert.Single(Planet("Terra").techHolder.techObjects);
        // Only Terra's profit changes the balance, since nothing is paid.
        Assert.Equal(money + 10, data.playerMoney, 0.01);

        // A star tech goes on the star
        Game.Run("click Solar Collector");
        Game.Run("click Buy");
        Assert.Equal("Solar Collector", Find<PSystem>().techHolder.techObjects.Values.Single().objName);
        // The star tech does not add anything to the focused planet.
        Assert.Single(Planet("Terra").techHolder.techObjects);
    }

    [Fact]
    public void InstalledTechAppearsUnderItsHolderAtARandomAngleAndOrbits()
    {
        Play(100);
        Buy("Solar Collector");
        TechHolder holder = Find<PSystem>().techHolder;
        GameObject tech = holder.techObjects.Keys.Single();
        Assert.Same(holder.transform, tech.transform.parent);
        // Each installed tech sits at a whole-number z between 0 and 7 under its holder.
        Assert.InRange(tech.transform.localPosition.z, 0, 7);
        Assert.Equal(0, tech.transform.localPosition.z % 1);

        Orbit orbit = tech.GetComponent<Orbit>();
        float angle = tech.transform.eulerAngles.z;
        Game.Run("wait 1");
        // A tech orbits at 45 degrees a second, clockwise unless reverse is set. The subtraction
        // assumes the angle does not wrap past 0 or 360 within that second.
        Assert.Equal(orbit.reverse ? 45 : -45, tech.transform.eulerAngles.z - angle, 0.1);
    }

    [Fact]
    public void RemovedTechIsDestroyedAndStopsAndAMissingOneLogsAnError()
    {
        Play(100);
        Buy("Solar Collector");
        PSystem star = Find<PSystem>();
        TechObject tech = star.techHolder.techObjects.Values.Single();
        star.techHolder.RemoveTech(tech);
        // Destroyed objects are only gone after a frame, so the wait is needed before searching
        // for Orbit components.
        Game.Run("wait 0.1");
        Assert.Empty(Object.FindObjectsOfType<Orbit>());
        Assert.Equal(0f, star.energyRate);

        star.techHolder.RemoveTech(tech);
        // Removing a tech that is not there logs an error instead of throwing, so Dispose still
        // finds no "Exception".
        Assert.Contains("ERROR: Cannot find tech object to remove", log.ToString());
    }

    [Fact]
    public void SystemPageShowsSystemsAndBuysAndGoesToThem()
    {
        PlayerData data = Play(400);
        string screen = Game.Run("click System");
        Assert.Contains("Current System: Helios", screen);
        Assert.Contains("Current Planet: Terra", screen);
        Assert.Contains("Current Planet Description: Terra: atmosphere 50", screen);
        Assert.Contains("Helios Check: Check", screen);
        // Unlocked systems show a check and no lock or price.
        Assert.DoesNotContain("Helios Locked", screen);
        Assert.DoesNotContain("Helios Price", screen);
        Assert.Contains("Kepler Locked: Lock", screen);
        Assert.Contains("Kepler Price: $500", screen);
        // No system is selected yet, so neither Buy nor Go is shown.
        Assert.DoesNotContain("Buy", screen);
        Assert.DoesNotContain("Go:", screen);

        screen = Game.Run("click Kepler");
        Assert.Contains("System Name: Kepler", screen);
        Assert.Contains("System Description: An old red star, far out.", screen);
        Assert.Contains("System Price: $500", screen);
        Assert.Contains("Buy: button", screen);
        Assert.DoesNotContain("Go:", screen);
        Game.Run("click Buy");
        Assert.Contains("Not enough money", log.ToString());
        // The balance is 400 plus the starting money and profit, still under the 500 price.
        Assert.False(data.solarSystems[1].unlocked);

        data.ChangeMoney(100);
        screen = Game.Run("click Buy");
        Assert.True(data.solarSystems[1].unlocked);
        // Paying 500 leaves less than the 100 just added.
        Assert.True(data.playerMoney < 100);
        Assert.Contains("Go: button", screen);
        Assert.Contains("Kepler Check: Check", screen);
        Assert.DoesNotContain("Buy", screen);

        Game.Run("click Go");
        Assert.Equal("Kepler", Find<GameManager>().currentPSystem.systemRecord.defaultName);
        // Going to a system loads it and focuses the camera on that system's first planet.
        Assert.Equal("Kepler-b", Find<CameraMove>().focusedPlanet.planetName);
    }

    [Fact]
    public void ScenesPlayGoBackToTheMainMenuAndQuit()
    {
        Game.Run("click Play");
        Assert.NotNull(Find<GameManager>());
        Game.Run("click Menu");
        Game.Run("click Main Menu");
        // Leaving for the main menu unloads the game scene along with its GameManager.
        Assert.Null(Find<GameManager>());
        Assert.NotNull(Find<MainMenuHandler>());
        Game.Run("click Quit");
        // Quit stops the application from playing.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void PlayerDataAffordsResetsAndUnlocksTheNextSystem()
    {
        PlayerData data = Play(0);
        // SetMoney sets the balance outright, unlike ChangeMoney, which adds.
        data.SetMoney(300);
        Assert.True(data.CanAfford(300));
        // CanAfford passes on an exact match and fails one above it.
        Assert.False(data.CanAfford(301));
        data.ResetMoney();
        // Resetting money also saves the zero.
        Assert.Equal((0f, 0), (data.playerMoney, PlayerPrefs.GetInt("PlayerMoney", -1)));

        data.UnlockNextSolarSystem();
        Assert.True(data.solarSystems[1].unlocked);
        // The latest unlock is the highest-indexed unlocked system.
        Assert.Same(data.solarSystems[1], data.GetLatestSystemUnlock());

        data.ResetPlayerData();
        Assert.Equal(1000f, data.playerMoney);
        // A full reset restores 1000 money and leaves only the first system unlocked.
        Assert.Equal(new[] { true, false }, data.solarSystems.Select(s => s.unlocked));
        Assert.Same(data.solarSystems[0], data.GetLatestSystemUnlock());
    }

    [Fact]
    public void SettingsSlidersSetTheMusicAndSfxVolumes()
    {
        // Settings are found without clicking Play, so they exist in the starting scene.
        PlayerSettings settings = Find<PlayerSettings>();
        // Each slider sets its player's volume, and the screen shows it to two decimals.
        Assert.Contains("Music Player: volume 0.30", Game.Run("slide Music 0.3"));
        Game.Run("slide SFX 0.6");
        Assert.Equal((0.3f, 0.6f), (settings.musicPlayer.volume, settings.sfxPlayer.volume));
    }
}
