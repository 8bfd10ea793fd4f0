/*
 * Shows the day's sunrise and sunset times from MainContainer values, and offers lookups for day
 * length and monthly precipitation stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class DayMaker : MonoBehaviour
{
    public MainContainer container;
    public DateMaker dateMaker;
    public Text text;
    public int dayLength(bool hour, int month)
    {
        if(hour) return PlayerPrefs.GetInt("day_lenght_hours_" + month);
        return PlayerPrefs.GetInt("day_lenght_minutes_" + month);
    }
    public float fall()
    {
        // Spreads a month's stored precipitation over 30 days; a stored 15 gives 0.5.
        return PlayerPrefs.GetInt("precipitation_" + container.month) / 30f;
    }
    void Update()
    {
        // Minutes are clamped after rounding, so 59.6 shows as 59 rather than 60. Hours are only
        // rounded.
        text.text = "Sunrise is on " + dateMaker.zeroConverter(Mathf.RoundToInt(container.sunriseHours)) + ":" + dateMaker.zeroConverter(Mathf.Clamp(Mathf.RoundToInt(container.sunriseMinutes), 0, 59)) + "\nSunset is on " + dateMaker.zeroConverter(Mathf.RoundToInt(container.sunsetHours)) + ":" + dateMaker.zeroConverter(Mathf.Clamp(Mathf.RoundToInt(container.sunsetMinutes), 0, 59));
    }
}
