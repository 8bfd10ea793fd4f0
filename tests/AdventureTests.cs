// The Adventure scene's tools, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdventureTests
{
    /// <summary>
    /// The screen text must match exactly. Group 1 is the low, 2 the unit, 3 the high, 4 humidity,
    /// 5 visibility, 6 wind speed, 7 its unit, 8 precipitation and 10 the optional event. The
    /// backreference \2 forces both temperatures to use the same unit.
    /// </summary>
    static readonly Regex WeatherLine = new Regex(
        @"^Today is: \nFrom (-?[\d.]+)°(c|f) +to (-?[\d.]+)°\2 +\nHumidity is: (\d+)% \nVisibility is (very bad|bad|normal|good|very good)\n" +
        @"Wind speed: ([\d.]+) (km/h|mph) \nIt is (fine|raining|raining heavily|snowing|a blizzard|a hail|a sleet|a thunderstorm|a heavy thunderstorm)" +
        @"(\n(.+) is occuring)?$");

    /// <summary>
    /// Besides the shape, it checks that the low does not exceed the high and that humidity lies
    /// between 0 and 100. Each failure message carries the whole weather text.
    /// </summary>
    static Match Weather(Session s)
    {
        var m = WeatherLine.Match(s.Text("weather"));
        Assert.True(m.Success, s.Text("weather"));
        float min = Number(m.Groups[1].Value), max = Number(m.Groups[3].Value);
        Assert.True(min <= max, s.Text("weather"));
        Assert.InRange(int.Parse(m.Groups[4].Value), 0, 100);
        return m;
    }

    /// <summary>
    /// InvariantCulture makes the decimal point parse the same way whatever the machine's locale
    /// is.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Keeps only the first line of the date Text, dropping the time of day.
    /// </summary>
    static string DateLine(Session s) => s.Text("date").Split('\n')[0];

    [Fact]
    public void TimeKeysAdvanceTheDateAndTotal()
    {
        using var s = new Session();
        // Pairs 4, 5 and 6 give the starting day, month and year, as the assertion below shows.
        // Calendar 0 is Harptos.
        s.Begin(0, (4, "5"), (5, "1"), (6, "1493"));
        Assert.Equal("5th of Deepwinter, 1493\n00:00:00", s.Text("date"));
        // Each key adds to the previous time. Q adds 6 seconds, W 1 minute, E 10 minutes, R 1 hour
        // and T 4 hours, giving 05:11:06 in total.
        string[] expected = { "00:00:06", "00:01:06", "00:11:06", "01:11:06", "05:11:06" };
        string[] keys = { "Q", "W", "E", "R", "T" };
        for (int i = 0; i < keys.Length; i++)
        {
            s.Press(keys[i]);
            Assert.Equal("5th of Deepwinter, 1493\n" + expected[i], s.Text("date"));
        }
        s.Press("Y");
        Assert.Equal("6th of Deepwinter, 1493", DateLine(s));
        s.Press("U");
        Assert.Equal("6th of The Claw of Winter, 1493", DateLine(s));
        s.Press("I");
        Assert.Equal("6th of The Claw of Winter, 1494\n05:11:06", s.Text("date"));
        Assert.Equal("", s.Text("holiday"));
        Assert.Equal("Total time travelled: 1 years, 1 months, 1 days, 5 hours, 11 minutes, and 6 seconds.", s.Text("total"));
        // Nine Q presses add 54 seconds. Starting from 6 seconds this makes 60, which carries over
        // into the minutes: 05:11:06 becomes 05:12:00, and the total follows.
        s.Press("Q", 9);
        Assert.Equal("05:12:00", s.Text("date").Split('\n')[1]);
        Assert.EndsWith("5 hours, 12 minutes, and 0 seconds.", s.Text("total"));
        // Eleven months on from The Claw of Winter (month 2) wraps to Deepwinter of the next year.
        // The total's 1 month plus 11 carries into 2 years and 0 months.
        s.Press("U", 11);
        Assert.Equal("6th of Deepwinter, 1495", DateLine(s));
        Assert.StartsWith("Total time travelled: 2 years, 0 months, 1 days", s.Text("total"));
    }

    [Fact]
    public void CalendarsRollOverWithShieldmeetBlueMoonAndLeapFebruary()
    {
        using (var s = new Session())
        {
            // The start is the last day of month 12. Harptos months are treated as 30 days long: a
            // 2nd of the month plus 29 days reaches the 1st of the next.
            s.Begin(0, (4, "30"), (5, "12"), (6, "1491"));
            s.Press("Y");
            Assert.Equal("1st of Deepwinter, 1492", DateLine(s));
            s.Press("U", 6);
            Assert.Equal("1st of Summertide, 1492", DateLine(s));
            s.Press("U");
            // In 1492, a month after Summertide comes Shieldmeet, and Highsun follows it 20 days
            // later.
            Assert.Equal("1st of Shieldmeet, 1492", DateLine(s));
            s.Press("Y", 20);
            Assert.Equal("1st of Highsun, 1492", DateLine(s));
            s.Press("Y");
            s.Press("U", 4);
            s.Press("Y", 29);
            Assert.Equal("1st of Deepwinter, 1493", DateLine(s));
            s.Press("U", 6);
            s.Press("Y", 30);
            // In 1493, thirty days after the 1st of Summertide is the 1st of Highsun, with no
            // Shieldmeet in between.
            Assert.Equal("1st of Highsun, 1493", DateLine(s));
            // a leap year reached past Highsun's 2nd day still rolls over after December
            s.Press("I", 3);
            s.Press("U", 4);
            s.Press("Y", 30);
            Assert.Equal("1st of Deepwinter, 1497", DateLine(s));
        }
        using (var s = new Session())
        {
            // In the lunar calendar the last month has 29 days, The Wolf Moon 30, The Snow Moon 29
            // and, in 1492, The Blue Moon 22 before The Worm Moon.
            s.Begin(1, (4, "29"), (5, "12"), (6, "1491"));
            s.Press("Y");
            Assert.Equal("1st of The Wolf Moon, 1492", DateLine(s));
            s.Press("Y", 30);
            Assert.Equal("1st of The Snow Moon, 1492", DateLine(s));
            s.Press("Y", 29);
            Assert.Equal("1st of The Blue Moon, 1492", DateLine(s));
            s.Press("Y", 22);
            Assert.Equal("1st of The Worm Moon, 1492", DateLine(s));
            s.Press("Y");
            s.Press("U", 9);
            s.Press("Y", 28);
            Assert.Equal("1st of The Wolf Moon, 1493", DateLine(s));
            s.Press("U");
            s.Press("Y", 29);
            // In 1493, twenty-nine days after the 1st of The Snow Moon is The Worm Moon, so no
            // Blue Moon comes in between.
            Assert.Equal("1st of The Worm Moon, 1493", DateLine(s));
            // an even year reached past the Worm Moon's 2nd day still rolls over after the last month
            s.Press("I");
            s.Press("U", 9);
            s.Press("Y", 29);
            Assert.Equal("1st of The Wolf Moon, 1495", DateLine(s));
        }
        using (var s = new Session())
        {
            // a campaign started in a year divisible by four has its Blue Moon
            s.Begin(1, (4, "1"), (5, "2"), (6, "1492"));
            s.Press("Y", 29);
            Assert.Equal("1st of The Blue Moon, 1492", DateLine(s));
        }
        using (var s = new Session())
        {
            // The Gregorian case checks 31 days in December and 29 in February of 1492. In 1493,
            // February has 28 days and April 30.
            s.Begin(2, (4, "31"), (5, "12"), (6, "1491"));
            s.Press("Y");
            Assert.Equal("1st of January, 1492", DateLine(s));
            s.Press("U");
            s.Press("Y", 28);
            Assert.Equal("29th of February, 1492", DateLine(s));
            s.Press("Y");
            Assert.Equal("1st of March, 1492", DateLine(s));
            s.Press("U", 10);
            Assert.Equal("1st of January, 1493", DateLine(s));
            s.Press("U");
            s.Press("Y", 28);
            Assert.Equal("1st of March, 1493", DateLine(s));
            s.Press("U");
            s.Press("Y", 30);
            Assert.Equal("1st of May, 1493", DateLine(s));
        }
    }

    [Fact]
    public void HarptosHolidaysShowOnTheirDaysOnly()
    {
        using var s = new Session();
        // The start is the 29th of month 1, one day before Midwinter, which shows on the 30th.
        s.Begin(0, (4, "29"), (5, "1"), (6, "1493"));
        Assert.Equal("", s.Text("holiday"));
        s.Press("Y");
        Assert.Equal("People are celebrating Midwinter", s.Text("holiday"));
        s.Press("U");
        Assert.Equal("30th of The Claw of Winter, 1493", DateLine(s));
        Assert.Equal("", s.Text("holiday"));
        // From the 30th of month 2, twenty-nine days land on the 29th of month 3, ready for the
        // holiday loop.
        s.Press("Y", 29);
        var holidays = new[] { (4, "Greengrass"), (7, "Midsummer"), (9, "Highharvesttide"), (11, "The Feast of the Moon") };
        // The test steps month by month to the holiday's month. On the 29th nothing shows. The
        // holiday shows on the 30th and still on the 1st of the next month, and is gone by the
        // 2nd. The 27 further days bring the date back to a 29th.
        foreach (var (month, name) in holidays)
        {
            while (s.Script<MainContainer>().month != month)
                s.Press("U");
            Assert.Equal("", s.Text("holiday"));
            s.Press("Y");
            Assert.Equal("People are celebrating " + name, s.Text("holiday"));
            s.Press("Y");
            Assert.Equal(1, s.Script<MainContainer>().day);
            Assert.Equal("People are celebrating " + name, s.Text("holiday"));
            s.Press("Y");
            Assert.Equal("", s.Text("holiday"));
            s.Press("Y", 27);
        }
    }

    [Fact]
    public void MoonPhaseFollowsTheMoonDay()
    {
        using var s = new Session();
        // Pair 7 sets the moon day, here 14.5.
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"), (7, "14.5"));
        var moon = s.Script<MoonMaker>();
        Assert.Equal("Waxing Gibbous", s.Text("moon"));
        // Eleven hours bring the moon day to about 14.96, still waxing. The twelfth hour reaches
        // exactly 15, which is Full Moon and sprite slot 4.
        s.Press("R", 11);
        Assert.Equal("Waxing Gibbous", s.Text("moon"));
        s.Press("R");
        Assert.Equal("Full Moon", s.Text("moon"));
        Assert.Same(moon.moonSprites[4], moon.moonImage.sprite);
        s.Press("Y");
        Assert.Equal("Waning Gibbous", s.Text("moon"));
        Assert.Same(moon.moonSprites[5], moon.moonImage.sprite);
        s.Press("I", 2);
        Assert.Equal("Waning Crescent", s.Text("moon"));
    }

    [Fact]
    public void MoonPhaseEdgesAndTheCycleWrap()
    {
        using var s = new Session();
        // The test starts at moon day 0.
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"), (7, "0"));
        Assert.Equal("New Moon", s.Text("moon"));
        // half a moon day (12 hours) at a time, from day 0.5 to 29.5, which is day 0 again
        var phases = new Dictionary<float, string> { [1] = "Waxing Crescent", [7.5f] = "First Quarter", [8.5f] = "Waxing Gibbous",
            [15] = "Full Moon", [16] = "Waning Gibbous", [22.5f] = "Last Quarter", [23.5f] = "Waning Crescent", [29.5f] = "New Moon" };
        string phase = "New Moon";
        // Steps of 0.5 are exact in binary floating point. The sums therefore match the
        // dictionary's float keys exactly, and days with no key keep the phase from before.
        for (float day = 0.5f; day <= 29.5f; day += 0.5f)
        {
            s.Press("T", 3);
            phase = phases.GetValueOrDefault(day, phase);
            Assert.Equal(phase, s.Text("moon"));
        }
        // Day 29.5 plus half a day wraps to exactly 0.
        Assert.Equal(0f, s.Script<MainContainer>().moonDay);
    }

    [Fact]
    public void SunriseAndSunsetStepTowardNextMonth()
    {
        using var s = new Session();
        // The entered hours and minutes give half the day around noon. Month 1 has 4:30, so
        // sunrise is at 07:30 and sunset at 16:30. Month 2 has 5:00, so 07:00 and 17:00.
        s.Configure("click day-hours", "type 1 4", "type 2 5", "click day-minutes", "type 1 30", "type 2 0");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        Assert.Equal("Sunrise is on 07:30\nSunset is on 16:30", s.Text("sun"));
        // The 30 minutes of difference are spread over the 30 days of the month at one minute a
        // day. Day 2 therefore shows 07:29, day 30 shows 07:01, and the 1st of month 2 shows
        // 07:00.
        s.Press("Y");
        Assert.Equal("Sunrise is on 07:29\nSunset is on 16:31", s.Text("sun"));
        s.Press("Y", 28);
        Assert.Equal("Sunrise is on 07:01\nSunset is on 16:59", s.Text("sun"));
        s.Press("Y");
        Assert.Equal("Sunrise is on 07:00\nSunset is on 17:00", s.Text("sun"));
    }

    [Fact]
    public void WeatherFollowsTheMonthsClimateAndEvents()
    {
        using var s = new Session();
        // January is set to very cold and February to very hot. Event fields 1 and 10 are set to
        // 360, and the assertions expect an Aurora on every day checked.
        s.Configure("click min-temperature", "type 1 -60", "type 2 60", "click max-temperature", "type 1 -50", "type 2 70",
            "click random-events", "type 1 360", "type 10 360");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        for (int day = 0; day < 3; day++)
        {
            var m = Weather(s);
            Assert.Equal("c", m.Groups[2].Value);
            Assert.Equal("km/h", m.Groups[7].Value);
            Assert.True(Number(m.Groups[3].Value) < 0, s.Text("weather"));
            Assert.Equal("Aurora", m.Groups[10].Value);
            s.Press("Y");
        }
        // The date is now the 4th of month 2 at midnight. The temperatures stay January's until
        // the hour reaches 5:00.
        s.Press("U");
        s.Press("R", 4);
        Assert.True(Number(Weather(s).Groups[3].Value) < 0, "no new temperatures before 5:00");
        s.Press("R");
        Assert.True(Number(Weather(s).Groups[1].Value) > 25, "the new month's temperatures at 5:00: " + s.Text("weather"));
    }

    [Fact]
    public void FrontsMoveOnceAnHourAndMeetTheCentreAcrossNorth()
    {
        using var s = new Session();
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        var w = s.Script<WeatherMaker>();
        var c = s.Script<MainContainer>();
        // A diameter of 360/π gives a circumference of 360 km, so one km of front movement is one
        // degree.
        c.frontDiameter = 360 / Mathf.PI;
        (w.inProgress, w.coldFrontAngle, w.warmFrontAngle, w.coldSpeedKm, w.warmSpeedKm) = (true, 180, 0, 2, 1);
        // Twenty-four hourly steps subtract speed times hours from each angle. The cold front goes
        // 180 − 48 = 132, and the warm front goes 0 − 24, which wraps to 336.
        s.Press("Y");
        Assert.InRange(w.coldFrontAngle, 131.9f, 132.1f);
        Assert.InRange(w.warmFrontAngle, 335.9f, 336.1f);
        (w.coldSpeedKm, w.warmSpeedKm) = (0, 0);
        // Each case places the fronts or the centre on opposite sides of 0/360. It then checks the
        // temperature and wind factors after one hour, starting from 1, with the speeds set to 0
        // so nothing moves.
        var borders = new[] { (2f, 200f, 355, 0.7f, 1.2f), (352f, 200f, 5, 1f, 1.1f), (180f, 2f, 355, 1.2f, 1f), (180f, 8f, 355, 1.1f, 0.85f) };
        foreach (var (cold, warm, centre, temperature, wind) in borders)
        {
            (w.coldFrontAngle, w.warmFrontAngle, c.centerAngle, w.temperatureChange, w.windChange) = (cold, warm, centre, 1, 1);
            s.Press("R");
            Assert.InRange(w.temperatureChange, temperature - 0.01f, temperature + 0.01f);
            Assert.InRange(w.windChange, wind - 0.01f, wind + 0.01f);
        }
    }

    [Fact]
    public void PrecipitationKindFollowsTemperature()
    {
        using var s = new Session();
        // Precipitation days are set to 30 in both months, and the climate is made very cold in
        // January and very hot in February.
        s.Configure("click precipitation", "type 1 30", "type 2 30", "click min-temperature", "type 1 -60", "type 2 60",
            "click max-temperature", "type 1 -50", "type 2 70");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        var cold = new HashSet<string>();
        for (int day = 0; day < 29; day++)
        {
            s.Press("Y");
            cold.Add(Weather(s).Groups[8].Value);
        }
        Assert.Subset(new HashSet<string> { "fine", "snowing", "a blizzard", "a hail", "a sleet" }, cold);
        // Two more days move past the end of January into February before the hot sample is taken.
        s.Press("Y", 2);
        var hot = new HashSet<string>();
        for (int day = 0; day < 28; day++)
        {
            s.Press("Y");
            hot.Add(Weather(s).Groups[8].Value);
        }
        Assert.Subset(new HashSet<string> { "fine", "raining", "raining heavily", "a thunderstorm", "a heavy thunderstorm" }, hot);
    }

    [Fact]
    public void ImperialShowsFahrenheitAndMph()
    {
        using var s = new Session();
        s.Configure("click start", "toggle imperial");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        for (int day = 0; day < 3; day++)
        {
            var m = Weather(s);
            var c = s.Script<MainContainer>();
            Assert.Equal("f", m.Groups[2].Value);
            Assert.Equal("mph", m.Groups[7].Value);
            // The screen's Fahrenheit value is the stored Celsius times 1.8 plus 32, and mph is
            // km/h divided by 1.609. The tolerance of 0.06 allows for rounding on screen.
            Assert.InRange(Number(m.Groups[1].Value), c.temperatureMin * 1.8f + 31.94f, c.temperatureMin * 1.8f + 32.06f);
            Assert.InRange(Number(m.Groups[3].Value), c.temperatureMax * 1.8f + 31.94f, c.temperatureMax * 1.8f + 32.06f);
            Assert.InRange(Number(m.Groups[6].Value), c.windSpeed / 1.609f - 0.06f, c.windSpeed / 1.609f + 0.06f);
            s.Press("Y");
        }
    }

    [Fact]
    public void TooltipsGiveTheRulesOfTheCurrentWeather()
    {
        using var s = new Session();
        // The cold January climate fixes the temperature tooltip to Cold and limits precipitation
        // to the kinds in the fall table below. Event field 10 is set so the event tooltip can be
        // checked for Aurora.
        s.Configure("click min-temperature", "type 1 -60", "click max-temperature", "type 1 -50",
            "click random-events", "type 10 360");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        var m = Weather(s);
        s.Do("click temperature");
        Assert.StartsWith("<b><color=#6ededcff>Cold</color></b>", s.Text("tooltip"));
        string visibility = m.Groups[5].Value;
        s.Do("click visibility");
        Assert.StartsWith("<b>" + char.ToUpper(visibility[0]) + visibility.Substring(1) + "</b>", s.Text("tooltip"));
        float wind = Number(m.Groups[6].Value);
        s.Do("click wind");
        // The wind name is chosen from the km/h shown, with bands starting at 16, 32, 48 and 80.
        string windName = wind < 16 ? "Light Wind" : wind < 32 ? "Moderate Wind" : wind < 48 ? "Strong Wind" : wind < 80 ? "Severe Wind" : "Windstorm";
        Assert.StartsWith("<b>" + windName + "</b>", s.Text("tooltip"));
        var fall = new Dictionary<string, string> { ["fine"] = "Clear", ["snowing"] = "Snow", ["a blizzard"] = "Blizzard", ["a hail"] = "Hail", ["a sleet"] = "Sleet" };
        s.Do("click precipitation");
        Assert.StartsWith("<b>" + fall[m.Groups[8].Value] + "</b>", s.Text("tooltip"));
        s.Do("click event");
        Assert.Contains("Aurora</color></b>: Beautiful lights", s.Text("tooltip"));
        s.Do("click close");
        Assert.False(s.IsShown("tooltip"));
    }

    static readonly Regex EncounterLine = new Regex(@"^Party (encountered|is) (.+)\.$");

    /// <summary>Asserts the encounter is made of names from the tables (or "near something weird"); tells whether it has one of these.</summary>
    static bool Names(string encounter, string[] names, params string[] among)
    {
        var m = EncounterLine.Match(encounter);
        Assert.True(m.Success, encounter);
        string rest = m.Groups[2].Value;
        foreach (string name in names.Concat(new[] { "near something weird" }).OrderByDescending(n => n.Length))
            rest = rest.Replace(name, "|");
        Assert.Matches(@"^(\||\s|and)*\|(\||\s|and)*$", rest);
        return among.Any(encounter.Contains);
    }

    /// <summary>
    /// Reads the PlayerPrefs keys key1 to keyN. For example, ("encounter_", 10) gives the ten
    /// default encounter names.
    /// </summary>
    static string[] Table(string key, int count) => Enumerable.Range(1, count).Select(i => PlayerPrefs.GetString(key + i)).ToArray();

    [Fact]
    public void EncountersEachHourWhileOutsideFromTheTables()
    {
        using var s = new Session();
        s.Configure("click encounters");
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"));
        s.Do("toggle outside", "toggle travelling");
        // The structural names come from three tables of 4, 16 and 15 entries. "near something
        // weird" is counted as structural as well.
        string[] structures = Table("struct_encounter_", 4).Concat(Table("struct_encounter_w_", 16)).Concat(Table("struct_encounter_m_", 15)).ToArray();
        string[] names = Table("encounter_", 10).Concat(Table("encounter_w_", 6)).Concat(Table("encounter_b_", 5)).Concat(structures).ToArray();
        structures = structures.Append("near something weird").ToArray();
        bool normal = false, structural = false;
        for (int hour = 1; hour <= 48; hour++)
        {
            // From hour 25 on the party is no longer travelling, so structural encounters must
            // stop. They are allowed only at even hours up to 24.
            if (hour == 25)
                s.Do("toggle travelling");
            s.Press("R");
            string encounter = s.Text("encounter");
            if (encounter == "")
                continue;
            normal |= encounter.StartsWith("Party encountered ");
            bool structure = Names(encounter, names, structures);
            structural |= structure;
            Assert.True(!structure || hour % 2 == 0 && hour <= 24, $"structural every 2 hours while travelling, not at hour {hour}: {encounter}");
        }
        Assert.True(normal && structural);
        // Once both toggles are off, a full day passes with no encounter.
        s.Do("toggle travelling", "toggle outside");
        for (int hour = 0; hour < 24; hour++)
        {
            s.Press("R");
            Assert.Equal("", s.Text("encounter"));
        }
    }

    [Fact]
    public void FoodAndWaterPerDayWithHungerAndThirst()
    {
        using var s = new Session();
        // Pair 12 is the party size. With 4 members the party needs 4 rations and 4 gallons a day.
        s.Begin(0, (4, "1"), (5, "1"), (6, "1493"), (12, "4"));
        Assert.Equal("Party needs to use 4 rations of food and 4 gallons of water.", s.Text("food"));
        // Z takes one ration off today's need and each C takes one gallon off.
        s.Do("press Z", "press C", "press C");
        Assert.Equal("Party needs to use 3 rations of food and 2 gallons of water.", s.Text("food"));
        s.Press("Y");
        Assert.Equal("Party needs to use 4 rations of food and 4 gallons of water.\n3 party member(s) suffer from hunger\n2 party member(s) suffer from thirst", s.Text("food"));
        // X and V clear the food text for the day. The next day shows the plain need again,
        // without hunger or thirst.
        s.Do("press X", "press V");
        Assert.Equal("", s.Text("food"));
        s.Press("Y");
        Assert.Equal("Party needs to use 4 rations of food and 4 gallons of water.", s.Text("food"));
    }

    [Fact]
    public void WaterDoubledWhenTheLowIsHot()
    {
        using var s = new Session();
        // In month 1 the low is 60, so water doubles to 8 gallons. In month 2 the climate is cold,
        // and the next day is checked after a save and reload.
        s.Configure("click min-temperature", "type 1 60", "type 2 -10", "click max-temperature", "type 1 70", "type 2 -5");
        s.Begin(0, (4, "30"), (5, "1"), (6, "1493"), (12, "4"));
        Assert.Equal("Party needs to use 4 rations of food and 8 gallons of water.", s.Text("food"));
        s.Do("press C", "press C", "press S");
        s.Restart();
        // Loading the saved session keeps the reduced amounts. The day after shows 4 members
        // hungry and 3 thirsty.
        s.Do("click adventure", "click yes", "press Y");
        Assert.Equal("Party needs to use 4 rations of food and 4 gallons of water.\n4 party member(s) suffer from hunger\n3 party member(s) suffer from thirst", s.Text("food"));
    }

    [Fact]
    public void DiceRollerSumsAndSurvivesABadField()
    {
        using var s = new Session();
        s.Do("click adventure", "type amount 3", "type sides 6");
        for (int i = 0; i < 20; i++)
        {
            s.Do("click roll");
            // Three six-sided dice sum to between 3 and 18.
            Assert.InRange(int.Parse(s.Text("dice")), 3, 18);
        }
        var error = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(error);
        // Standard error is captured during the bad roll and restored afterwards. The roll must
        // neither log a FormatException nor leave the field at "x"; the last good amount, "3",
        // comes back.
        try { s.Do("type amount x", "click roll"); }
        finally { Console.SetError(stderr); }
        Assert.DoesNotContain("FormatException", error.ToString());
        Assert.Equal("3", s.Field("amount").text);
        Assert.InRange(int.Parse(s.Text("dice")), 3, 18);
        Assert.StartsWith("== Adventure ==", s.Do("type amount 1", "click roll"));
        Assert.InRange(int.Parse(s.Text("dice")), 1, 6);
    }

    [Fact]
    public void SaveAndLoadBringBackTheSameState()
    {
        using var s = new Session();
        s.Begin(0, (4, "5"), (5, "1"), (6, "1493"), (12, "4"));
        s.Do("toggle outside", "press Y", "press R", "press Z");
        // Setting windChange to a value a fresh session would not choose shows that save and load
        // restore it.
        s.Script<WeatherMaker>().windChange = 1.3f;
        string saved = s.Press("S");
        s.Do("toggle outside", "press Y", "press T", "press C", "press W");
        Assert.NotEqual(saved, s.Screen);
        // L brings back the exact screen printed right after S.
        Assert.Equal(saved, s.Press("L"));
        s.Restart();
        s.Do("click adventure");
        Assert.Equal("Do you want to load previous session?", s.Text("popup"));
        Assert.Equal(saved, s.Do("click yes"));
        Assert.InRange(s.Script<WeatherMaker>().windChange, 1.29f, 1.31f);
    }

    [Fact]
    public void MenuAndPopupsAskBeforeLeaving()
    {
        using var s = new Session();
        s.Begin(0, (4, "5"), (5, "1"), (6, "1493"));
        Assert.False(s.IsShown("menu"));
        s.Press("Esc");
        Assert.True(s.IsShown("menu"));
        s.Press("Esc");
        Assert.False(s.IsShown("menu"));

        s.Do("press Esc", "click quit");
        Assert.Equal("Are you sure you want to quit?", s.Text("popup"));
        s.Do("click no");
        Assert.False(s.IsShown("popup") || Engine.Quit);
        // Quitting after a change asks about saving. Answering yes stores the 6th, which the next
        // load shows.
        s.Do("press Y", "click quit", "click yes");
        Assert.Equal("Do you want to save before quitting?", s.Text("popup"));
        s.Do("click yes");
        Assert.True(Engine.Quit);

        s.Restart();
        s.Do("click adventure", "click yes");
        Assert.Equal("6th of Deepwinter, 1493", DateLine(s));
        // Here the 7th is not saved before quitting, so loading again gives the 6th.
        s.Do("press Y", "press Esc", "click quit", "click yes", "click no");
        Assert.True(Engine.Quit);
        s.Restart();
        s.Do("click adventure", "click yes", "press Y", "press Esc", "click configuration");
        Assert.Equal("Do you want to save?", s.Text("popup"));
        Assert.StartsWith("== Configuration ==", s.Do("click no"));
        s.Do("press Esc", "click main-menu", "click adventure", "click yes");
        Assert.Equal("6th of Deepwinter, 1493", DateLine(s));
        // Esc while the popup is open closes it without leaving the scene.
        s.Do("press Y", "press Esc", "click main-menu", "press Esc");
        Assert.False(s.IsShown("popup"));
        s.Do("click main-menu");
        // Saving on the way to the main menu keeps the 7th, which the next load shows.
        Assert.StartsWith("== Main menu ==", s.Do("click yes"));
        s.Do("click adventure", "click yes");
        Assert.Equal("7th of Deepwinter, 1493", DateLine(s));
        s.Do("press Esc", "click tutorial");
        Assert.Equal("Do you want to save?", s.Text("popup"));
        Assert.StartsWith("== Tutorial ==", s.Do("click yes"));
    }
}
