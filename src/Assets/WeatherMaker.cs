/*
 * Simulates day-by-day weather on a shared container. Each frame it compares the container's day
 * and hour with the values it last recorded. On a new day it may start a moving pair of fronts
 * (about a 31% roll) and works out sunrise and sunset once. On each hour change it advances the
 * fronts one step per elapsed hour. At 5 and 17, or when those hours were skipped, it rolls
 * temperature, wind, clouds, precipitation, visibility, humidity and random events, through
 * ChangeWeather while fronts are active or with fair-weather defaults otherwise. Climate tables
 * come from PlayerPrefs keys. Out then draws the result as text and sprites every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeatherMaker : MonoBehaviour
{
    /// <summary>
    /// Indexed by cloudArray, which returns 0..10, so 11 entries cover every cloud code it knows.
    /// </summary>
    public Sprite[] cloudSprites = new Sprite[11];
    /// <summary>
    /// Indexed by container.fall - 1, and only when fall is nonzero, so fall codes 1..8 use all 8
    /// slots.
    /// </summary>
    public Sprite[] weatherSprites = new Sprite[8];
    /// <summary>
    /// Indexed by container.randomEvents - 1 when an event (1..12) is active.
    /// </summary>
    public Sprite[] randomSprites = new Sprite[12];

    /// <summary>
    /// Degrees. The cold front starts opposite the warm front at 0, and EndWeather restores 180
    /// when the two angles come within 5 degrees.
    /// </summary>
    public float coldFrontAngle = 180;

    public MainContainer container;

    public DayMaker dayMaker;
    public EncounterMaker encounterMaker;
    public FoodWater foodWater;

    public Text text;
    public Image cloudImage;
    public Image weatherImage;
    public Image visImage;
    public Image randomImage;

    /// <summary>
    /// Set once the 5 or 17 o'clock roll has run for the current hour change, so it doesn't repeat
    /// while the hour stays the same. Cleared on every hour change.
    /// </summary>
    public bool hasRolled;
    /// <summary>
    /// True once sunrise and sunset are computed for the current day. changeDay clears it.
    /// </summary>
    public bool hasRolledDay;
    /// <summary>
    /// True between MakeWeather and EndWeather while a front system is moving.
    /// </summary>
    public bool inProgress;

    /// <summary>
    /// Last month, day and hour seen. Update compares the container against these to detect change
    /// and rewrites them after reacting.
    /// </summary>
    public int initialMonth;
    public int initialDay;
    public int initialHour;

    /// <summary>
    /// Hours since the last recorded hour, used as the loop count for catching up front steps and
    /// rerolls when time jumps forward.
    /// </summary>
    public int hourChange;
    /// <summary>
    /// Set when the hour jumps past 5 or 17 without landing on it, so the morning or evening roll
    /// still runs.
    /// </summary>
    public bool missedChangeEarly;
    public bool missedChangeLate;

    /// <summary>
    /// Multipliers that scale ChangeWeather's modifiers. They drift while fronts pass, are pulled
    /// back toward 1 between them, and EndWeather resets them to 1.
    /// </summary>
    public float temperatureChange = 1;
    public float humidityChange = 1;
    public float visibilityChange = 1;
    public float windChange = 1;

    /// <summary>
    /// Warm front angle in degrees. The two speeds are km per hour converted from the container's
    /// knot values in MakeWeather.
    /// </summary>
    public float warmFrontAngle;
    public float coldSpeedKm;
    public float warmSpeedKm;


    //Changing variables
    private bool changeDay(int day)
    {
        // Stays true for as long as the day differs from initialDay, so the caller must call
        // WriteInitialDay to stop it firing every frame.
        if (day != initialDay)
        {
            // The call also sets hourChange and the missed flags as a side effect. If the hour is
            // the same, exactly a day has passed (10:00 to 10:00 the next day), so the catch-up
            // count becomes 24 and the morning roll is marked as missed.
            if (!changeHour(container.hour))
            {
                hourChange = 24;
                missedChangeEarly = true;
            }
            hasRolledDay = false;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Also records how far the clock moved and whether 5 or 17 was skipped. It returns true until
    /// WriteInitialHour catches up.
    /// </summary>
    private bool changeHour(int hour)
    {
        if (hour != initialHour)
        {
            // The clock wrapped past midnight. For example, 22 to 3 gives 3 - 22 = -19, and 24 -
            // 19 = 5 hours.
            if (hour - initialHour < 0)
                hourChange = 24 + (hour - initialHour);
            else
            {
                hourChange = hour - initialHour;
                // Only a forward, non-wrapping jump is checked. Because of the else, a single jump
                // from 4 to 20 flags only the early roll.
                if (initialHour < 5 && hour > 5)
                    missedChangeEarly = true;
                else if (initialHour < 17 && hour > 17)
                    missedChangeLate = true;
            }
            return true;
        }
        else
            return false;
    }

    //Generate weather

    float generatedTemperatureMax()
    {
        // Monthly climate table read from PlayerPrefs by month number. An unset key reads as 0.
        return PlayerPrefs.GetInt("max_temperature_" + container.month);
    }

    float generatedTemperatureMin()
    {
        return PlayerPrefs.GetInt("min_temperature_" + container.month);
    }

    /// <summary>
    /// Picks one code uniformly. The int overload of Random.Range excludes its maximum, so every
    /// index is reachable. The array must not be empty.
    /// </summary>
    private string generatedClouds(string[] cloudNames)
    {
        int i = Random.Range(0, cloudNames.Length);

        return cloudNames[i];
    }

    /// <summary>
    /// Turns a cloud code into a sprite index. Any unknown code, including the "0" placeholder from
    /// ChangeWeather, maps to the same slot as "Cl".
    /// </summary>
    private int cloudArray(string cl)
    {
        switch (cl)
        {
            case "Cl":
                return 0;
            case "Ci":
                return 1;
            case "Cc":
                return 2;
            case "Cs":
                return 3;
            case "Ac":
                return 4;
            case "As":
                return 5;
            case "Ns":
                return 6;
            case "Sc":
                return 7;
            case "St":
                return 8;
            case "Cu":
                return 9;
            case "Cb":
                return 10;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Maps the 0..5 visibility scale to wording. SetWeatherValues clamps visibility to 0.75..5, so
    /// readings below 1 show as "very bad".
    /// </summary>
    private string visibility(float num)
    {
        if (num < 1)
            return ("very bad");
        else if (num >= 1 && num < 2)
            return ("bad");
        else if (num >= 2 && num < 3)
            return ("normal");
        else if (num >= 3 && num < 4)
            return ("good");
        else if (num >= 4 && num <= 5)
            return ("very good");
        else
            return ("");
    }

    /// <summary>
    /// Wording for container.fall codes 0..8 as assigned in SetWeatherValues. The result is
    /// appended after "It is ".
    /// </summary>
    private string weather(int num)
    {
        switch (num)
        {
            case 0:
                return ("fine");
            case 1:
                return ("raining");
            case 2:
                return ("raining heavily");
            case 3:
                return ("snowing");
            case 4:
                return ("a blizzard");
            case 5:
                return ("a hail");
            case 6:
                return ("a sleet");
            case 7:
                return ("a thunderstorm");
            case 8:
                return ("a heavy thunderstorm");
            default:
                return ("0");
        }
    }

    /// <summary>
    /// Names for container.randomEvents. Index i matches the "random_chance_" + i key, and 0 gives
    /// an empty string, so Out adds no event line.
    /// </summary>
    private string randomEvents(int num)
    {
        switch (num)
        {
            case 0:
                return ("");
            case 1:
                return ("Moon eclipse");
            case 2:
                return ("Partial sun eclipse");
            case 3:
                return ("Full sun eclipse");
            case 4:
                return ("Meteor shower");
            case 5:
                return ("Frog rain");
            case 6:
                return ("Flood");
            case 7:
                return ("Tornado");
            case 8:
                return ("Earthquake");
            case 9:
                return ("Tsunami");
            case 10:
                return ("Aurora");
            case 11:
                return ("Crimson fog");
            case 12:
                return ("Ethereal wind");
            default:
                return ("0");
        }
    }

    /// <summary>
    /// Converts stored metric values for display, rounded to one decimal. For example, 30 km/h /
    /// 1.609 gives 18.6 mph, and 20 °C * 9 / 5 + 32 gives 68 °F. The min flag picks the low or high
    /// temperature.
    /// </summary>
    private string imperial(bool wind, bool min)
    {
        if (wind == true)
            return (Mathf.Round((container.windSpeed / 1.609f) * 10) / 10).ToString() + " mph";
        else if (wind == false && min == true)
            return (Mathf.Round((container.temperatureMin * 9 / 5 + 32) * 10) / 10).ToString() + "°f ";
        else if (wind == false && min == false)
            return (Mathf.Round((container.temperatureMax * 9 / 5 + 32) * 10) / 10).ToString() + "°f ";
        else
            return ("");
    }

    //Date
    private int monthLength()
    {
        // Calendar 0 has 30-day months. Calendar 1 alternates 30 for odd and 29 for even months.
        // Calendar 2 uses the familiar twelve-month lengths, with a 29-day month 2 when isYearFour
        // is set. Anything else gets 30.
        if (container.calendar == 0)
            return (30);
        else if (container.calendar == 1)
        {
            if (container.month % 2 == 0)
                return (29);
            else
                return (30);
        }
        else if (container.calendar == 2)
        {
            switch (container.month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return (31);
                case 4:
                case 6:
                case 9:
                case 11:
                    return (30);
                case 2:
                    if (container.isYearFour)
                        return (29);
                    else
                        return (28);
                default:
                    return (30);
            }
        }
        else
            return (30);
    }

    /// <summary>
    /// Minutes by which the day-length value shrinks from this month to the next, combining
    /// dayMaker's hour part (times 60) and minute part. Month 12 compares against month 1, and
    /// months outside 1..12 give 0. For example, hours 5, minutes 40 against hours 6, minutes 10
    /// gives -60 + 30 = -30.
    /// </summary>
    private float mod()
    {
        if (container.month < 12)
            return ((dayMaker.dayLength(true, container.month) - dayMaker.dayLength(true, container.month + 1)) * 60 + dayMaker.dayLength(false, container.month) - dayMaker.dayLength(false, container.month + 1));
        else if (container.month == 12)
            return ((dayMaker.dayLength(true, 12) - dayMaker.dayLength(true, 1)) * 60 + dayMaker.dayLength(false, 12) - dayMaker.dayLength(false, 1));
        else
            return (0);
    }

    //Monobehaviour
    public void Start()
    {
        // Record the starting date so Update reacts only to later changes.
        WriteInitialMonth(container.month);
        WriteInitialDay(container.day);
        WriteInitialHour(container.hour);
        // Baseline fair weather: new temperatures with both spreads at 1, a wind target of 0 plus
        // noise, one of the fair-weather clouds, humidity 30 and visibility 5.
        SetWeatherValues(true, 1, 1, 0, 0, generatedClouds(new string[4] { "Cl", "Cc", "Ac", "Sc" }), 30, 5);
    }

    void Update()
    {
        // Tells foodWater each frame whether the day has changed since it was last recorded.
        // changeDay also updates hourChange and the missed flags here.
        foodWater.changeDay = changeDay(container.day);
        // These limits differ from the ones ChangeWeather applies after each step. For example,
        // windChange can leave ChangeWeather at 1.8 and is cut to 1.5 here.
        temperatureChange = Mathf.Clamp(temperatureChange, 0.1f, 2f);
        visibilityChange = Mathf.Clamp(visibilityChange, 0.1f, 2f);
        humidityChange = Mathf.Clamp(humidityChange, 1f, 2f);
        windChange = Mathf.Clamp(windChange, 0f, 1.5f);

        // Runs once per new day, because WriteInitialDay below makes the next check return false.
        if (changeDay(container.day))
        {
            WriteInitialDay(container.day);
            // Random.Range(0, 100) yields 0..99, so <= 30 is 31 chances in 100. A new system only
            // starts when none is active.
            if (Random.Range(0, 100) <= 30 && !inProgress)
                MakeWeather();
            if (!hasRolledDay)
            {
                float mins, hours;

                // Months 1..12 interpolate from this month's day length toward next month's across
                // the days. Month 13 uses month 8's values, and any other month uses month 3's.
                if (container.month <= 12)
                {
                    // With the mod() example of -30 minutes, a 30-day month and day 11, mins = 40
                    // - (-30 / 30) * 10 = 50.
                    mins = dayMaker.dayLength(false, container.month) - mod() / monthLength() * (container.day - 1);
                    hours = dayMaker.dayLength(true, container.month);
                }
                else if (container.month == 13)
                {
                    mins = dayMaker.dayLength(false, 8);
                    hours = dayMaker.dayLength(true, 8);
                }
                else
                {
                    mins = dayMaker.dayLength(false, 3);
                    hours = dayMaker.dayLength(true, 3);
                }

                // Carry minutes outside 0..59 into the hour so the offset from noon stays well
                // formed.
                if (mins < 0)
                {
                    mins += 60;
                    hours--;
                }
                else if (mins >= 60)
                {
                    mins -= 60;
                    hours++;
                }

                // Sunrise is noon minus the offset and sunset is noon plus it. For hours 6 and
                // mins 50, sunrise is 6:-50, normalised below to 5:10, and sunset is 18:50.
                container.sunriseMinutes = -mins;
                container.sunriseHours = 12 - hours;

                container.sunsetMinutes = mins;
                container.sunsetHours = 12 + hours;

                // Borrow or carry so the minute fields end in 0..59.
                if (container.sunriseMinutes < 0)
                {
                    container.sunriseMinutes += 60;
                    container.sunriseHours--;
                }
                else if (container.sunriseMinutes >= 60)
                {
                    container.sunriseMinutes -= 60;
                    container.sunriseHours++;
                }
                if (container.sunsetMinutes < 0)
                {
                    container.sunsetMinutes += 60;
                    container.sunsetHours--;
                }
                else if (container.sunsetMinutes >= 60)
                {
                    container.sunsetMinutes -= 60;
                    container.sunsetHours++;
                }

                hasRolledDay = true;
            }
        }

        // Runs on any hour change, and also while a skipped 5 or 17 roll is still pending.
        if (changeHour(container.hour) || missedChangeEarly || missedChangeLate)
        {
            WriteInitialHour(container.hour);
            // Cleared so the 5 and 17 blocks below can roll once for this change.
            hasRolled = false;
            if (!hasRolled)
            {
                encounterMaker.MakeEncounter();
                // Advances the fronts once per elapsed hour. Every iteration tests the current
                // hour, so at 5 and 17 the multiplier-only ChangeWeather is skipped and left to
                // the setting call below. EndWeather runs after each step, so a system can end
                // partway through a catch-up.
                if (inProgress)
                {
                    Debug.Log("In progress");
                    for (int i = 0; i < hourChange; i++)
                    {
                        Debug.Log("Counting from angle");
                        CountFrontAngle();
                        if (container.hour != 17 && container.hour != 5)
                            ChangeWeather(false, false);
                        EndWeather();
                    }
                }
            }
        }

        // Morning roll, which picks new temperatures and humidity because beginning is true.
        if (container.hour == 5 || missedChangeEarly)
        {
            if (!hasRolled)
            {
                // Cleared first so a pending miss is handled once.
                missedChangeEarly = false;
                if (inProgress)
                {
                    // Each repetition re-runs the front classification and SetWeatherValues, so
                    // wind keeps easing toward new targets over the skipped hours.
                    for (int i = 0; i < hourChange; i++)                    
                        ChangeWeather(true, true);                    
                    hasRolled = true;
                }
                else
                {
                    // Without fronts, fair-weather defaults are rolled hourChange times. Only the
                    // last roll's cloud, fall and event remain, while wind carries the blend of
                    // all of them.
                    for (int i = 0; i < hourChange; i++)
                        SetWeatherValues(true, 1, 1, 0, 5, generatedClouds(new string[4] { "Cl", "Cc", "Ac", "Sc" }), 30, 5);
                    hasRolled = true;
                }
            }
        }
        // Evening roll. beginning is false, so temperatures and base humidity stay, and wind,
        // clouds, precipitation, visibility and events are rolled again.
        if (container.hour == 17 || missedChangeLate)
        {
            if (!hasRolled)
            {
                missedChangeLate = false;
                if (inProgress)
                {
                    for (int i = 0; i < hourChange; i++)                    
                        ChangeWeather(true, false);                    
                   hasRolled = true;
                }
                else
                {
                    for (int i = 0; i < hourChange; i++)
                        SetWeatherValues(false, 1, 1, 0, 5, generatedClouds(new string[4] { "Cl", "Cc", "Ac", "Sc" }), 30, 5);
                    hasRolled = true;
                }
            }
        }

        // Checked every frame so a system ends as soon as the fronts meet, and the display is
        // redrawn every frame.
        EndWeather();
        Out();
    }

    //Write initial day/hour

    private void WriteInitialMonth(int month)
    {
        initialMonth = month;
    }

    private void WriteInitialDay(int day)
    {
        initialDay = day;
    }

    private void WriteInitialHour(int hour)
    {
        initialHour = hour;
    }

    //Changing the Weather

    void MakeWeather()
    {
        // Starts a front system. Int ranges exclude the maximum, giving 20..30 knots for the cold
        // front, 10..20 for the warm front and a centerAngle of 0..359.
        inProgress = true;
        container.coldSpeedKnots = Random.Range(20, 31);
        container.warmSpeedKnots = Random.Range(10, 21);
        container.centerAngle = Random.Range(0, 360);

        // Knots times 1.852 gives km per hour. For example, 25 knots gives 46.3 km per hour.
        coldSpeedKm = container.coldSpeedKnots * 1.852f;
        warmSpeedKm = container.warmSpeedKnots * 1.852f;

        // The float overload of Random.Range includes both ends.
        container.frontDiameter = Random.Range(1200f, 1700f);        
    }

    void EndWeather()
    {
        // The fronts count as met when their angles are less than 5 degrees apart. The system then
        // stops and every front value and multiplier returns to its start.
        if ((coldFrontAngle - warmFrontAngle) < 5 && (coldFrontAngle - warmFrontAngle) > -5)
        {
            inProgress = false;
            coldFrontAngle = 180;
            warmFrontAngle = 0;
            temperatureChange = 1;
            humidityChange = 1;
            visibilityChange = 1;
            windChange = 1;
        }
    }

    private void CountFrontAngle()
    {
        // Each call is one hour. A front moves to lower angles by its hourly distance as a share
        // of the circle's circumference times 360. For example, 46.3 km on a 1500 km diameter
        // (about 4712 km round) is about 3.54 degrees. At or below 0, 360 is added as well, so -2
        // becomes -2 - (3.54 - 360) = 354.46.
        if (coldFrontAngle <= 0)
            coldFrontAngle -= ((coldSpeedKm / (container.frontDiameter * Mathf.PI)) * 360) - 360;
        else
            coldFrontAngle -= (coldSpeedKm / (container.frontDiameter * Mathf.PI)) * 360;

        // The same step for the warm front with its slower speed.
        if (warmFrontAngle <= 0)
            warmFrontAngle -= ((warmSpeedKm / (container.frontDiameter * Mathf.PI)) * 360) - 360;
        else
            warmFrontAngle -= (warmSpeedKm / (container.frontDiameter * Mathf.PI)) * 360;
    }

    /// <summary>
    /// Classifies centerAngle against both fronts, picks temperature spreads, wind bounds, humidity
    /// and cloud choices for that zone, and nudges the multipliers. With toSet it passes them to
    /// SetWeatherValues, where tempMod and humidityMod become the upper and lower temperature
    /// spreads and begin becomes beginning.
    /// </summary>
    void ChangeWeather(bool toSet, bool begin)    
    {
        // Returns 1 within 10 degrees of the cold front, 2 in the sector from 10 to 90 degrees
        // above its angle, and 0 otherwise. Separate branches handle wrapping past 360 or below 0.
        int bordersCold()
        {
            //on a border
            if ((coldFrontAngle + 10) < 360 && (coldFrontAngle - 10) < 360 && (coldFrontAngle - 10) > 0 && container.centerAngle <= (coldFrontAngle + 10) && container.centerAngle >= (coldFrontAngle - 10))
                return (1);
            else if ((coldFrontAngle + 10) >= 360)
            {
                // Near the top of the circle the border wraps. For example, at 355 it covers
                // centerAngle >= 345 or <= 5.
                if (container.centerAngle >= (coldFrontAngle - 10) || container.centerAngle <= (coldFrontAngle - 350))
                    return (1);
            }
            else if ((coldFrontAngle - 10) < 0)
            {
                // Near 0 the border wraps the other way. For example, at 4 it covers <= 14 or >=
                // 354.
                if (container.centerAngle <= (coldFrontAngle + 10) || container.centerAngle >= (350 + coldFrontAngle))
                    return (1);
            }

            //on a section
            if ((coldFrontAngle + 90) > 360 && container.centerAngle <= (coldFrontAngle - 270) && container.centerAngle >= (coldFrontAngle - 350))
                return (2);
            else if ((coldFrontAngle + 90) > 360 && (coldFrontAngle + 10) < 360)
            {
                // The sector wraps past 360. For example, at 300 it covers 310 and above or 30 and
                // below.
                if (container.centerAngle >= (coldFrontAngle + 10) || container.centerAngle <= (coldFrontAngle - 270))
                    return (2);
            }
            else if ((coldFrontAngle + 90) < 360 && container.centerAngle >= (coldFrontAngle + 10) && container.centerAngle <= (coldFrontAngle + 90))
                return (2);

            // Neither on the border nor in the sector.
            return (0);
        }

        // The same border test for the warm front, but its sector lies 10 to 90 degrees below its
        // angle. It returns 3 for the arc between the two fronts when that arc is clear of the
        // cold front's border and sector.
        int bordersWarm()
        {
            if ((warmFrontAngle + 10) < 360 && (warmFrontAngle - 10) < 360 && (warmFrontAngle - 10) > 0 && container.centerAngle <= (warmFrontAngle + 10) && container.centerAngle >= (warmFrontAngle - 10))
                return (1);
            else if ((warmFrontAngle + 10) >= 360)
            {
                if (container.centerAngle >= (warmFrontAngle - 10) || container.centerAngle <= (warmFrontAngle - 350))
                    return (1);
            }
            else if ((warmFrontAngle - 10) < 0)
            {
                if (container.centerAngle <= (warmFrontAngle + 10) || container.centerAngle >= (350 + warmFrontAngle))
                    return (1);
            }

            // Wrapped sector. For example, a warm angle of 5 covers 275..355.
            if ((warmFrontAngle - 90) < 0 && (warmFrontAngle - 10) < 0 && container.centerAngle <= (350 + warmFrontAngle) && container.centerAngle >= (270 + warmFrontAngle))
                return (2);
            else if ((warmFrontAngle - 90) < 0 && (warmFrontAngle - 10) > 0)
            {
                // Partly wrapped sector. For example, a warm angle of 40 covers <= 30 or >= 310.
                if (container.centerAngle <= (warmFrontAngle - 10) || container.centerAngle >= (270 + warmFrontAngle))
                    return (2);
            }
            else if ((warmFrontAngle - 90) > 0 && container.centerAngle <= (warmFrontAngle - 10) && container.centerAngle >= (warmFrontAngle - 90))
                return (2);

            // When warm is above cold, the arc between them runs through 0, so it covers angles >=
            // warm or <= cold.
            if ((warmFrontAngle - coldFrontAngle) > 0)
            {
                if (container.centerAngle >= warmFrontAngle || container.centerAngle <= coldFrontAngle)
                {
                    if (bordersCold() == 0)
                        return (3);
                }           
            }
            // When warm is below cold, the arc between them is a plain range. For example, warm
            // 100 and cold 150 cover 100..150.
            if ((warmFrontAngle - coldFrontAngle) < 0)
            {
                if (container.centerAngle >= warmFrontAngle && container.centerAngle <= coldFrontAngle)
                {
                    if (bordersCold() == 0)
                        return (3);
                }
            }

            return (0);
        }

        // If no branch below matches, these zeros and the "0" cloud reach SetWeatherValues.
        // cloudArray and cloudMod fall back to their defaults for "0".
        float tempMod = 0;
        float humidityMod = 0;
        int windMin = 0;
        int windMax = 0;
        int humidity = 0;
        int visibility = 0;
        string cloud = "0";

        // Each call recomputes from the current angles, so the repeated calls in the conditions
        // below agree with each other.
        Debug.Log("Borders warm is" + bordersWarm() + ", borders cold is" + bordersCold());

        // Branch order decides overlaps. Warm front border: warmer upper spread, humidity 30..49
        // before scaling, and warming builds by 0.2 per call.
        if (bordersWarm() == 1 && bordersCold() != 1)
        {
            tempMod = 3 * temperatureChange;
            humidityMod = 1 / temperatureChange;
            // 0 times anything is 0, so the wind floor stays at 0 here.
            windMin = Mathf.RoundToInt(0 * windChange);
            windMax = Mathf.RoundToInt(25 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(30, 50) * humidityChange);
            cloud = generatedClouds(new string[2] { "St", "Ns" });

            temperatureChange += 0.2f;
        }
        else if (bordersWarm() == 2)
        {
            tempMod = 3 * temperatureChange;
            humidityMod = 1 / temperatureChange;
            windMin = Mathf.RoundToInt(0 * windChange);
            windMax = Mathf.RoundToInt(25 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(0, 30) * humidityChange);
            cloud = generatedClouds(new string[5] { "Ci", "Cs", "As", "St", "Ns" });

            windChange -= 0.15f;
            temperatureChange += 0.1f;
            humidityChange += 0.2f;
            visibilityChange -= 0.1f;
        }
        else if (bordersWarm() != 1 && bordersCold() == 1)
        {
            // 0 or 1, picking the visibility change below.
            int b = Random.Range(0, 2);

            // Cold front border. With temperatureChange 1 the spread is -8..+2, so the temperature
            // skews colder, and cooling builds by 0.3.
            tempMod = 1 * temperatureChange;
            humidityMod = 4 / temperatureChange;
            windMin = Mathf.RoundToInt(0 * windChange);
            windMax = Mathf.RoundToInt(30 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(0, 30) * humidityChange);            
            cloud = generatedClouds(new string[1] { "Cb" });

            windChange += 0.2f;
            temperatureChange -= 0.3f;
            if (b == 0)
                visibilityChange -= 0.1f;
            else if (b == 1)
                visibilityChange += 0.2f;
        }
        else if (bordersWarm() != 2 && bordersCold() == 2)
        {
            // Cold sector: humidity 0..14 before scaling, cumulus only, and wind builds by 0.1.
            tempMod = 1 * temperatureChange;
            humidityMod = 2 / temperatureChange;
            windMin = Mathf.RoundToInt(1 * windChange);
            windMax = Mathf.RoundToInt(30 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(0, 15) * humidityChange);
            cloud = generatedClouds(new string[1] { "Cu" });            

            windChange += 0.1f;
        }
        else if (bordersWarm() == bordersCold())
        {            
            // Reached when both classifications are equal, 0 or 1. Spreads stay neutral, and each
            // multiplier steps 0.1 toward 1 after rounding to one decimal. For example, 1.34
            // rounds to 1.3, which is above 1, so it becomes 1.24.
            tempMod = 1;
            humidityMod = 1;
            windMin = Mathf.RoundToInt(1 * windChange);
            windMax = Mathf.RoundToInt(20 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(0, 30) * humidityChange);
            cloud = generatedClouds(new string[4] { "Cl", "Cc", "Ac", "Sc" });

            if (Mathf.RoundToInt(temperatureChange * 10) / 10f < 1)
                temperatureChange += 0.1f;
            else if (Mathf.RoundToInt(temperatureChange * 10) / 10f > 1)
                temperatureChange -= 0.1f;

            if (Mathf.RoundToInt(windChange * 10) / 10f < 1)
                windChange += 0.1f;
            else if (Mathf.RoundToInt(windChange * 10) / 10f > 1)
                windChange -= 0.1f;

            if (Mathf.RoundToInt(visibilityChange * 10) / 10f < 1)
                visibilityChange += 0.1f;
            else if (Mathf.RoundToInt(visibilityChange * 10) / 10f > 1)
                visibilityChange -= 0.1f;

            if (Mathf.RoundToInt(humidityChange * 10) / 10f < 1)
                humidityChange += 0.1f;
            else if (Mathf.RoundToInt(humidityChange * 10) / 10f > 1)
                humidityChange -= 0.1f;
        }
        else if (bordersWarm() == 3)
        {
            // Between the fronts with the cold front clear: the widest warm spread and humidity
            // 40..59 before scaling.
            tempMod = 4 * temperatureChange;
            humidityMod = 1 / temperatureChange;
            windMin = Mathf.RoundToInt(1 * windChange);
            windMax = Mathf.RoundToInt(25 * windChange);
            humidity = Mathf.RoundToInt(Random.Range(40, 60) * humidityChange);
            cloud = generatedClouds(new string[2] { "St", "Cu" });
        }

        // Base visibility of 3 scaled and rounded. For example, 0.7 gives 2.1, which rounds to 2.
        visibility = Mathf.RoundToInt(3 * visibilityChange);

        // Bounds applied after this step's nudges, before the values are used in SetWeatherValues.
        temperatureChange = Mathf.Clamp(temperatureChange, 0.5f, 2f);
        visibilityChange = Mathf.Clamp(visibilityChange, 0.1f, 2f);
        humidityChange = Mathf.Clamp(humidityChange, 1f, 2f);
        windChange = Mathf.Clamp(windChange, 0.1f, 1.8f);

        // With toSet false only the multipliers move, which is how hourly front steps accumulate
        // between the 5 and 17 rolls.
        if (toSet)
            SetWeatherValues(begin, tempMod, humidityMod, windMin, windMax, cloud, humidity, visibility);
    }

    /// <summary>
    /// Writes one weather roll into the container. beginning marks the morning roll, when
    /// temperatures and base humidity are drawn fresh. Otherwise those carry over and only wind,
    /// clouds, precipitation, visibility and events change.
    /// </summary>
    void SetWeatherValues(bool beginning, float temperatureMaxMod, float temperatureMinMod, float windMin, float windMax, string clouds, int humidity, int visibility)
    {
        //Cloud mods
        float cloudMod(string cloud)
        {
            // Added to dayMaker.fall() as the precipitation chance. -100 rules out precipitation
            // unless that chance exceeds 100 plus the roll.
            switch (cloud)
            {
                case "Cl":
                    return (-100);
                case "Ci":
                    return (-100);
                case "Cc":
                    return (-100);
                case "Cs":
                    return (-100);
                case "Ac":
                    return (-100);
                case "As":
                    return (40);
                case "Ns":
                    return (90);
                case "Sc":
                    return (0);
                case "St":
                    return (30);
                case "Cu":
                    return (0);
                case "Cb":
                    return (100);
                default:
                    return (0);
            }
        }

        // 20 in 100 chance that any precipitation is the stormy variant.
        bool stormy = Random.Range(0, 100) < 20;

        if (beginning)
        {
            // Monthly table value plus an offset in [-2 * lower spread, 2 * upper spread], rounded
            // to one decimal. With table 20 and both spreads 1 that gives 18..22.
            container.temperatureMax = Mathf.Round((generatedTemperatureMax() + Random.Range(-2f * temperatureMinMod, 2f * temperatureMaxMod)) * 10) / 10;
            container.temperatureMin = Mathf.Round((generatedTemperatureMin() + Random.Range(-2f * temperatureMinMod, 2f * temperatureMaxMod)) * 10) / 10;
        }

        // Target in [windMin, windMax] plus int noise of -5..4.
        float randomWind = Random.Range(windMin, windMax) + Random.Range(-5, 5);
        // Moves the wind halfway toward the target. For example, from 10 toward 30 it becomes 20.
        // It is then kept within 0..250.
        container.windSpeed = Mathf.Clamp(container.windSpeed + ((randomWind - container.windSpeed) * 5) / 10, 0, 250);
        container.windSpeed = Mathf.RoundToInt(container.windSpeed * 10) / 10f;

        // Only half the rolls adopt the new cloud, so cloud cover often carries over.
        int cloudRoll = Random.Range(0, 100);
        if (cloudRoll < 50)
            container.clouds = clouds;

        if (beginning)
        {
            // When the multiplier is off 1, wind adds warmth or chill of windSpeed / 12. For
            // example, 24 km/h shifts both temperatures by 2.
            if (temperatureChange > 1)
            {
                container.temperatureMin += container.windSpeed / 12;
                container.temperatureMax += container.windSpeed / 12;
            }
            else if (temperatureChange < 1)
            {
                container.temperatureMin -= container.windSpeed / 12;
                container.temperatureMax -= container.windSpeed / 12;
            }
        }

        // The two temperatures are drawn independently, so they are swapped if inverted.
        if (container.temperatureMax < container.temperatureMin)
        {
            float save = container.temperatureMax;
            container.temperatureMax = container.temperatureMin;
            container.temperatureMin = save;
        }

        Debug.Log(container.temperatureMax);

        // 0..99. Precipitation happens when the roll is below the day's chance plus the cloud
        // modifier.
        int fallRoll = Random.Range(0, 100);

        //Fall
        if (fallRoll < (dayMaker.fall() + cloudMod(container.clouds)))
        {

            // Both temperatures above 0 give rain codes 1, 2, 7 and 8. A freezing minimum with a
            // warm maximum gives 1, 2, 5 and 6. Both at or below 0 give 3..6. Wind of 25 or more
            // picks the heavier code, and stormy picks the storm variant.
            if (container.temperatureMin > 0 && container.temperatureMax > 0)
            {
                if (container.windSpeed >= 25 && !stormy)
                    container.fall = 2;
                else if (container.windSpeed >= 25 && stormy)
                    container.fall = 8;
                else if (container.windSpeed < 25 && !stormy)
                    container.fall = 1;
                else if (container.windSpeed < 25 && stormy)
                    container.fall = 7;
            }
            else if (container.temperatureMin <= 0 && container.temperatureMax > 0)
            {
                if (container.windSpeed >= 25 && !stormy)
                    container.fall = 2;
                else if (container.windSpeed >= 25 && stormy)
                    container.fall = 5;
                else if (container.windSpeed < 25 && !stormy)
                    container.fall = 1;
                else if (container.windSpeed < 25 && stormy)
                    container.fall = 6;
            }
            else if (container.temperatureMin <= 0 && container.temperatureMax <= 0)
            {
                if (container.windSpeed >= 25 && !stormy)
                    container.fall = 4;
                else if (container.windSpeed >= 25 && stormy)
                    container.fall = 5;
                else if (container.windSpeed < 25 && !stormy)
                    container.fall = 3;
                else if (container.windSpeed < 25 && stormy)
                    container.fall = 6;
            }
        }
        else
            container.fall = 0;

        // Rain-type codes cool the morning temperatures by 1.5.
        if ((container.fall == 1 || container.fall == 2 || container.fall == 7 || container.fall == 8) && beginning)
        {
            container.temperatureMax -= 1.5f;
            container.temperatureMin -= 1.5f;
        }

        // Round again after the wind and rain adjustments, then re-check the order.
        container.temperatureMax = Mathf.Round(container.temperatureMax * 10) / 10;
        container.temperatureMin = Mathf.Round(container.temperatureMin * 10) / 10;

        if (container.temperatureMax < container.temperatureMin)
        {
            float save = container.temperatureMax;
            container.temperatureMax = container.temperatureMin;
            container.temperatureMin = save;
        }

        //Visibility
        float fogginess = Mathf.Clamp(PlayerPrefs.GetInt("fogginess_" + container.month, 50) / 50f, 0.1f, 2);
        // Fogginess defaults to 50, which gives a divisor of 1, clamped to 0.1..2. For example,
        // base 3, multiplier 1, wind 20 and fogginess 50 give 3 + (-1..1) + 1, so 3..5 before the
        // precipitation and event adjustments.
        container.visibility = (visibility * visibilityChange + Random.Range(-1 / visibilityChange, visibilityChange) + container.windSpeed / 20) / fogginess;

        // Rain, hail, sleet and storms halve visibility, and halve it again if it is still above
        // 4. Codes 3 and 4 subtract 3 instead.
        if (container.fall != 3 && container.fall != 4 && container.fall != 0)
        {
            container.visibility /= 2;
            if (container.visibility > 4)
                container.visibility /= 2;
        }
        else if (container.fall == 3 || container.fall == 4)
            container.visibility -= 3;


        //Random weather events
        float randomE;
        // Cumulative bands: randomChance is where event i's band starts and maxRandomChance is
        // where it ends.
        float randomChance;
        float maxRandomChance;
        // Float draw in 1..361 that picks the band it falls in.
        randomE = Random.Range(1f, 361f);
        randomChance = 0;
        maxRandomChance = 0;

        // The loop update moves the band start to the running total before each next event.
        for (int i = 1; i < 13; randomChance = maxRandomChance, i++)
        {
            // Base chance for event i, then scaled by month. A factor of 0 removes events 5 and 6
            // in months 1 and 12.
            float chance = PlayerPrefs.GetInt("random_chance_" + i);

            switch (container.month)
            {
                case 1:
                    if (i == 5 || i == 6)
                        chance *= 0;
                    else if (i == 10)
                        chance *= 2;
                    break;
                case 2:
                    if (i == 5 || i == 6)
                        chance *= 0.2f;
                    else if (i == 10)
                        chance *= 1.3f;
                    break;
                case 3:
                    if (i == 5 || i == 6)
                        chance *= 1.5f;
                    break;
                case 4:
                    if (i == 5 || i == 6)
                        chance *= 2;
                    break;
                case 5:
                    if (i == 5 || i == 6)
                        chance *= 1.5f;
                    else if (i == 12)
                        chance *= 1.3f;
                    break;
                case 6:
                    if (i == 12)
                        chance *= 1.5f;
                    break;
                case 7:
                    if (i == 12)
                        chance *= 2;
                    break;
                case 8:
                    if (i == 12)
                        chance *= 1.3f;
                    break;
                case 9:
                    if (i == 11 || i == 5)
                        chance *= 1.3f;
                    break;
                case 10:
                    if (i == 12 || i == 5)
                        chance *= 2;
                    break;
                case 11:
                    if (i == 12 || i == 5)
                        chance *= 1.5f;
                    break;
                case 12:
                    if (i == 5 || i == 6)
                        chance *= 0;
                    else if (i == 10)
                        chance *= 1.5f;
                    break;
                default:
                    break;
            }

            // Event 1 only has a chance at moonPhase 4, where it gets 8 times its base.
            if (container.moonPhase == 4 && i == 1)
                chance *= 8;
            else if (container.moonPhase != 4 && i == 1)
                chance *= 0;

            // The event whose band (randomChance, maxRandomChance] holds randomE is chosen. For
            // example, with event 1 at 0, event 2 at 10 and event 3 at 20, a draw of 15 picks 3.
            // If the total stays below the draw, no event is chosen.
            maxRandomChance += chance;
            if (randomE > randomChance && randomE <= maxRandomChance)
            {
                if (PlayerPrefs.GetInt("random_chance_" + i) == 0)
                    continue;
                container.randomEvents = i;
                break;
            }
            else
                container.randomEvents = 0;
        }

        // Event effects are applied after the visibility step: 5 forces light rain, 6 and 9
        // saturate humidity, 7 adds 117 km/h and the heavy storm code, 11 lowers visibility, and
        // 12 adds 10 km/h.
        if (container.randomEvents == 5)
        {
            container.fall = 1;
            if (container.visibility > 3)
                container.visibility--;
        }
        if (container.randomEvents == 6)
            container.humidity = 100;
        if (container.randomEvents == 7)
        {
            container.windSpeed += 117;
            container.fall = 8;
            if (container.visibility > 1)
                container.visibility -= 3;
        }
        if (container.randomEvents == 9)
            container.humidity = 100;
        if (container.randomEvents == 11)
        {
            if (container.visibility > 2)
                container.visibility -= 2;
        }
        if (container.randomEvents == 12)
            container.windSpeed += 10;

        // Clamped after the event penalties so the displayed range stays 0.75..5.
        container.visibility = Mathf.Clamp(container.visibility, 0.75f, 5);

        //Humidity
        if (beginning)
        {
            // Average of a roll around the passed humidity (-15..+14) and the stored "humidity"
            // value, plus 100 - 20 * visibility, kept within 0..100. For example, a roll of 30, a
            // stored 60 and visibility 3 give 45 + 40 = 85.
            container.humidity = Mathf.Clamp(Mathf.RoundToInt(((Random.Range(humidity - 15, humidity + 15) + PlayerPrefs.GetInt("humidity")) / 2f) + (100 - (20 * container.visibility))), 0, 100);
        }

        // Rain-type codes set humidity to 100 on both morning and evening rolls.
        if (container.fall == 1 || container.fall == 2 || container.fall == 7 || container.fall == 8)
            container.humidity = 100;
    }

    void Out()
    {
        // A stored flag of 1 selects imperial units. Any other value shows the raw metric values.
        if (PlayerPrefs.GetInt("is_using_imperial") == 1)
            text.text = "Today is: \nFrom " + imperial(false, true) + " to " + imperial(false, false) + " \nHumidity is: " + container.humidity + "% \nVisibility is " + visibility(container.visibility) + "\nWind speed: " + imperial(true, false) + " \nIt is " + weather(container.fall);
        else if (PlayerPrefs.GetInt("is_using_imperial") != 1)
            text.text = "Today is: \nFrom " + container.temperatureMin + "°c to " + container.temperatureMax + "°c \nHumidity is: " + container.humidity + "% \nVisibility is " + visibility(container.visibility) + "\nWind speed: " + container.windSpeed + " km/h \nIt is " + weather(container.fall);

        // Appended only when the event has a name, so code 0 adds nothing.
        if (randomEvents(container.randomEvents) != "")
            text.text += "\n" + randomEvents(container.randomEvents) + " is occuring";

        cloudImage.sprite = cloudSprites[cloudArray(container.clouds)];

        // The precipitation icon is shown by setting alpha to 1 and hidden with alpha 0 when fall
        // is 0.
        if (container.fall != 0)
        {
            Color color = weatherImage.color;
            color.a = 1;
            weatherImage.color = color;
            weatherImage.sprite = weatherSprites[container.fall - 1];
        }
        else if (container.fall == 0)
        {
            Color color = weatherImage.color;
            color.a = 0;
            weatherImage.color = color;
        }

        Color color2 = visImage.color;
        // Fog overlay opacity is 1 - visibility / 5. Visibility 5 gives 0 and 0.75 gives 0.85.
        color2.a = (100 - (container.visibility * 20)) / 100;
        visImage.color = color2;

        // The event icon is shown or hidden the same way as the precipitation icon.
        if (container.randomEvents != 0)
        {
            Color color = randomImage.color;
            color.a = 1;
            randomImage.color = color;
            randomImage.sprite = randomSprites[container.randomEvents - 1];
        }
        else if (container.randomEvents == 0)
        {
            Color color = randomImage.color;
            color.a = 0;
            randomImage.color = color;
        }
    }
}
