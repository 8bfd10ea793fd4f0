/*
 * Keeps an in-game clock and calendar in the shared MainContainer, moves it forward from keyboard
 * shortcuts and shows the result on three UI texts. Each frame Update applies at most one key's
 * jump. Countdown then carries any overflowing seconds, minutes, hours, days and months into the
 * next unit, using whichever of three calendar layouts container.calendar selects. ChangeText then
 * rebuilds the date, holiday and total-travelled strings. The isYearFour and isYearTwo flags mark
 * years divisible by four and by two; the calendar code uses them to insert extra months and
 * clears them once the extra month has passed, so they are running state and are not recomputed
 * from the year on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class DateMaker : MonoBehaviour
{
    public MainContainer container;
    public Text date;
    public Text holiday;
    public Text total;
    void Start()
    {
        // This line can only set isYearFour to true. An even year not divisible by four leaves
        // isYearFour as the scene set it, and an odd year clears both flags. For example, year 6
        // sets only isYearTwo, and year 8 sets both.
        if(container.year % 4 == 0) container.isYearFour = true; 
        if(container.year % 2 == 0) container.isYearTwo = true;
        else
        {
            container.isYearTwo = false;
            container.isYearFour = false;
        }
    }
    void Update()
    {
        // The else-if chain handles at most one key per frame. Each jump only adds to a field and
        // Countdown carries the overflow: Q at 58 seconds gives 64, which becomes 04 with one more
        // minute. The total* fields count time travelled separately from the date.
        if(Input.GetKeyDown(KeyCode.Q))
        {
            container.second += 6;
            container.totalSeconds += 6;
        }
        else if(Input.GetKeyDown(KeyCode.W))
        {
            container.minute += 1;
            container.totalMinutes++;
        }
        else if(Input.GetKeyDown(KeyCode.E))
        {
            container.minute += 10;
            container.totalMinutes += 10;
        }
        else if(Input.GetKeyDown(KeyCode.R))
        {
            container.hour += 1;
            // Only the R and T jumps advance moonHour; hours reached through minute carries leave
            // the moon phase unchanged.
            container.moonHour += 1;
            container.totalHours++;
        }
        else if(Input.GetKeyDown(KeyCode.T))
        {
            container.hour += 4;
            container.moonHour += 4;
            container.totalHours += 4;
        }
        else if(Input.GetKeyDown(KeyCode.Y))
        {
            container.day += 1;
            container.moonDay += 1;
            container.totalDays++;
        }
        else if(Input.GetKeyDown(KeyCode.U) && container.month < 12 && container.month != 7)
        {
            // U moves one month on and keeps the day and time. Months below 12 other than 7 simply
            // step forward. Here a month adds 30 to moonDay, although moonDay wraps at 29.5.
            container.month += 1;
            container.moonDay += 30;
            container.totalMonths += 1;
        }
        else if(Input.GetKeyDown(KeyCode.U) && (container.month == 7 && !container.isYearFour))
        {
            container.month += 1;
            container.moonDay += 30;
            container.totalMonths += 1;
        }
        else if(Input.GetKeyDown(KeyCode.U) && (container.month == 7 && container.isYearFour && container.calendar == 0))
        {
            // In calendar 0, a year flagged isYearFour puts month 13 after month 7, and the
            // month-13 branch below returns to month 8.
            container.month = 13;
            container.moonDay += 30;
            container.totalMonths += 1;
        }
        else if(Input.GetKeyDown(KeyCode.U) && (container.month == 7 && container.isYearFour && container.calendar != 0))
        {
            container.month += 1;
            container.moonDay += 30;
            container.totalMonths += 1;
        }
        else if(Input.GetKeyDown(KeyCode.U) && container.month == 13)
        {
            container.month = 8;
            container.moonDay += 30;
            container.totalMonths += 1;
        }
        else if(Input.GetKeyDown(KeyCode.U) && container.month == 12)
        {
            // Month 12 wraps to month 1 of the next year, and both year flags are recomputed from
            // the new year number.
            container.month = 1;
            container.moonDay += 30;
            container.year += 1;
            container.totalMonths += 1;
            if(container.year % 4 == 0) container.isYearFour = true;
            else container.isYearFour = false;

            if(container.year % 2 == 0) container.isYearTwo = true;
            else container.isYearTwo = false;
        }
        else if(Input.GetKeyDown(KeyCode.I))
        {
            container.year++;
            // A year adds 360 moon days. Countdown removes only 29.5 per frame, so this drains
            // over twelve frames (360 − 12 × 29.5 = 6 left over).
            container.moonDay += 360;
            container.totalYears++;
            if(container.year % 4 == 0) container.isYearFour = true;
            else container.isYearFour = false;

            if(container.year % 2 == 0) container.isYearTwo = true;
            else container.isYearTwo = false;
        }
        // Countdown runs before ChangeText so the text shows a date already normalised this frame.
        Countdown();
        ChangeText();
    }
    /// <summary>
    /// Pads a number to two digits for clock display: 7 gives "07" and 42 stays "42". DayMaker also
    /// uses it for sunrise and sunset times.
    /// </summary>
    public string zeroConverter(int number)
    {
        if(number < 10) return "0" + number.ToString();
        else return number.ToString();
    }
    void Countdown()
    {
        // Each unit carries at most once per call, so an overflow of more than one unit, such as
        // 130 minutes, settles over several frames. The order seconds, minutes, hours, days lets a
        // single carry ripple upward within one call.
        if(container.second >= 60)
        {
            container.minute += 1;
            container.second -= 60;
        }
        if(container.minute >= 60)
        {
            container.hour += 1;
            container.minute -= 60;
        }
        if(container.hour >= 24)
        {
            container.day += 1;
            container.hour -= 24;
        }
        if(container. calendar == 0)
        {
            // Calendar 0 has twelve 30-day months, plus a 20-day month 13 between months 7 and 8
            // in years flagged isYearFour.
            if(container.day > 30)
            {
                if(container.isYearFour && container.month == 7)
                {
                    container.month = 13;
                    container.day -= 30;
                }
                else
                {
                    container.month += 1;
                    container.day -= 30;
                }
            }
            // Trace for year 8: day 31 of month 7 becomes day 1 of month 13, and day 21 of month
            // 13 becomes day 1 of month 8. From day 2 of month 8, the check below clears
            // isYearFour.
            if(container.day > 20 && container.isYearFour && container.month == 13)
            {
                container.month = 8;
                container.day -= 20;
            }
            // The year wraps only while isYearFour is false. In a flagged year the flag has
            // already been cleared after month 8, so the step past month 12 still wraps.
            if(container.month > 12 && !container.isYearFour)
            {
                container.year += 1;
                container.month -= 12;
                if(container.year % 4 == 0) container.isYearFour = true;
                else container.isYearFour = false;

                if(container.year % 2 == 0) container.isYearTwo = true;
                else container.isYearTwo = false;
            }
            // Clearing the flag after the extra month stops month 7 from leading into month 13
            // again. It also keeps ChangeText's Midsummer text off on day 1 of month 8 in a
            // flagged year, when month 13 lies in between.
            if((container.month == 8 && container.day >= 2 || container.month > 8 && container.month <= 12) && container.isYearFour) container.isYearFour = false;
        }
        else if(container.calendar == 1)
        {
            // Calendar 1 has 29-day even months and 30-day odd months. In a year flagged
            // isYearTwo, a 22-day month 14 follows month 2 and leads into month 3, and the flag is
            // cleared from day 2 of month 3.
            if(container.month % 2 == 0)
            {
                if(container.isYearTwo && container.month == 2 && container.day > 29)
                {
                    container.month = 14;
                    container.day -= 29;
                }
                else if(container.month == 14 && container.day > 22)
                {
                    container.month = 3;
                    container.day -= 22;
                }
                else if(container.day > 29)
                {
                    container.month += 1;
                    container.day -= 29;
                }
            }
            else if(container.month % 2 != 0)
            {
                if(container.day > 30)
                {
                    container.month += 1;
                    container.day -= 30;
                }
            }
            if(container.month > 12 && !container.isYearTwo)
            {
                container.year += 1;
                container.month -= 12;
                if(container.year % 4 == 0) container.isYearFour = true;
                else container.isYearFour = false;

                if(container.year % 2 == 0) container.isYearTwo = true;
                else container.isYearTwo = false;
            }
            if((container.month == 3 && container.day >= 2 || container.month > 3 && container.month <= 12) && container.isYearTwo) container.isYearTwo = false;
        }
        else if(container.calendar == 2)
        {
            // Calendar 2 uses Gregorian month lengths, and isYearFour gives month 2 29 days. The
            // flag is cleared when month 2 ends so it cannot apply twice. The year wraps after
            // month 12 with no flag check.
            if(container.day > 28 && container.month == 2 && !container.isYearFour)
            {
                container.month += 1;
                container.day -= 28;
            }
            else if(container.day > 29 && container.month == 2 && container.isYearFour)
            {
                container.month += 1;
                container.day -= 29;
                container.isYearFour = false;
            }
            else if(container.day > 30 && (container.month == 4 || container.month == 6 || container.month == 9 || container.month == 11))
            {
                container.month += 1;
                container.day -= 30;
            }
            else if(container.day > 31)
            {
                if(container.month == 1 || container.month == 3 || container.month == 5 || container.month == 7 || container.month == 8 || container.month == 10 || container.month == 12)
                {
                    container.month += 1;
                    container.day -= 31;
                }
            }
            if(container.month > 12)
            {
                container.year += 1;
                container.month -= 12;
                if(container.year % 4 == 0) container.isYearFour = true;
                else container.isYearFour = false;

                if(container.year % 2 == 0) container.isYearTwo = true;
                else container.isYearTwo = false;
            }
        }
        // Every 12 moon hours add half a moon day, and the cycle wraps at 29.5 days, so moonDay 30
        // becomes 0.5.
        if(container.moonHour >= 12) 
        {
            container.moonDay += 0.5f;
            container.moonHour -= 12;
        }
        if(container.moonDay >= 29.5f){
            container.moonDay -= 29.5f;
        }
        // The travelled totals use fixed units (60 s, 60 min, 24 h, 30-day months, 12-month years)
        // whatever calendar is chosen.
        if(container.totalSeconds >= 60)
        {
            container.totalMinutes += 1;
            container.totalSeconds -= 60;
        }
        if(container.totalMinutes >= 60)
        {
            container.totalHours += 1;
            container.totalMinutes -= 60;
        }
        if(container.totalHours >= 24)
        {
            container.totalDays += 1;
            container.totalHours -= 24;
        }
        if(container.totalDays >= 30)
        {
            container.totalMonths += 1;
            container.totalDays -= 30;
        }
        if(container.totalMonths >= 12)
        {
            container.totalYears += 1;
            container.totalMonths -= 12;
        }
    }
    void ChangeText()
    {
        string dayString()
        {
            // Picks the ordinal suffix: 1 and 21 give st, 2 and 22 give nd, 3 and 23 give rd, and
            // 11, 12, 13 and all other days give th.
            if(container.day % 10 == 1 && container.day != 11) return "st of ";
            else if(container.day % 10 == 2 && container.day != 12) return "nd of ";
            else if(container.day % 10 == 3 && container.day != 13) return "rd of ";
            else return "th of ";
        }
        string monthString()
        {
            // Month names are read from PlayerPrefs keys built from the calendar and the month
            // number. Months 13 and 14 use their own keys in any calendar.
            if(container.month <= 12)
            {
                if(container.calendar == 0) return PlayerPrefs.GetString("month_standart_" + container.month);
                else if(container.calendar == 1) return PlayerPrefs.GetString("month_lunar_" + container.month);
                else if(container.calendar == 2) return PlayerPrefs.GetString("month_gregorian_" + container.month);
                return "";
            }
            else if(container.month == 13) return PlayerPrefs.GetString("shieldmeet");
            else if(container.month == 14) return PlayerPrefs.GetString("bluemoon");
            return "";
        }
        // Example: day 2 of month name X in year 8 at 9:05:00 shows "2nd of X, 8" above
        // "09:05:00".
        date.text = container.day + dayString() + monthString() + ", " + container.year + "\n" + zeroConverter(container.hour) + ":" + zeroConverter(container.minute) + ":" + zeroConverter(container.second);

        holiday.text = "";
        // Holidays are shown only in calendar 0. Each appears both on day 30 of one month and on
        // day 1 of the next.
        if(container.day == 30 && container.calendar == 0)
        {
            if(container.month == 1) holiday.text = "People are celebrating Midwinter";
            else if(container.month == 4) holiday.text = "People are celebrating Greengrass";
            else if(container.month == 7) holiday.text = "People are celebrating Midsummer";
            else if(container.month == 9) holiday.text = "People are celebrating Highharvesttide";
            else if(container.month == 11) holiday.text = "People are celebrating The Feast of the Moon";
        }
        else if(container.day == 1 && container.calendar == 0)
        {
            if(container.month == 2) holiday.text = "People are celebrating Midwinter";
            else if(container.month == 5) holiday.text = "People are celebrating Greengrass";
            else if(container.month == 8 && !container.isYearFour) holiday.text = "People are celebrating Midsummer";
            else if(container.month == 10) holiday.text = "People are celebrating Highharvesttide";
            else if(container.month == 12) holiday.text = "People are celebrating The Feast of the Moon";
        }
        else  holiday.text = "";
        total.text = "Total time travelled: " + container.totalYears + " years, " + container.totalMonths + " months, " + container.totalDays + " days, " + container.totalHours + " hours, " + container.totalMinutes + " minutes, and " + container.totalSeconds + " seconds.";
    }
}
