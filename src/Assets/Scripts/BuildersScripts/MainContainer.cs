/*
 * Shared state with no logic: current date, running totals, weather figures and moon values, all
 * held as public fields for other components to read and write.
 */
using UnityEngine;

public class MainContainer : MonoBehaviour
{
	//Date and Time
	public int second;
	public int minute;
	public int hour;
	public int day;
	public int month;
	public int year;
	public bool isYearFour;
	public bool isYearTwo;
	public int calendar;

	//Totals
	public int totalSeconds;
	public int totalMinutes;
	public int totalHours;
	public int totalDays;
	public int totalMonths;
	public int totalYears;

	//Weather variables
	public int coldSpeedKnots;
	public int warmSpeedKnots;
	public int centerAngle;
	public float frontDiameter;
	public float temperatureMin;
	public float temperatureMax;
	public int humidity;
	public float visibility;
	public float windSpeed;
	public string clouds;
	public int fall;
	public float sunriseHours;
	public float sunriseMinutes;
	public float sunsetHours;
	public float sunsetMinutes;
	public int randomEvents;

	//Moon
	public int moonPhase;
	/// <summary>
	/// Day within the moon cycle, which MoonMaker buckets into moonPhase. For example, 15.2 falls
	/// in [15,16) and becomes 4, the full moon.
	/// </summary>
	public float moonDay;
	public int moonHour;

}
