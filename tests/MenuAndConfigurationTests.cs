// The main menu, the configuration scenes and the tutorial.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuAndConfigurationTests
{
    [Fact]
    public void MainMenuOpensEachSceneAndQuits()
    {
        using var s = new Session();
        Assert.StartsWith("== Adventure ==", s.Do("click adventure"));
        // Leaving the adventure asks about saving, and no skips the save. Configuration and
        // tutorial go to the main menu without asking.
        Assert.StartsWith("== Main menu ==", s.Do("press Esc", "click main-menu", "click no"));
        Assert.StartsWith("== Configuration ==", s.Do("click configuration"));
        Assert.StartsWith("== Main menu ==", s.Do("press Esc", "click main-menu"));
        Assert.StartsWith("== Tutorial ==", s.Do("click tutorial"));
        Assert.StartsWith("== Main menu ==", s.Do("press Esc", "click main-menu"));
        Assert.False(Engine.Quit);
        s.Do("click quit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void ClimateTabsStoreAndShowPerMonthValues()
    {
        using var s = new Session();
        s.Do("click configuration");
        // Each tab has its help text and the labels of fields 1 and 12. The random-events tab
        // labels by event instead of by month.
        var tabs = new (string button, string help, string label)[]
        {
            ("day-hours", "enter the hour value", "January:"), ("day-minutes", "enter the minute value", "January:"),
            ("precipitation", "monthly percipitation days", "January:"), ("min-temperature", "minimum monthly temperature", "January:"),
            ("max-temperature", "maximum monthly temperature", "January:"), ("fogginess", "the fogginess", "January:"),
            ("random-events", "percentage of certain occurences", "Moon Eclipse:"),
        };
        for (int i = 0; i < tabs.Length; i++)
        {
            s.Do("click " + tabs[i].button);
            Assert.Contains(tabs[i].help, s.Text("help"));
            Assert.Equal(tabs[i].label, s.Text("1"));
            Assert.Equal(tabs[i].button == "random-events" ? "Ethereal Winds:" : "December:", s.Text("12"));
            Assert.False(s.IsShown("13") || s.IsShown("calendar"));
            // Every value defaults to 0 except fogginess, which defaults to 50.
            Assert.Equal(tabs[i].button == "fogginess" ? "50" : "0", s.Field("12").text);
            // Typing "x" is rejected, so field 12 keeps the number typed before it.
            s.Do($"type 12 {i + 1}", $"type 1 -{i + 1}", "type 12 x");
            Assert.Equal($"{i + 1}", s.Field("12").text);
        }
        // Leaving and reopening the scene shows that each tab kept its own two values.
        s.Do("press Esc", "click main-menu", "click configuration");
        for (int i = 0; i < tabs.Length; i++)
        {
            s.Do("click " + tabs[i].button);
            Assert.Equal($"-{i + 1}", s.Field("1").text);
            Assert.Equal($"{i + 1}", s.Field("12").text);
        }
        // Month 1 is set cold enough that the weather text shows a negative high, "°c to -".
        s.Do("click min-temperature", "type 1 -60", "click max-temperature", "type 1 -50", "press Esc", "click main-menu");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        Assert.Contains("°c to -", s.Text("weather"));
    }

    [Fact]
    public void CampaignStartIsTakenByAdventuresLoad()
    {
        using var s = new Session();
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        // Saving on the way out puts the current date into the start tab, so field 4 shows day 2.
        s.Do("press Y", "press Esc", "click configuration", "click yes", "click start");
        Assert.Equal("2", s.Field("4").text);
        s.Do("press Esc", "click main-menu", "click adventure", "click yes");
        // Loading brings back one day of travel. reset-total then clears it for the next start.
        Assert.Equal("Total time travelled: 0 years, 0 months, 1 days, 0 hours, 0 minutes, and 0 seconds.", s.Text("total"));
        s.Do("press Esc", "click configuration", "click yes", "click reset-total", "press Esc", "click main-menu");
        s.Do("click configuration", "click start", "toggle imperial");
        Assert.Equal("on", s.Screen.Split('\n').Single(l => l.StartsWith("imperial:")).Split(' ')[1]);
        // Pairs 1 to 3 give seconds, minutes and hours, 7 the moon day and 12 the party size. The
        // date and moon assertions below show this.
        s.Begin(2, (1, "1"), (2, "2"), (3, "3"), (4, "5"), (5, "1"), (6, "1492"), (7, "15"), (10, "100"), (12, "4"));
        Assert.Equal("5th of January, 1492\n03:02:01", s.Text("date"));
        Assert.Equal("Full Moon", s.Text("moon"));
        Assert.Equal("Total time travelled: 0 years, 0 months, 0 days, 0 hours, 0 minutes, and 0 seconds.", s.Text("total"));
        Assert.Contains("°f", s.Text("weather"));
        Assert.Equal("Party needs to use 4 rations of food and 4 gallons of water.", s.Text("food"));
        Assert.Equal(2, s.Script<MainContainer>().calendar);
        for (int day = 0; day < 10; day++, s.Press("Y"))
            Assert.InRange(int.Parse(Regex.Match(s.Text("weather"), @"Humidity is: (\d+)%").Groups[1].Value), 42, 100);
        // Declining the save leaves the start tab showing the Gregorian calendar chosen by Begin.
        s.Do("press Esc", "click configuration", "click no", "click start");
        Assert.Equal("calendar: 2 Gregorian", s.Screen.Split('\n').Single(l => l.StartsWith("calendar:")));
    }

    [Fact]
    public void MonthNamesHaveDefaultsAndRenamesShowInAdventure()
    {
        using var s = new Session();
        s.Do("click configuration", "click harptos-months");
        Assert.Equal("Here you can change the month names if you're using the standart calendar.", s.Text("help"));
        // Field 13 holds the extra month: Shieldmeet for Harptos and The Blue Moon for lunar. It
        // is hidden for Gregorian.
        Assert.Equal(("Deepwinter", "The Drawing Down", "Shieldmeet"), (s.Field("1").text, s.Field("12").text, s.Field("13").text));
        s.Do("click lunar-months");
        Assert.Equal(("The Wolf Moon", "The Cold Moon", "The Blue Moon"), (s.Field("1").text, s.Field("12").text, s.Field("13").text));
        Assert.Equal("The Blue Moon", s.Text("13"));
        s.Do("click gregorian-months");
        Assert.Equal(("January", "December"), (s.Field("1").text, s.Field("12").text));
        Assert.False(s.IsShown("13"));
        // Switching to another tab and back shows that the renames were kept.
        s.Do("click harptos-months", "type 1 Hammer", "type 7 Flamerule", "type 13 The Shield Fair", "click day-hours", "click harptos-months");
        Assert.Equal(("Hammer", "Flamerule", "The Shield Fair"), (s.Field("1").text, s.Field("7").text, s.Field("13").text));
        s.Do("press Esc", "click main-menu");
        // The Harptos calendar picks up the new names for months 1 and 7 and for Shieldmeet.
        s.Begin(0, (4, "30"), (5, "12"), (6, "1491"));
        s.Press("Y");
        Assert.Equal("1st of Hammer, 1492", s.Text("date").Split('\n')[0]);
        s.Press("U", 6);
        Assert.Equal("1st of Flamerule, 1492", s.Text("date").Split('\n')[0]);
        s.Press("U");
        Assert.Equal("1st of The Shield Fair, 1492", s.Text("date").Split('\n')[0]);
    }

    [Fact]
    public void TutorialTurnsThroughFivePages()
    {
        using var s = new Session();
        s.Do("click tutorial");
        var tutorial = s.Script<Tutorial>();
        // The picture slot shown on pages 1 to 5, in order.
        int[] pictures = { 0, 1, 4, 2, 3 };
        string[] starts = { "To begin your adventure", "First of all", "If you want encounters", "Now that we have options", "At the top you can see" };
        for (int page = 1; page <= 5; page++)
        {
            if (page > 1)
                s.Do("click next");
            Assert.Equal(page.ToString(), s.Text("page"));
            Assert.StartsWith(starts[page - 1], s.Text("tutorial"));
            Assert.Same(tutorial.images[pictures[page - 1]], tutorial.image.sprite);
            Assert.Equal(page > 1, s.IsShown("prev"));
            Assert.Equal(page < 5, s.IsShown("next"));
        }
        s.Do("click prev");
        Assert.Equal("4", s.Text("page"));
        // Esc toggles the tutorial's menu, and its configuration button shows or hides with it.
        s.Press("Esc");
        Assert.True(s.IsShown("configuration"));
        s.Press("Esc");
        Assert.False(s.IsShown("configuration"));
    }

    /// <summary>
    /// Each table's tab, its default entry count, its first default entry and whether the hours
    /// field is shown for it.
    /// </summary>
    static readonly (string tab, int entries, string first, bool hours)[] Tables =
    {
        ("structures", 4, "near the monster lair", true), ("weird-locales", 16, "in the dead magic zone", false),
        ("monuments", 15, "near the sealed burial mound or pyramid", false), ("encounters", 10, "a travelling merchant", true),
        ("weird-encounters", 6, "a giant", false), ("bands", 5, "a band of goblins", false),
    };

    [Fact]
    public void EncounterTablesHaveDefaultsAndAdventureUsesThem()
    {
        using var s = new Session();
        s.Do("click configuration", "click encounters");
        foreach (var (tab, entries, first, hours) in Tables)
        {
            s.Do("click " + tab);
            Assert.Equal(entries.ToString(), s.Field("entries").text);
            Assert.Equal(first, s.Field("1").text);
            Assert.Equal("1.", s.Text("1"));
            Assert.Equal(hours, s.IsShown("hours"));
            Assert.Equal(tab.StartsWith("weird"), s.IsShown("weird"));
            Assert.Equal(tab.StartsWith("weird"), s.Screen.Contains("\nweird: on\n"));
            // Turning weird off for this table means its entry must never appear in the adventure.
            if (tab == "weird-encounters")
                s.Do("toggle weird");
            // Each table is cut to one entry and given a recognizable name.
            s.Do("type entries 1", $"type 1 the {tab} one");
        }
        // The hours value is kept per table: 2 for structures and 1 for encounters. The 3 typed
        // for structures comes back when the tab is reopened.
        s.Do("click structures");
        Assert.Equal("2", s.Field("hours").text);
        s.Do("type hours 3", "click encounters");
        Assert.Equal("1", s.Field("hours").text);
        s.Do("click structures");
        Assert.Equal("3", s.Field("hours").text);
        s.Do("press Esc", "click main-menu");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        s.Do("toggle outside", "toggle travelling");
        string[] names = Tables.Select(t => $"the {t.tab} one").ToArray();
        bool any = false;
        for (int hour = 1; hour <= 96; hour++)
        {
            s.Press("R");
            string encounter = s.Text("encounter");
            any |= encounter != "";
            string rest = names.Aggregate(encounter, (text, name) => text.Replace(name, ""));
            Assert.True(encounter == "" || Regex.IsMatch(rest, @"^Party (encountered|is)( |and)*\.$"), encounter);
            Assert.DoesNotContain("the weird-encounters one", encounter);
            // Names from the structures, weird-locales and monuments tables may only appear at
            // hours divisible by 3, following the hours set to 3 above.
            Assert.True(hour % 3 == 0 || !encounter.Contains("the structures one") && !encounter.Contains("the weird-locales one") &&
                !encounter.Contains("the monuments one"), $"hour {hour}: {encounter}");
        }
        Assert.True(any);
    }

    [Fact]
    public void EntryCountIsClampedAndLocksTheRest()
    {
        using var s = new Session();
        // The first click opens the encounter scene and the second picks its encounters tab. A
        // count of 20 is clamped to 16.
        s.Do("click configuration", "click encounters", "click encounters", "type entries 20");
        Assert.Equal("16", s.Field("entries").text);
        Assert.All(Enumerable.Range(1, 16), n => Assert.True(s.Field(n.ToString()).interactable));
        // Field 10 shows the table's tenth default entry, and field 11 is empty.
        Assert.Equal("the strange man", s.Field("10").text);
        Assert.Equal("", s.Field("11").text);
        // A negative count is clamped to 0. This locks every field and blanks them.
        s.Do("type entries -3");
        Assert.Equal("0", s.Field("entries").text);
        Assert.All(Enumerable.Range(1, 16), n => Assert.False(s.Field(n.ToString()).interactable));
        Assert.Equal("", s.Field("1").text);
        Assert.StartsWith("1 is locked", s.Do("type 1 a lich"));
        // An empty count leaves the count at 2. The first two defaults come back and the fields
        // beyond them stay locked and blank.
        s.Do("type entries 2", "type entries");
        Assert.Equal("2", s.Field("entries").text);
        Assert.Equal(("a travelling merchant", "the guards", ""), (s.Field("1").text, s.Field("2").text, s.Field("3").text));
        Assert.True(s.Field("2").interactable);
        Assert.All(Enumerable.Range(3, 14), n => Assert.False(s.Field(n.ToString()).interactable));
        s.Do("click bands");
        Assert.Equal("5", s.Field("entries").text);
        Assert.True(s.Field("5").interactable);
        // Each table keeps its own count: bands shows 5, and encounters is still 2.
        s.Do("click encounters");
        Assert.Equal("2", s.Field("entries").text);
        Assert.False(s.Field("3").interactable);
    }
}
