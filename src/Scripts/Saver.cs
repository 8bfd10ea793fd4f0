/*
 * Persists the simulation's calendar, weather, encounter and food/water state to PlayerPrefs,
 * restores it, and handles the S, L and Escape keys each frame. Save copies fields from the
 * MainContainer, WeatherMaker, EncounterMaker and FoodWater components, plus the encounter label,
 * into named keys and then flushes them. Load reads the same keys back into those components and
 * sets the two toggles from the restored encounter flags. Booleans are stored as integers, 1 for
 * true and 0 for false. Save and Load must use matching key strings, because a key that exists on
 * one side only makes Load fall back to its default.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine.UI;

public class Saver : MonoBehaviour
{
    /// <summary>
    /// Holds the calendar, weather and event fields that make up most of the saved state.
    /// </summary>
    public MainContainer container;
    public WeatherMaker weatherMaker;
    public EncounterMaker encounter;
    public FoodWater foodWater;
    /// <summary>
    /// Label whose content is saved under enc_text and replaced on Load.
    /// </summary>
    public Text text;
    /// <summary>
    /// This toggle and the next mirror EncounterMaker.isOutside and isTravelling. Only Load writes
    /// them, and Save reads the flags from encounter directly, not from the toggles.
    /// </summary>
    public Toggle enc;
    public Toggle travel;
    /// <summary>
    /// Update checks it each frame to decide what Escape does, and OnLevelWasLoaded tells it to
    /// show a popup.
    /// </summary>
    public PopUp popup;

    /// <summary>
    /// Runs once per frame. S and L save and load at once, with no confirmation. If both keys go
    /// down in the same frame, Save runs first, so Load reads back what was just written.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Save();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            Load();
        }
        // Escape closes only one layer per press, in priority order: an open popup first, else an
        // open menu, else it opens the menu. Example: with popup and menu both open, one press
        // closes the popup and a second press closes the menu.
        if (Input.GetKeyDown(KeyCode.Escape) && popup.isPopUpEnabled())
        {
            popup.PopUpDisable();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && popup.isPopUpMenuEnabled() && !popup.isPopUpEnabled())
        {
            popup.PopUpMenuDisable();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !popup.isPopUpMenuEnabled() && !popup.isPopUpEnabled())
        {
            popup.PopUpMenuEnable();
        }
    }
    
    /// <summary>
    /// Overwrites the live state with stored values. A key that was never saved gives the default
    /// passed here, mostly 0, so calling Load before any Save resets these fields rather than
    /// leaving them as they were.
    /// </summary>
    public void Load()
    {
        container.second = PlayerPrefs.GetInt("second", 0);
        container.minute = PlayerPrefs.GetInt("minute", 0);
        container.hour = PlayerPrefs.GetInt("hour", 0);
        container.day = PlayerPrefs.GetInt("day", 0);
        container.month = PlayerPrefs.GetInt("month", 0);
        container.year = PlayerPrefs.GetInt("year", 0);
        container.calendar = PlayerPrefs.GetInt("calendar", 0);
        container.coldSpeedKnots = PlayerPrefs.GetInt("cold_speed_knots", 0);
        container.warmSpeedKnots = PlayerPrefs.GetInt("warm_speed_knots", 0);
        container.centerAngle = PlayerPrefs.GetInt("center_angle", 0);
        container.humidity = PlayerPrefs.GetInt("humidity", 0);
        container.visibility = PlayerPrefs.GetFloat("visibility", 0);
        container.fall = PlayerPrefs.GetInt("fall", 0);
        container.randomEvents = PlayerPrefs.GetInt("current_event", 0);
        container.temperatureMin = PlayerPrefs.GetFloat("temperature_min", 0);
        container.temperatureMax = PlayerPrefs.GetFloat("temperature_max", 0);
        container.sunriseHours = PlayerPrefs.GetFloat("sunrise_hours", 0);
        container.sunriseMinutes = PlayerPrefs.GetFloat("sunrise_minutes", 0);
        container.sunsetHours = PlayerPrefs.GetFloat("sunset_hours", 0);
        container.sunsetMinutes = PlayerPrefs.GetFloat("sunset_minutes", 0);
        container.windSpeed = PlayerPrefs.GetFloat("wind_speed", 0);
        container.frontDiameter = PlayerPrefs.GetFloat("front_diameter", 0);
        container.clouds = PlayerPrefs.GetString("clouds");
        container.moonPhase = PlayerPrefs.GetInt("moon_phase", 0);
        // Unlike the keys around it, moonDay falls back to 17.5 rather than 0 when the key is
        // absent.
        container.moonDay = PlayerPrefs.GetFloat("moon_day", 17.5f);
        container.totalSeconds = PlayerPrefs.GetInt("total_seconds", 0);
        container.totalMinutes = PlayerPrefs.GetInt("total_minutes", 0);
        container.totalHours = PlayerPrefs.GetInt("total_hours", 0);
        container.totalDays = PlayerPrefs.GetInt("total_days", 0);
        container.totalMonths = PlayerPrefs.GetInt("total_months", 0);
        container.totalYears = PlayerPrefs.GetInt("total_years", 0);

        // Only a stored 1 counts as true; 0, a missing key or any other integer gives false. Save
        // writes only 1 or 0 for these keys.
        if (PlayerPrefs.GetInt("is_yearfour") == 1)
        {
            container.isYearFour = true;
        } 
        else if (PlayerPrefs.GetInt("is_yearfour") != 1)
        {
            container.isYearFour = false;
        }
        if (PlayerPrefs.GetInt("is_yeartwo") == 1)
        {
            container.isYearTwo = true;
        }
        else if (PlayerPrefs.GetInt("is_yeartwo") != 1)
        {
            container.isYearTwo = false;
        }
        
        //Weather Maker 
        if (PlayerPrefs.GetInt("has_rolled", 0) == 1)
        {
            weatherMaker.hasRolled = true;
        }
        else
        {
            weatherMaker.hasRolled = false;
        }

        if (PlayerPrefs.GetInt("in_progress", 0) == 1)
        {
            weatherMaker.inProgress = true;
        }
        else
        {
            weatherMaker.inProgress = false;
        }

        if (PlayerPrefs.GetInt("missed_early", 0) == 1)
        {
            weatherMaker.missedChangeEarly = true;
        }
        else
        {
            weatherMaker.missedChangeEarly = false;
        }

        if (PlayerPrefs.GetInt("missed_late", 0) == 1)
        {
            weatherMaker.missedChangeLate = true;
        }
        else
        {
            weatherMaker.missedChangeLate = false;
        }

        // hourChange is stored under hours_passed, so the key does not match the field name. Save
        // uses the same string, and a rename must change both places.
        weatherMaker.hourChange = PlayerPrefs.GetInt("hours_passed", 0);
        weatherMaker.initialMonth = PlayerPrefs.GetInt("initial_month", 0);
        weatherMaker.initialDay = PlayerPrefs.GetInt("initial_day", 0);
        weatherMaker.initialHour = PlayerPrefs.GetInt("initial_hour", 0);
        weatherMaker.coldFrontAngle = PlayerPrefs.GetFloat("cold_front_angle", 0);
        weatherMaker.warmFrontAngle = PlayerPrefs.GetFloat("warm_front_angle", 0);
        weatherMaker.coldSpeedKm = PlayerPrefs.GetFloat("cold_speed_km", 0);
        weatherMaker.warmSpeedKm = PlayerPrefs.GetFloat("warm_speed_km", 0);
        weatherMaker.temperatureChange = PlayerPrefs.GetFloat("temperature_change", 0);
        weatherMaker.humidityChange = PlayerPrefs.GetFloat("humidity_change", 0);
        weatherMaker.visibilityChange = PlayerPrefs.GetFloat("visibility_change", 0);
        // windChange defaults to 1, not 0, when no value was saved.
        weatherMaker.windChange = PlayerPrefs.GetFloat("wind_change", 1);

        //Encounter Maker
        encounter.encMod = PlayerPrefs.GetInt("encounter_mod", 0);
        encounter.strMod = PlayerPrefs.GetInt("structural_mod", 0);

        if (PlayerPrefs.GetInt("is_travelling",0) == 1)
        {
            encounter.isTravelling = true;
        }
        else if (PlayerPrefs.GetInt("is_travelling",0) != 1)
        {
            encounter.isTravelling = false;
        }
        
        if (PlayerPrefs.GetInt("is_outside", 0) == 1)
        {
            encounter.isOutside = true;
        }
        else if (PlayerPrefs.GetInt("is_outside",0) != 1)
        {
            encounter.isOutside = false;
        }

        // The label text is restored as stored. The toggles are then set from the flags just
        // restored so the UI agrees with them; assigning Toggle.isOn to a new value invokes its
        // onValueChanged listeners, so anything hooked to them runs here too.
        text.text = PlayerPrefs.GetString("enc_text");
        enc.isOn = encounter.isOutside;
        travel.isOn = encounter.isTravelling;

        //FoodWater
        foodWater.foodAmount = PlayerPrefs.GetInt("food_amount", 0);
        foodWater.foodLeft = PlayerPrefs.GetInt("food_left", 0);
        foodWater.waterLeft = PlayerPrefs.GetInt("water_left", 0);
        foodWater.waterAmount = PlayerPrefs.GetInt("water_amount", 0);
        // Save stores this flag as 1 or 0, and the direct comparison gives the same result as the
        // if/else pairs above.
        foodWater.waterDoubled = PlayerPrefs.GetInt("water_doubled", 0) == 1;
    }

    /// <summary>
    /// Writes every field that Load reads, under the same keys. Each key uses the same type here as
    /// in Load (SetInt with GetInt, SetFloat with GetFloat), so keep those pairs matched when
    /// adding a field.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("second", container.second);
        PlayerPrefs.SetInt("minute", container.minute);
        PlayerPrefs.SetInt("hour", container.hour);
        PlayerPrefs.SetInt("day", container.day);
        PlayerPrefs.SetInt("month", container.month);
        PlayerPrefs.SetInt("year", container.year);
        PlayerPrefs.SetInt("calendar", container.calendar);
        PlayerPrefs.SetInt("cold_speed_knots", container.coldSpeedKnots);
        PlayerPrefs.SetInt("warm_speed_knots", container.warmSpeedKnots);
        PlayerPrefs.SetInt("center_angle", container.centerAngle);
        PlayerPrefs.SetInt("humidity", container.humidity);
        PlayerPrefs.SetFloat("visibility", container.visibility);
        PlayerPrefs.SetInt("fall", container.fall);
        // randomEvents is stored under current_event, another key whose name differs from its
        // field.
        PlayerPrefs.SetInt("current_event", container.randomEvents);
        PlayerPrefs.SetFloat("temperature_min", container.temperatureMin);
        PlayerPrefs.SetFloat("temperature_max", container.temperatureMax);
        PlayerPrefs.SetFloat("sunrise_hours", container.sunriseHours);
        PlayerPrefs.SetFloat("sunrise_minutes", container.sunriseMinutes);
        PlayerPrefs.SetFloat("sunset_hours", container.sunsetHours);
        PlayerPrefs.SetFloat("sunset_minutes", container.sunsetMinutes);
        PlayerPrefs.SetFloat("wind_speed", container.windSpeed);
        PlayerPrefs.SetFloat("front_diameter", container.frontDiameter);
        PlayerPrefs.SetString("clouds", container.clouds);
        PlayerPrefs.SetInt("moon_phase", container.moonPhase);
        PlayerPrefs.SetFloat("moon_day", container.moonDay);
        PlayerPrefs.SetInt("total_seconds", container.totalSeconds);
        PlayerPrefs.SetInt("total_minutes", container.totalMinutes);
        PlayerPrefs.SetInt("total_hours", container.totalHours);
        PlayerPrefs.SetInt("total_days", container.totalDays);
        PlayerPrefs.SetInt("total_months", container.totalMonths);
        PlayerPrefs.SetInt("total_years", container.totalYears);
        
        // The booleans are stored as 1 or 0 here, and Load turns them back into booleans with its
        // == 1 checks.
        if (container.isYearFour)
        {
            PlayerPrefs.SetInt("is_yearfour", 1);
        }
        else if (container.isYearFour == false)
        {
            PlayerPrefs.SetInt("is_yearfour", 0);
        }

        if (container.isYearTwo)
        {
            PlayerPrefs.SetInt("is_yeartwo", 1);
        }
        else if (container.isYearTwo == false)
        {
            PlayerPrefs.SetInt("is_yeartwo", 0);
        }


        //WeatherMaker
        if (weatherMaker.hasRolled == true)
        {
            PlayerPrefs.SetInt("has_rolled", 1);
        }
        else
        {
            PlayerPrefs.SetInt("has_rolled", 0);
        }

        if (weatherMaker.inProgress == true)
        {
            PlayerPrefs.SetInt("in_progress", 1);
        }
        else
        {
            PlayerPrefs.SetInt("in_progress", 0);
        }

        if (weatherMaker.missedChangeEarly == true)
        {
            PlayerPrefs.SetInt("missed_early", 1);
        }
        else
        {
            PlayerPrefs.SetInt("missed_early", 0);
        }

        if (weatherMaker.missedChangeLate == true)
        {
            PlayerPrefs.SetInt("missed_late", 1);
        }
        else
        {
            PlayerPrefs.SetInt("missed_late", 0);
        }

        PlayerPrefs.SetInt("hours_passed", weatherMaker.hourChange);
        PlayerPrefs.SetInt("initial_month", weatherMaker.initialMonth);
        PlayerPrefs.SetInt("initial_day", weatherMaker.initialDay);
        PlayerPrefs.SetInt("initial_hour", weatherMaker.initialHour);
        PlayerPrefs.SetFloat("cold_front_angle", weatherMaker.coldFrontAngle);
        PlayerPrefs.SetFloat("warm_front_angle", weatherMaker.warmFrontAngle);
        PlayerPrefs.SetFloat("cold_speed_km", weatherMaker.coldSpeedKm);
        PlayerPrefs.SetFloat("warm_speed_km", weatherMaker.warmSpeedKm);
        PlayerPrefs.SetFloat("temperature_change", weatherMaker.temperatureChange);
        PlayerPrefs.SetFloat("humidity_change", weatherMaker.humidityChange);
        PlayerPrefs.SetFloat("visibility_change", weatherMaker.visibilityChange);
        PlayerPrefs.SetFloat("wind_change", weatherMaker.windChange);
        
        //EncounterMaker
        if (encounter.isTravelling == true)
        {
            PlayerPrefs.SetInt("is_travelling", 1);
        }
        else if (encounter.isTravelling == false)
        {
            PlayerPrefs.SetInt("is_travelling", 0);
        }

        if (encounter.isOutside == true)
        {
            PlayerPrefs.SetInt("is_outside", 1);
        }
        else if (encounter.isOutside == false)
        {
            PlayerPrefs.SetInt("is_outside", 0);
        }
        
        // Saves whatever the label shows right now, so its content survives a reload.
        PlayerPrefs.SetString("enc_text", text.text);
        PlayerPrefs.SetInt("encounter_mod", encounter.encMod);
        PlayerPrefs.SetInt("structural_mod", encounter.strMod);

        //FoodWater
        PlayerPrefs.SetInt("food_amount", foodWater.foodAmount);
        PlayerPrefs.SetInt("food_left", foodWater.foodLeft);
        PlayerPrefs.SetInt("water_left", foodWater.waterLeft);
        PlayerPrefs.SetInt("water_amount", foodWater.waterAmount);
        PlayerPrefs.SetInt("water_doubled", foodWater.waterDoubled ? 1 : 0);


        // Writes the pending values to persistent storage at once. Otherwise they are normally
        // written only when the application quits, and an abnormal exit would lose them.
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Unity calls this after a scene loads and passes the scene's build index. Popup 2 opens only
    /// when scene 1 loads and the stored day is nonzero. The check reads PlayerPrefs, not the
    /// container, so it reflects the last Save rather than any unsaved play.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if(PlayerPrefs.GetInt("day", 0) != 0 && level == 1)
        {
            popup.PopUpEnable(2);
        }
    }
}
