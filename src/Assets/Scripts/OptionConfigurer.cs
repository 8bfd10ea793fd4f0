/*
 * Drives the options screens of two scenes, told apart by build index: 2 for calendar and weather
 * settings and 4 for encounter settings. Everything is stored in PlayerPrefs. On first run, Awake
 * seeds default names and counts, then opens page 1 and loads the shared toggle. A page switch
 * through ChangeID pushes the page id to the input collectors, sets the help text and shows only
 * the widgets that page uses. The toggle is loaded from PlayerPrefs whenever its target key can
 * change, and Update writes it back every frame. Loading must therefore happen before the next
 * frame, or the widget's current state overwrites the stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionConfigurer : MonoBehaviour
{
    public Text menuDesc;
    /// <summary>
    /// calendar is touched only in scene 2. toggle is shared by both scenes, and the key it maps to
    /// depends on the scene and, in scene 4, on structural.
    /// </summary>
    public Dropdown calendar;
    public Toggle toggle;
    /// <summary>
    /// menu is used in both scenes. addButtonOne is used only in scene 2, and inputHours and
    /// amountLeft only in scene 4. Each is dereferenced without a null check in its scene, so it
    /// must be assigned there.
    /// </summary>
    public GameObject menu, addButtonOne, inputHours, amountLeft;
    /// <summary>
    /// Picks the PlayerPrefs key the toggle maps to in scene 4: 1 means generate_weird_str (page
    /// 2), 2 means generate_weird_enc (page 5), and 0 means neither, in which case SaveOrLoadToggle
    /// neither reads nor writes.
    /// </summary>
    public int structural;

    void Awake()
    {
        // Defaults are seeded only while the "checked" flag is unset, since GetInt returns 0 for a
        // missing key. SetMonthNames sets the flag, so later runs keep the user's edits.
        if(PlayerPrefs.GetInt("checked") != 1)
        {
            if(SceneManager.GetActiveScene().buildIndex == 2)
            {
                SetMonthNames();
            }
        }
        // Same one-time guard for the encounter defaults, keyed on "checked_enc" and limited to
        // scene 4.
        if(PlayerPrefs.GetInt("checked_enc") != 1)
        {
            if(SceneManager.GetActiveScene().buildIndex == 4)
            {
                SetEncounterNames();
            }
        }
        // The dropdown listener is attached only in scene 2, the only scene where calendar is
        // used.
        if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            calendar.onValueChanged.AddListener(a =>
            {
                DropdownValueChanged();
            });
        }
        
        // Page 1 is opened first, and the load after it syncs the toggle before the first Update
        // can save an unsynced state. In scene 4, page 1 gives structural 0, so that final load
        // does nothing there.
        ChangeID(1);
        SaveOrLoadToggle(true);
    }

    /// <summary>
    /// Persists the selected dropdown index as "calendar", which ChangeID reads back when page 7 is
    /// shown.
    /// </summary>
    private void DropdownValueChanged()
    {
        PlayerPrefs.SetInt("calendar", calendar.value);
    }

    public void ChangeID(int id)
    {
        // Runs before any widget below is activated, so it reaches only collectors that are
        // already active. That is why addButtonOne is loaded separately after it is switched on.
        ReloadValues(id);
        if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Pages 1 and 2 share one explanation and differ only in whether the hour or the
            // minute part is entered. An id outside 1 to 11 leaves the previous text in place.
            switch(id)
            {
                case 1:
                    menuDesc.text = "Here you enter the half of daily sun hours listed in table. How to count: you take the value (e.g. 15,5), divide by 2 (e.g. 7,75), " +
                        "and then convert to 60-minute format (e.g. 7 hours 45 minutes) and enter the hour value.";
                break;
                case 2:
                    menuDesc.text = "Here you enter the half of daily sun hours listed in table. How to count: you take the value (e.g. 15,5), divide by 2 (e.g. 7,75), " +
                        "and then convert to 60-minute format (e.g. 7 hours 45 minutes) and enter the minute value.";
                break;
                case 3:
                    menuDesc.text = "Here you enter the monthly percipitation days listed in table.";
                break;
                case 4:
                    menuDesc.text = "Here you enter the minimum monthly temperature from the table.";
                break;
                case 5:
                    menuDesc.text = "Here you enter the maximum monthly temperature from the table.";
                break;
                case 6:
                    menuDesc.text = "Here you can set the fogginess for your campaign. It is set in percentiles and affects the amount of fog in each month.";
                break;
                case 7:
                    menuDesc.text = "Here you can enter the default time when the campaign begins. You can also change the " +
                    "calendar - currently supported are the calendar of Harptos, lunar calendar and Gregorian calendar. The 'moon " +
                    "phase' field lets you set the moon phase (0 - new moon, 7.5 and 22.5 - first and third quarter, 15 - full moon). " +
                    "Party size lets you set the size of your party for calculating food and water needs.";
                break;
                case 8:
                    menuDesc.text = "Here you can change the percentage of certain occurences and random events. You need to enter the approximate " +
                    "number of days in year when this thing can happen.";
                break;
                case 9:
                    menuDesc.text = "Here you can change the month names if you're using the standart calendar.";
                break;
                case 10:
                    menuDesc.text = "Here you can change the month names if you're using the lunar calendar.";
                break;
                case 11:
                    menuDesc.text = "Here you can change the month names if you're using the Gregorian calendar.";
                break;
            }
            
            // Only page 7 shows the calendar dropdown and the unit toggle. Assigning
            // calendar.value may fire the listener, which writes the same index back.
            if(id == 7)
            {
                calendar.gameObject.SetActive(true);
                calendar.value =PlayerPrefs.GetInt("calendar");
                toggle.gameObject.SetActive(true);
            }
            else
            {
                calendar.gameObject.SetActive(false);
                toggle.gameObject.SetActive(false);
            }
            // Only pages 9 and 10 show the extra button. Its collector gets the page id and is
            // reloaded even if ReloadValues already reached it.
            if(id == 9 || id == 10)
            {
                addButtonOne.SetActive(true);
                addButtonOne.GetComponent<InputCollector>().primID = id;
                addButtonOne.GetComponent<InputCollector>().LoadValues();
            }
            else
            {
                addButtonOne.SetActive(false);
            }
        }
        else if(SceneManager.GetActiveScene().buildIndex == 4)
        {
            // Pages 2 and 5 are the weird locales and weird creatures pages. structural records
            // which generate flag the toggle edits, and every other page hides the toggle.
            if(id == 2)
            {
                structural = 1;
                toggle.gameObject.SetActive(true);
            }
            else if(id == 5)
            {
                structural = 2;
                toggle.gameObject.SetActive(true);
            }
            else
            {
                structural = 0;
                toggle.gameObject.SetActive(false);
            }
            
            // Page 1 (structural encounters) and page 4 (normal encounters) show the hours input.
            // Its structural flag is set before LoadValues so the collector loads the matching
            // case.
            if(id == 1)
            {
                inputHours.SetActive(true);
                inputHours.GetComponent<MiscInputCollector>().structural = true;
                inputHours.GetComponent<MiscInputCollector>().LoadValues();
            }
            else if(id == 4)
            {
                inputHours.SetActive(true);
                inputHours.GetComponent<MiscInputCollector>().structural = false;
                inputHours.GetComponent<MiscInputCollector>().LoadValues();
            }
            else
            {
                inputHours.SetActive(false);
            }
            // amountLeft follows every page id. SetEncounterNames seeds encounter_amount_1 to
            // encounter_amount_6 for the same six pages.
            amountLeft.GetComponent<MiscInputCollector>().id = id;
            amountLeft.GetComponent<MiscInputCollector>().LoadValues();
            // Reloads the toggle for the structural value just set. Without this, the next Update
            // would write the previous page's toggle state into the new page's key. For example,
            // leaving page 2 with the toggle on and opening page 5 would set generate_weird_enc to
            // 1.
            SaveOrLoadToggle(true);
            switch(id)
            {
                case 1:
                    menuDesc.text = "Here you can set the names for the selected structural encounters.";
                break; 
                case 2:
                    menuDesc.text = "Here you can set the names for the weird locales party can encounter.";
                break;
                case 3:
                    menuDesc.text = "Here you can set the names for the monuments.";
                break;
                case 4:
                    menuDesc.text = "Here you can set the names for the normal encounters.";
                break;
                case 5:
                    menuDesc.text = "Here you can set the names for the weird creatures party can encounter.";
                break;
                case 6:
                    menuDesc.text = "Here you can set the names of bands that party can encounter.";
                break;
            }
        }
    }

    /// <summary>
    /// With load false it copies toggle.isOn into PlayerPrefs, and with load true it sets
    /// toggle.isOn from PlayerPrefs. In scene 2 the key is is_using_imperial, read with default 0,
    /// so the toggle starts off on a fresh install. In scene 4 the key follows structural and is
    /// read with default 1, so both generate flags start on. Other scenes, and scene 4 with
    /// structural 0, do nothing.
    /// </summary>
    public void SaveOrLoadToggle(bool load)
    {
        if(!load)
        {
            if(SceneManager.GetActiveScene().buildIndex == 2)
            {
                if(toggle.isOn)
                {
                    PlayerPrefs.SetInt("is_using_imperial", 1);
                }
                else if(!toggle.isOn)
                {
                    PlayerPrefs.SetInt("is_using_imperial", 0);
                }
            }
            else if(SceneManager.GetActiveScene().buildIndex == 4)
            {
                if(structural == 1)
                {
                    if(toggle.isOn)
                    {
                        PlayerPrefs.SetInt("generate_weird_str", 1);
                    }
                    else if(!toggle.isOn)
                    {
                        PlayerPrefs.SetInt("generate_weird_str", 0);
                    }
                }
                else if(structural == 2)
                {
                    if(toggle.isOn)
                    {
                        PlayerPrefs.SetInt("generate_weird_enc", 1);
                    }
                    else if(!toggle.isOn)
                    {
                        PlayerPrefs.SetInt("generate_weird_enc", 0);
                    }
                }
            }
        }
        else
        {
            if(SceneManager.GetActiveScene().buildIndex == 2)
            {
                if(PlayerPrefs.GetInt("is_using_imperial") == 1)
                {
                    toggle.isOn = true;
                }
                else if(PlayerPrefs.GetInt("is_using_imperial") != 1)
                {
                    toggle.isOn = false;
                }
            }
            else if(SceneManager.GetActiveScene().buildIndex == 4)
            {
                if(structural == 1)
                {
                    if(PlayerPrefs.GetInt("generate_weird_str", 1) == 1)
                    {
                        toggle.isOn = true;
                    }
                    else if(PlayerPrefs.GetInt("generate_weird_str", 1) != 1)
                    {
                        toggle.isOn = false;
                    }
                }
                else if(structural == 2)
                {
                    if(PlayerPrefs.GetInt("generate_weird_enc", 1) == 1)
                    {
                        toggle.isOn = true;
                    }
                    else if(PlayerPrefs.GetInt("generate_weird_enc", 1) != 1)
                    {
                        toggle.isOn = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saving every frame keeps PlayerPrefs in step with the toggle without an onValueChanged hook.
    /// That is why every path that retargets the toggle must load it before the next frame.
    /// </summary>
    void Update()
    {
        SaveOrLoadToggle(false);
        // The else-if is reached only when the first branch did not run, so one Escape press flips
        // the menu once rather than opening and closing it in the same frame.
        if(Input.GetKeyDown(KeyCode.Escape) && !menu.activeSelf)
        {
            menu.SetActive(true);
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && menu.activeSelf)
        {
            menu.SetActive(false);
        }
    }

    /// <summary>
    /// Writes twelve month names for each of the three calendars under month_standart_N,
    /// month_lunar_N and month_gregorian_N, with N from 1 to 12, plus names under the shieldmeet
    /// and bluemoon keys.
    /// </summary>
    private void SetMonthNames()
    {
        PlayerPrefs.SetString("month_standart_1", "Deepwinter");
        PlayerPrefs.SetString("month_standart_2", "The Claw of Winter");
        PlayerPrefs.SetString("month_standart_3", "The Claw of Sunsets");
        PlayerPrefs.SetString("month_standart_4", "The Claw of Storms");
        PlayerPrefs.SetString("month_standart_5", "The Melting");
        PlayerPrefs.SetString("month_standart_6", "The Time of Flowers");
        PlayerPrefs.SetString("month_standart_7", "Summertide");
        PlayerPrefs.SetString("month_standart_8", "Highsun");
        PlayerPrefs.SetString("month_standart_9", "The Fading");
        PlayerPrefs.SetString("month_standart_10", "Leaffall");
        PlayerPrefs.SetString("month_standart_11", "The Rotting");
        PlayerPrefs.SetString("month_standart_12", "The Drawing Down");
        
        PlayerPrefs.SetString("month_lunar_1", "The Wolf Moon");
        PlayerPrefs.SetString("month_lunar_2", "The Snow Moon");
        PlayerPrefs.SetString("month_lunar_3", "The Worm Moon");
        PlayerPrefs.SetString("month_lunar_4", "The Pink Moon");
        PlayerPrefs.SetString("month_lunar_5", "The Flower Moon");
        PlayerPrefs.SetString("month_lunar_6", "The Strawberry Moon");
        PlayerPrefs.SetString("month_lunar_7", "The Buck Moon");
        PlayerPrefs.SetString("month_lunar_8", "The Sturgeon Moon");
        PlayerPrefs.SetString("month_lunar_9", "The Harvest Moon");
        PlayerPrefs.SetString("month_lunar_10", "The Hunter's Moon");
        PlayerPrefs.SetString("month_lunar_11", "The Beaver Moon");
        PlayerPrefs.SetString("month_lunar_12", "The Cold Moon");
        
        PlayerPrefs.SetString("month_gregorian_1", "January");
        PlayerPrefs.SetString("month_gregorian_2", "February");
        PlayerPrefs.SetString("month_gregorian_3", "March");
        PlayerPrefs.SetString("month_gregorian_4", "April");
        PlayerPrefs.SetString("month_gregorian_5", "May");
        PlayerPrefs.SetString("month_gregorian_6", "June");
        PlayerPrefs.SetString("month_gregorian_7", "July");
        PlayerPrefs.SetString("month_gregorian_8", "August");
        PlayerPrefs.SetString("month_gregorian_9", "September");
        PlayerPrefs.SetString("month_gregorian_10", "October");
        PlayerPrefs.SetString("month_gregorian_11", "November");
        PlayerPrefs.SetString("month_gregorian_12", "December");
        
        PlayerPrefs.SetString("shieldmeet", "Shieldmeet");
        PlayerPrefs.SetString("bluemoon", "The Blue Moon");
        
        // The flag is written before Save flushes everything, so Awake skips this method on every
        // later load of scene 2 and names edited afterwards are not reset.
        PlayerPrefs.SetInt("checked", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Seeds six name lists whose keys are a prefix plus a 1-based index: struct_encounter_ (4
    /// entries), struct_encounter_w_ (16), struct_encounter_m_ (15), encounter_ (10), encounter_w_
    /// (6) and encounter_b_ (5).
    /// </summary>
    private void SetEncounterNames()
    {
        PlayerPrefs.SetString("struct_encounter_1", "near the monster lair");
        PlayerPrefs.SetString("struct_encounter_2", "by the ruins");
        PlayerPrefs.SetString("struct_encounter_3", "in the settlement");
        PlayerPrefs.SetString("struct_encounter_4", "by the stronghold");
        
        PlayerPrefs.SetString("struct_encounter_w_1", "in the dead magic zone");
        PlayerPrefs.SetString("struct_encounter_w_2", "in the wild magic zone");
        PlayerPrefs.SetString("struct_encounter_w_3", "by the boulder with talking faces");
        PlayerPrefs.SetString("struct_encounter_w_4", "near the crystal cave that mystically answers questions");
        PlayerPrefs.SetString("struct_encounter_w_5", "near the ancient tree containing a trapped spirit");
        PlayerPrefs.SetString("struct_encounter_w_6", "in the battlefield where lingering fog occasionally assumes humanoid forms");
        PlayerPrefs.SetString("struct_encounter_w_7", "near the permanent portal to another plane of existence");
        PlayerPrefs.SetString("struct_encounter_w_8", "by the wishing well");
        PlayerPrefs.SetString("struct_encounter_w_9", "near the giant crystal shard protruding from the ground");
        PlayerPrefs.SetString("struct_encounter_w_10", "by the wrecked ship, which might be nowhere near water");
        PlayerPrefs.SetString("struct_encounter_w_11", "on the haunted hill or barrow mound");
        PlayerPrefs.SetString("struct_encounter_w_12", "by the river ferry guided by a skeletal captain");
        PlayerPrefs.SetString("struct_encounter_w_13", "in the field of petrified soldiers or other creatures");
        PlayerPrefs.SetString("struct_encounter_w_14", "in the forest of petrified or awakened trees");
        PlayerPrefs.SetString("struct_encounter_w_15", "near the canyon containing a dragons' graveyard");
        PlayerPrefs.SetString("struct_encounter_w_16", "by the floating earth mote with a tower on it");
        
        PlayerPrefs.SetString("struct_encounter_m_1", "near the sealed burial mound or pyramid");
        PlayerPrefs.SetString("struct_encounter_m_2", "near the plundered burial mound or pyramid");
        PlayerPrefs.SetString("struct_encounter_m_3", "by the faces carved into a mountainside or cliff");
        PlayerPrefs.SetString("struct_encounter_m_4", "by the giant statues carved out of a mountainside or cliff");
        PlayerPrefs.SetString("struct_encounter_m_5", "by the intact obelisk etched with a warning, historical lore, dedication, or religious iconography");
        PlayerPrefs.SetString("struct_encounter_m_6", "by the ruined or toppled obelisk");
        PlayerPrefs.SetString("struct_encounter_m_7", "by the intact statue of a person or deity");
        PlayerPrefs.SetString("struct_encounter_m_8", "by the ruined or toppled statue of a person or deity");
        PlayerPrefs.SetString("struct_encounter_m_9", "near the great stone wall, intact, with tower fortifications spaced at one-mile intervals");
        PlayerPrefs.SetString("struct_encounter_m_10", "near the great stone wall in ruins");
        PlayerPrefs.SetString("struct_encounter_m_11", "near the great stone arch");
        PlayerPrefs.SetString("struct_encounter_m_12", "by the fountain");
        PlayerPrefs.SetString("struct_encounter_m_13", "by the intact circle of standing stones");
        PlayerPrefs.SetString("struct_encounter_m_14", "by the ruined or toppled circle of standing stones");
        PlayerPrefs.SetString("struct_encounter_m_15", "near the totem pole");
        
        PlayerPrefs.SetString("encounter_1", "a travelling merchant");
        PlayerPrefs.SetString("encounter_2", "the guards");
        PlayerPrefs.SetString("encounter_3", "a mist with strange whispers");
        PlayerPrefs.SetString("encounter_4", "a wagon");
        PlayerPrefs.SetString("encounter_5", "the place of a murder");
        PlayerPrefs.SetString("encounter_6", "a man in danger");
        PlayerPrefs.SetString("encounter_7", "a pack of animals");
        PlayerPrefs.SetString("encounter_8", "the druids");
        PlayerPrefs.SetString("encounter_9", "the witch hunters");
        PlayerPrefs.SetString("encounter_10", "the strange man");
        
        PlayerPrefs.SetString("encounter_w_1", "a giant");
        PlayerPrefs.SetString("encounter_w_2", "a pack of gnomes");
        PlayerPrefs.SetString("encounter_w_3", "a hag");
        PlayerPrefs.SetString("encounter_w_4", "a pseudodragon");
        PlayerPrefs.SetString("encounter_w_5", "a unicorn");
        PlayerPrefs.SetString("encounter_w_6", "a tolling shadow");
        
        PlayerPrefs.SetString("encounter_b_1", "a band of goblins");
        PlayerPrefs.SetString("encounter_b_2", "a band of bandits");
        PlayerPrefs.SetString("encounter_b_3", "a band of orcs");
        PlayerPrefs.SetString("encounter_b_4", "a band of kobolds");
        PlayerPrefs.SetString("encounter_b_5", "a band of hobgoblins");
        
        //default config for different encounter amonut tables
        PlayerPrefs.SetInt("encounter_amount_1", 4);
        // Each amount, including the one above, equals a list size in page order. Page 1
        // structural has 4, 2 weird locales 16, 3 monuments 15, 4 normal 10, 5 weird creatures 6
        // and 6 bands 5.
        PlayerPrefs.SetInt("encounter_amount_2", 16);
        PlayerPrefs.SetInt("encounter_amount_3", 15);
        PlayerPrefs.SetInt("encounter_amount_4", 10);
        PlayerPrefs.SetInt("encounter_amount_5", 6);
        PlayerPrefs.SetInt("encounter_amount_6", 5);

        //default config for encounter hours
        PlayerPrefs.SetInt("nor_enc_hours", 1);
        PlayerPrefs.SetInt("str_enc_hours", 2);
        
        // Marks the encounter defaults as seeded, so Awake in scene 4 does not overwrite later
        // edits.
        PlayerPrefs.SetInt("checked_enc", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Assigns the page id to every active InputCollector and makes each one reload.
    /// FindObjectsOfType skips inactive objects, so collectors on hidden panels keep their old id
    /// until they are reached another way.
    /// </summary>
    public void ReloadValues(int id)
    {
        InputCollector[] collectors = FindObjectsOfType<InputCollector>();

        foreach (InputCollector collector in collectors)
        {
            collector.primID = id;
            collector.LoadValues();
        }
    }

    /// <summary>
    /// Zeroes the six elapsed-time counters. Unlike the seeding methods, it does not call
    /// PlayerPrefs.Save, so the reset is persisted only when PlayerPrefs next saves.
    /// </summary>
    public void ResetTotalTIme()
    {
        PlayerPrefs.SetInt("total_seconds", 0);
        PlayerPrefs.SetInt("total_minutes", 0);
        PlayerPrefs.SetInt("total_hours", 0);
        PlayerPrefs.SetInt("total_days", 0);
        PlayerPrefs.SetInt("total_months", 0);
        PlayerPrefs.SetInt("total_years", 0);
    }
}
