// Does the Unity editor's part: builds each of the five scenes out of the real scripts, wired as Unity's scenes were.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Scene names indexed by the same numbers that Build switches on and that the loaders pass to
    /// LoadScene, so index 1 is the adventure.
    /// </summary>
    public static readonly string[] Names = { "Main menu", "Adventure", "Configuration", "Tutorial", "Encounter configuration" };

    /// <summary>Starts the program in scene 0, with the PlayerPrefs of this file or of HANDTOOLS_PREFS.</summary>
    public static void Boot(string prefsFile = null) => Engine.Boot(Build, prefsFile);

    /// <summary>
    /// Builds the objects of the scene with this index. An index outside 0 to 4 matches no case and
    /// builds nothing.
    /// </summary>
    public static void Build(int index)
    {
        switch (index)
        {
            case 0: MainMenu(); break;
            case 1: Adventure(); break;
            case 2: Configuration(); break;
            case 3: Tutorial(); break;
            case 4: EncounterConfiguration(); break;
        }
    }

    /// <summary>
    /// Each call makes a new GameObject under the given name, optionally under a parent, and adds
    /// only the one component. Commands and tests find controls by these names.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() =>
        new GameObject(name, parent).AddComponent<T>();

    /// <summary>
    /// The object starts inactive. It is used for the menus, popups and tooltip that the scripts
    /// show later, and any children added under it are hidden along with it.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Wires the click to the given action and returns the GameObject rather than the Button, so
    /// callers can store it in GameObject fields such as prevButton.
    /// </summary>
    static GameObject Button(string name, UnityAction onClick, GameObject parent = null)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    /// <summary>
    /// Puts a new Sprite into every slot of an array the script has already sized. The script's
    /// array length therefore decides how many sprites exist, and tests compare the shown sprite
    /// with these exact instances.
    /// </summary>
    static void Fill(Sprite[] slots)
    {
        for (int i = 0; i < slots.Length; i++)
            slots[i] = new Sprite();
    }

    /// <summary>An input field with its label Text on the same GameObject.</summary>
    static InputCollector Field(int secID)
    {
        // The field's GameObject is named by the number alone, so fields are reached as "1", "2"
        // and so on. The label Text added below sits on the same object and is read under the same
        // name.
        var field = Add<InputField>(secID.ToString());
        var collector = field.gameObject.AddComponent<InputCollector>();
        collector.secID = secID;
        // Every collector built here gets the same primID; only secID tells them apart.
        collector.primID = 1;
        collector.desc = field.gameObject.AddComponent<Text>();
        return collector;
    }

    static GameObject Menu(SceneLoader loader, params int[] scenes)
    {
        var menu = Hidden("menu");
        // Scene 0 gets a main-menu button and scene 2 a configuration button. Any other number
        // gets a tutorial button, so only 0, 2 and 3 produce matching names. The quit button is
        // always added last.
        foreach (int scene in scenes)
            Button(scene == 0 ? "main-menu" : scene == 2 ? "configuration" : "tutorial", () => loader.LoadScene(scene), menu);
        Button("quit", loader.Quit, menu);
        return menu;
    }

    static void MainMenu()
    {
        // The three buttons load scenes 1, 2 and 3, in the same order as Names.
        var loader = Add<SceneLoader>("loader");
        Button("adventure", () => loader.LoadScene(1));
        Button("configuration", () => loader.LoadScene(2));
        Button("tutorial", () => loader.LoadScene(3));
        Button("quit", loader.Quit);
    }

    static void Adventure()
    {
        var container = Add<MainContainer>("container");
        // Day, month and year start at 1 instead of the default 0.
        container.day = 1;
        container.month = 1;
        container.year = 1;

        // the order in which the scripts update each frame
        var scripts = new GameObject("scripts");
        var popUp = scripts.AddComponent<PopUp>();
        var saver = scripts.AddComponent<Saver>();
        var dateMaker = scripts.AddComponent<DateMaker>();
        var weatherMaker = scripts.AddComponent<WeatherMaker>();
        var foodWater = scripts.AddComponent<FoodWater>();
        var dayMaker = scripts.AddComponent<DayMaker>();
        var moonMaker = scripts.AddComponent<MoonMaker>();
        var encounterMaker = scripts.AddComponent<EncounterMaker>();
        var diceRoller = scripts.AddComponent<DiceRoller>();
        var tooltipMaker = scripts.AddComponent<TooltipMaker>();
        var loader = scripts.AddComponent<SceneLoader>();

        // DateMaker writes three separate Texts: the date with the time, the holiday line and the
        // total time travelled.
        dateMaker.container = container;
        dateMaker.date = Add<Text>("date");
        dateMaker.holiday = Add<Text>("holiday");
        dateMaker.total = Add<Text>("total");

        dayMaker.container = container;
        // DayMaker holds a reference to dateMaker as well as to the container.
        dayMaker.dateMaker = dateMaker;
        dayMaker.text = Add<Text>("sun");

        moonMaker.container = container;
        moonMaker.moonPhase = Add<Text>("moon");
        moonMaker.moonImage = Add<Image>("moon-picture");
        // The slots are filled so the shown moon sprite can be compared by identity; tests expect
        // slot 4 for Full Moon and slot 5 for Waning Gibbous.
        Fill(moonMaker.moonSprites);

        encounterMaker.text = Add<Text>("encounter");
        encounterMaker.traveller = Add<Toggle>("travelling");
        encounterMaker.outsider = Add<Toggle>("outside");

        foodWater.container = container;
        foodWater.text = Add<Text>("food");

        // WeatherMaker is wired to dayMaker, encounterMaker and foodWater, although dayMaker and
        // encounterMaker are added after it in the update order above.
        weatherMaker.container = container;
        weatherMaker.dayMaker = dayMaker;
        weatherMaker.encounterMaker = encounterMaker;
        weatherMaker.foodWater = foodWater;
        weatherMaker.text = Add<Text>("weather");
        weatherMaker.cloudImage = Add<Image>("clouds");
        weatherMaker.weatherImage = Add<Image>("precipitation-picture");
        weatherMaker.visImage = Add<Image>("fog");
        weatherMaker.randomImage = Add<Image>("event-picture");
        Fill(weatherMaker.cloudSprites);
        Fill(weatherMaker.weatherSprites);
        Fill(weatherMaker.randomSprites);

        diceRoller.text = Add<Text>("dice");
        diceRoller.amountIn = Add<InputField>("amount");
        diceRoller.sidesIn = Add<InputField>("sides");
        // The button only calls Roll. The amount and sides come from the two InputFields assigned
        // just above.
        Button("roll", diceRoller.Roll);

        tooltipMaker.container = container;
        tooltipMaker.tooltip = Hidden("tooltip");
        tooltipMaker.text = tooltipMaker.tooltip.AddComponent<Text>();
        // The tooltip ids are the positions in this array, so temperature is 0 and event is 4.
        string[] tooltips = { "temperature", "visibility", "wind", "precipitation", "event" };
        for (int i = 0; i < tooltips.Length; i++)
        {
            // Each lambda needs its own copy of the index. The loop variable is shared across
            // iterations, so capturing i directly would give every button the final value, 5.
            int id = i;
            Button(tooltips[i], () => tooltipMaker.EnableTooltip(id));
        }
        // The close button is a child of the hidden tooltip, so it appears and disappears together
        // with the tooltip.
        Button("close", tooltipMaker.DisableTooltip, tooltipMaker.tooltip);

        popUp.pp = Hidden("popup");
        popUp.desc = popUp.pp.AddComponent<Text>();
        // The yes and no buttons live inside the popup panel and report the answer through
        // SetCheck.
        Button("yes", () => popUp.SetCheck(true), popUp.pp);
        Button("no", () => popUp.SetCheck(false), popUp.pp);
        popUp.menu = Hidden("menu");
        // Each menu button opens the popup with its own code instead of loading a scene directly.
        // This lets the popup ask before the adventure is left.
        Button("main-menu", () => popUp.PopUpEnable(3), popUp.menu);
        Button("configuration", () => popUp.PopUpEnable(4), popUp.menu);
        Button("tutorial", () => popUp.PopUpEnable(5), popUp.menu);
        Button("quit", () => popUp.PopUpEnable(0), popUp.menu);
        popUp.save = saver;
        popUp.loader = loader;

        saver.container = container;
        saver.weatherMaker = weatherMaker;
        saver.encounter = encounterMaker;
        saver.foodWater = foodWater;
        saver.popup = popUp;
        // The saver does not get its own controls. It shares the encounter Text and both toggles
        // with encounterMaker, so it reads and writes the same objects.
        saver.text = encounterMaker.text;
        saver.enc = encounterMaker.outsider;
        saver.travel = encounterMaker.traveller;
    }

    static void Configuration()
    {
        var options = Add<OptionConfigurer>("options");
        // The loader sits on the same GameObject as the configurer.
        var loader = options.gameObject.AddComponent<SceneLoader>();
        options.menuDesc = Add<Text>("help");
        options.calendar = Add<Dropdown>("calendar");
        // The option order gives the calendar numbers 0 Harptos, 1 lunar and 2 Gregorian, which is
        // how the tests choose a calendar.
        options.calendar.options.AddRange(new[] { "Harptos", "lunar", "Gregorian" });
        options.toggle = Add<Toggle>("imperial");
        // The menu offers main-menu and tutorial, plus quit.
        options.menu = Menu(loader, 0, 3);
        // Fields 1 to 12 carry the per-month or per-entry values. Field 13 is built the same way
        // but is also handed over as addButtonOne.
        for (int n = 1; n <= 12; n++)
            Field(n);
        options.addButtonOne = Field(13).gameObject;

        // A tab's id is its position plus one, so day-hours is 1, start is 7 and gregorian-months
        // is 11.
        string[] tabs = { "day-hours", "day-minutes", "precipitation", "min-temperature", "max-temperature", "fogginess",
            "start", "random-events", "harptos-months", "lunar-months", "gregorian-months" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // The copy is needed for the same reason as in the tooltip loop: each lambda must keep
            // its own id.
            int id = i + 1;
            Button(tabs[i], () => options.ChangeID(id));
        }
        // Scene 4 is the encounter configuration. Its back button leads here again.
        Button("encounters", () => loader.LoadScene(4));
        Button("reset-total", options.ResetTotalTIme);
    }

    static void Tutorial()
    {
        var tutorial = Add<Tutorial>("tutorial-script");
        // The tutorial's menu offers main-menu and configuration, plus quit.
        var loader = tutorial.gameObject.AddComponent<SceneLoader>();
        tutorial.menu = Menu(loader, 0, 2);
        tutorial.text = Add<Text>("tutorial");
        tutorial.pageNumber = Add<Text>("page");
        tutorial.image = Add<Image>("picture");
        // The page pictures are compared by identity. The page order used by the tests is slots 0,
        // 1, 4, 2 and 3.
        Fill(tutorial.images);
        // The two buttons are stored so the script can show or hide them; the tests expect prev
        // hidden on page 1 and next hidden on page 5.
        tutorial.prevButton = Button("prev", () => tutorial.TurnPage(false));
        tutorial.nextButton = Button("next", () => tutorial.TurnPage(true));
    }

    static void EncounterConfiguration()
    {
        var options = Add<OptionConfigurer>("options");
        var loader = options.gameObject.AddComponent<SceneLoader>();
        options.menuDesc = Add<Text>("help");
        // The toggle is named "weird", and tests expect it to be shown only on the two weird tabs.
        options.toggle = Add<Toggle>("weird");
        // Only main-menu and quit appear here. The way back to configuration is the separate back
        // button.
        options.menu = Menu(loader, 0);
        // With amount false the field edits hours; with amount true it edits the number of entries
        // in the current table.
        options.inputHours = MiscField("hours", false, options);
        options.amountLeft = MiscField("entries", true, options);
        // Sixteen entry fields are built, matching the largest table, weird-locales.
        for (int n = 1; n <= 16; n++)
            Field(n);

        // Ids 1 to 6 follow this order, starting with structures.
        string[] tabs = { "structures", "weird-locales", "monuments", "encounters", "weird-encounters", "bands" };
        for (int i = 0; i < tabs.Length; i++)
        {
            int id = i + 1;
            Button(tabs[i], () => options.ChangeID(id));
        }
        Button("back", () => loader.LoadScene(2));
    }

    static GameObject MiscField(string name, bool amount, OptionConfigurer options)
    {
        // The collector needs the configurer in order to act on the table that is currently open.
        var collector = Add<InputField>(name).gameObject.AddComponent<MiscInputCollector>();
        collector.amount = amount;
        collector.options = options;
        return collector.gameObject;
    }
}
