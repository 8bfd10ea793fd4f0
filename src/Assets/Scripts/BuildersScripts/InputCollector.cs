/*
 * Binds one UI InputField to one saved PlayerPrefs value, chosen by primID and secID, and keeps
 * the label beside it up to date. On start it hooks its submit handler to the field and fills the
 * field from storage. When editing ends it parses and saves the text, and every frame it rewrites
 * the label. What the field maps to depends on the active scene's build index: in scene 2 it edits
 * calendar, time and weather settings, and in scene 4 it edits encounter text entries. SubmitValue
 * and LoadValues build the same key for each primID/secID pair, so a saved value reads back into
 * the same field.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InputCollector : MonoBehaviour
{
	/// <summary>
	/// Selects the family of keys. In scene 2, values 1–6 and 8 are per-month numbers, 9–11 are
	/// month names, and 7 is the single current date and weather values. In scene 4, values 1–6 are
	/// encounter lists.
	/// </summary>
	public int primID;
	/// <summary>
	/// Appended to the key as an index: month 1–12, 13 for the extra named entry, or the encounter
	/// slot number. For primID 7 it instead chooses which single value the field holds.
	/// </summary>
	public int secID;
	/// <summary>
	/// Label shown beside the field, rewritten every frame by Update.
	/// </summary>
	public Text desc;

	void Start()
	{
		// Assigning a fresh SubmitEvent replaces any onEndEdit listeners set in the Inspector, so
		// SubmitValue is the only handler left.
		InputField inputField = GetComponent<InputField>();
		InputField.SubmitEvent se = new InputField.SubmitEvent();
		se.AddListener(SubmitValue);
		inputField.onEndEdit = se;
		// Fills the field from PlayerPrefs before any editing; keys never saved show 0 or an empty
		// string.
		LoadValues();
	}
	
	/// <summary>
	/// Runs when editing ends. The raw text is parsed according to the key's type, written, and
	/// then all preferences are flushed to disk by Save at the end.
	/// </summary>
	void SubmitValue(string value)
	{

	if(SceneManager.GetActiveScene().buildIndex == 2)
	{
	// Any int.Parse or float.Parse failure lands in the catch, which reloads the stored value.
	// Typing "abc" therefore leaves the setting unchanged and restores the old text.
	try {
	switch(primID){

	case 1: PlayerPrefs.SetInt("day_lenght_hours_"+secID, int.Parse(value)); break;
	case 2: PlayerPrefs.SetInt("day_lenght_minutes_"+secID, int.Parse(value)); break;
	case 3: PlayerPrefs.SetInt("precipitation_"+secID, int.Parse(value)); break;
	case 4: PlayerPrefs.SetInt("min_temperature_"+secID, int.Parse(value)); break;
	case 5: PlayerPrefs.SetInt("max_temperature_"+secID, int.Parse(value)); break;
	case 6: PlayerPrefs.SetInt("fogginess_"+secID, int.Parse(value)); break;
	case 8: PlayerPrefs.SetInt("random_chance_"+secID, int.Parse(value)); break;

	case 9:
	// Entry 13 of the standard and lunar name columns is stored under a fixed key rather than an
	// indexed one.
	if(secID == 13) PlayerPrefs.SetString("shieldmeet", value);
	else PlayerPrefs.SetString("month_standart_"+secID, value); break;

	case 10: 
	if(secID == 13) PlayerPrefs.SetString("bluemoon", value);
	else PlayerPrefs.SetString("month_lunar_"+secID, value); break;

	case 11: PlayerPrefs.SetString("month_gregorian_"+secID, value); break;

	case 7: 
	switch(secID){

	case 1: PlayerPrefs.SetInt("second", int.Parse(value)); break;
	case 2: PlayerPrefs.SetInt("minute", int.Parse(value)); break;
	case 3: PlayerPrefs.SetInt("hour", int.Parse(value)); break;
	case 4: PlayerPrefs.SetInt("day", int.Parse(value)); break;
	case 5: PlayerPrefs.SetInt("month", int.Parse(value)); break;
	// Year also stores two divisibility flags: 1492 gives is_yearfour 1 and is_yeartwo 1, 1493
	// gives 0 and 0, and 1494 gives 0 and 1.
	case 6: PlayerPrefs.SetInt("year", int.Parse(value));
	PlayerPrefs.SetInt("is_yearfour", int.Parse(value) % 4 == 0 ? 1 : 0);
	PlayerPrefs.SetInt("is_yeartwo", int.Parse(value) % 2 == 0 ? 1 : 0); break;
	// Floats parse with the invariant culture, so a dot is the decimal separator whatever the
	// device locale. LoadValues formats them the same way, so "2.5" saves and reads back as "2.5".
	case 7: PlayerPrefs.SetFloat("moon_day", float.Parse(value, CultureInfo.InvariantCulture)); break;
	case 8: PlayerPrefs.SetFloat("temperature_min", float.Parse(value, CultureInfo.InvariantCulture)); break;
	case 9: PlayerPrefs.SetFloat("temperature_max", float.Parse(value, CultureInfo.InvariantCulture)); break;
	case 10: PlayerPrefs.SetInt("humidity", int.Parse(value)); break;
	case 11: PlayerPrefs.SetFloat("wind_speed", float.Parse(value, CultureInfo.InvariantCulture)); break;
	case 12: PlayerPrefs.SetInt("party_size", int.Parse(value)); break;

		}
	break;

		}
	} catch(System.FormatException) { LoadValues(); }
	}

	// Scene 4 values are kept as raw strings, so no parse and no try block are needed.
	if(SceneManager.GetActiveScene().buildIndex == 4)
	{
	switch(primID){

	case 1: PlayerPrefs.SetString("struct_encounter_"+secID, value); break;
	case 2: PlayerPrefs.SetString("struct_encounter_w_"+secID, value); break;
	case 3: PlayerPrefs.SetString("struct_encounter_m_"+secID, value); break;
	case 4: PlayerPrefs.SetString("encounter_"+secID, value); break;
	case 5: PlayerPrefs.SetString("encounter_w_"+secID, value); break;
	case 6: PlayerPrefs.SetString("encounter_b_"+secID, value); break;
		}
	
	}
	// Runs after either branch, even in other scenes where nothing was set.
	PlayerPrefs.Save();
	}

	/// <summary>
	/// Picks the label every frame, using secID as the row and primID as the column. IDs outside
	/// the cases leave the text as it was.
	/// </summary>
	void Update()
	{
	if(SceneManager.GetActiveScene().buildIndex == 2)
	{
	switch(secID){
	default: break;
	
	case 1:
	switch(primID){
	default: break;
	case 1: desc.text = "January:"; break;
	case 2: desc.text = "January:"; break;
	case 3: desc.text = "January:"; break;
	case 4: desc.text = "January:"; break;
	case 5: desc.text = "January:"; break;
	case 6: desc.text = "January:"; break;
	// primID 7 is not a month column: secID picks which single date or weather value this field
	// holds, so the label names that value.
	case 7: desc.text = "Second:"; break;
	// primID 8 rows are labelled with a named event instead of a month, matching the
	// random_chance_ keys.
	case 8: desc.text = "Moon Eclipse:"; break;
	case 9: desc.text = "Hammer:"; break;
	case 10: desc.text = "The Wolf Moon:"; break;
	case 11: desc.text = "January:"; break;

		}
	break;

	case 2:
	switch(primID){
	default: break;
	case 1: desc.text = "February:"; break;
	case 2: desc.text = "February:"; break;
	case 3: desc.text = "February:"; break;
	case 4: desc.text = "February:"; break;
	case 5: desc.text = "February:"; break;
	case 6: desc.text = "February:"; break;
	case 7: desc.text = "Minute:"; break;
	case 8: desc.text = "P. Sun Eclipse:"; break;
	case 9: desc.text = "Alturiak:"; break;
	case 10: desc.text = "The Snow Moon:"; break;
	case 11: desc.text = "February:"; break;

		}
	break;

	case 3:
	switch(primID){
	default: break;
	case 1: desc.text = "March:"; break;
	case 2: desc.text = "March:"; break;
	case 3: desc.text = "March:"; break;
	case 4: desc.text = "March:"; break;
	case 5: desc.text = "March:"; break;
	case 6: desc.text = "March:"; break;
	case 7: desc.text = "Hour:"; break;
	case 8: desc.text = "F. Sun Eclipse:"; break;
	case 9: desc.text = "Ches:"; break;
	case 10: desc.text = "The Worm Moon:"; break;
	case 11: desc.text = "March:"; break;

		}
	break;

	case 4:
	switch(primID){
	default: break;
	case 1: desc.text = "April:"; break;
	case 2: desc.text = "April:"; break;
	case 3: desc.text = "April:"; break;
	case 4: desc.text = "April:"; break;
	case 5: desc.text = "April:"; break;
	case 6: desc.text = "April:"; break;
	case 7: desc.text = "Day:"; break;
	case 8: desc.text = "Meteor Shower:"; break;
	case 9: desc.text = "Tarsakh:"; break;
	case 10: desc.text = "The Pink Moon:"; break;
	case 11: desc.text = "April:"; break;

		}
	break;

	case 5:
	switch(primID){
	default: break;
	case 1: desc.text = "May:"; break;
	case 2: desc.text = "May:"; break;
	case 3: desc.text = "May:"; break;
	case 4: desc.text = "May:"; break;
	case 5: desc.text = "May:"; break;
	case 6: desc.text = "May:"; break;
	case 7: desc.text = "Month:"; break;
	case 8: desc.text = "Frog Rain:"; break;
	case 9: desc.text = "Mirtul:"; break;
	case 10: desc.text = "The Flower Moon:"; break;
	case 11: desc.text = "May:"; break;

		}
	break;

	case 6:
	switch(primID){
	default: break;
	case 1: desc.text = "June:"; break;
	case 2: desc.text = "June:"; break;
	case 3: desc.text = "June:"; break;
	case 4: desc.text = "June:"; break;
	case 5: desc.text = "June:"; break;
	case 6: desc.text = "June:"; break;
	case 7: desc.text = "Year:"; break;
	case 8: desc.text = "Flood:"; break;
	case 9: desc.text = "Kythorn:"; break;
	case 10: desc.text = "The Strawberry Moon:"; break;
	case 11: desc.text = "June:"; break;

		}
	break;

	case 7:
	switch(primID){
	default: break;
	case 1: desc.text = "July:"; break;
	case 2: desc.text = "July:"; break;
	case 3: desc.text = "July:"; break;
	case 4: desc.text = "July:"; break;
	case 5: desc.text = "July:"; break;
	case 6: desc.text = "July:"; break;
	case 7: desc.text = "Moon Day:"; break;
	case 8: desc.text = "Tornado:"; break;
	case 9: desc.text = "Flamerule:"; break;
	case 10: desc.text = "The Buck Moon:"; break;
	case 11: desc.text = "July:"; break;

		}
	break;

	case 8:
	switch(primID){
	default: break;
	case 1: desc.text = "August:"; break;
	case 2: desc.text = "August:"; break;
	case 3: desc.text = "August:"; break;
	case 4: desc.text = "August:"; break;
	case 5: desc.text = "August:"; break;
	case 6: desc.text = "August:"; break;
	case 7: desc.text = "Min Temperature:"; break;
	case 8: desc.text = "Earthquake:"; break;
	case 9: desc.text = "Eleasis:"; break;
	case 10: desc.text = "The Sturgeon Moon:"; break;
	case 11: desc.text = "August:"; break;

		}
	break;

	case 9:
	switch(primID){
	default: break;
	case 1: desc.text = "September:"; break;
	case 2: desc.text = "September:"; break;
	case 3: desc.text = "September:"; break;
	case 4: desc.text = "September:"; break;
	case 5: desc.text = "September:"; break;
	case 6: desc.text = "September:"; break;
	case 7: desc.text = "Max Temperature:"; break;
	case 8: desc.text = "Tsunami:"; break;
	case 9: desc.text = "Eleint:"; break;
	case 10: desc.text = "The Harvest Moon:"; break;
	case 11: desc.text = "September:"; break;

		}
	break;

	case 10:
	switch(primID){
	default: break;
	case 1: desc.text = "October:"; break;
	case 2: desc.text = "October:"; break;
	case 3: desc.text = "October:"; break;
	case 4: desc.text = "October:"; break;
	case 5: desc.text = "October:"; break;
	case 6: desc.text = "October:"; break;
	case 7: desc.text = "Humidity:"; break;
	case 8: desc.text = "Aurora:"; break;
	case 9: desc.text = "Marpenoth:"; break;
	case 10: desc.text = "The Hunter's Moon:"; break;
	case 11: desc.text = "October:"; break;

		}
	break;

	case 11:
	switch(primID){
	default: break;
	case 1: desc.text = "November:"; break;
	case 2: desc.text = "November:"; break;
	case 3: desc.text = "November:"; break;
	case 4: desc.text = "November:"; break;
	case 5: desc.text = "November:"; break;
	case 6: desc.text = "November:"; break;
	case 7: desc.text = "Wind Speed:"; break;
	case 8: desc.text = "Crimson Fog:"; break;
	case 9: desc.text = "Uktar:"; break;
	case 10: desc.text = "The Beaver Moon:"; break;
	case 11: desc.text = "November:"; break;

		}
	break;

	case 12:
	switch(primID){
	default: break;
	case 1: desc.text = "December:"; break;
	case 2: desc.text = "December:"; break;
	case 3: desc.text = "December:"; break;
	case 4: desc.text = "December:"; break;
	case 5: desc.text = "December:"; break;
	case 6: desc.text = "December:"; break;
	case 7: desc.text = "Party size:"; break;
	case 8: desc.text = "Ethereal Winds:"; break;
	case 9: desc.text = "Nightal:"; break;
	case 10: desc.text = "The Cold Moon:"; break;
	case 11: desc.text = "December:"; break;
		}
	break;

	// Row 13 exists only for the two name columns, matching the fixed shieldmeet and bluemoon
	// keys. Any other primID keeps its previous label.
	case 13:
	switch(primID){
	default: break;
	case 9: desc.text = "Shieldmeet"; break;
	case 10: desc.text = "The Blue Moon"; break;
		}
	break;

		}
	}
	if(SceneManager.GetActiveScene().buildIndex == 4)
	{
	// Encounter rows are simply numbered; for example, secID 3 shows "3.".
	desc.text = secID + ".";
	}
	}

	/// <summary>
	/// Writes the stored value into the field. SubmitValue also calls it to undo unparseable input,
	/// and it is public so other components can refresh the field.
	/// </summary>
	public void LoadValues(){
	if(SceneManager.GetActiveScene().buildIndex == 2)
	{
	switch(primID){
	default: break;

	case 1: GetComponent<InputField>().text = PlayerPrefs.GetInt("day_lenght_hours_"+secID).ToString(); break;
	case 2: GetComponent<InputField>().text = PlayerPrefs.GetInt("day_lenght_minutes_"+secID).ToString(); break;
	case 3: GetComponent<InputField>().text = PlayerPrefs.GetInt("precipitation_"+secID).ToString(); break;
	case 4: GetComponent<InputField>().text = PlayerPrefs.GetInt("min_temperature_"+secID).ToString(); break;
	case 5: GetComponent<InputField>().text = PlayerPrefs.GetInt("max_temperature_"+secID).ToString(); break;
	case 8: GetComponent<InputField>().text = PlayerPrefs.GetInt("random_chance_"+secID).ToString(); break;
	// Fogginess alone has a stored default of 50; the other per-month ints read 0 until saved.
	case 6: GetComponent<InputField>().text = PlayerPrefs.GetInt("fogginess_"+secID, 50).ToString(); break;

	case 9:
	// These defaults equal the labels Update shows for row 13.
	if(secID == 13) GetComponent<InputField>().text = PlayerPrefs.GetString("shieldmeet", "Shieldmeet");
	else GetComponent<InputField>().text = PlayerPrefs.GetString("month_standart_"+secID); break;

	case 10: 
	if(secID == 13) GetComponent<InputField>().text = PlayerPrefs.GetString("bluemoon", "The Blue Moon");
	else GetComponent<InputField>().text = PlayerPrefs.GetString("month_lunar_"+secID); break;
	
	case 11: GetComponent<InputField>().text = PlayerPrefs.GetString("month_gregorian_"+secID); break;

	case 7: 
	switch(secID){
	default: break;

	case 1: GetComponent<InputField>().text = PlayerPrefs.GetInt("second").ToString(); break;
	case 2: GetComponent<InputField>().text = PlayerPrefs.GetInt("minute").ToString(); break;
	case 3: GetComponent<InputField>().text = PlayerPrefs.GetInt("hour").ToString(); break;
	case 4: GetComponent<InputField>().text = PlayerPrefs.GetInt("day").ToString(); break;
	case 5: GetComponent<InputField>().text = PlayerPrefs.GetInt("month").ToString(); break;
	case 6: GetComponent<InputField>().text = PlayerPrefs.GetInt("year").ToString(); break;
	case 7: GetComponent<InputField>().text = PlayerPrefs.GetFloat("moon_day").ToString("G", CultureInfo.InvariantCulture); break;
	case 8: GetComponent<InputField>().text = PlayerPrefs.GetFloat("temperature_min").ToString("G", CultureInfo.InvariantCulture); break;
	case 9: GetComponent<InputField>().text = PlayerPrefs.GetFloat("temperature_max").ToString("G", CultureInfo.InvariantCulture); break;
	case 10: GetComponent<InputField>().text = PlayerPrefs.GetInt("humidity").ToString(); break;
	case 11: GetComponent<InputField>().text = PlayerPrefs.GetFloat("wind_speed").ToString("G", CultureInfo.InvariantCulture); break;
	case 12: GetComponent<InputField>().text = PlayerPrefs.GetInt("party_size").ToString(); break;

		}
	break;

		}
	}

	if(SceneManager.GetActiveScene().buildIndex == 4)
	{
	// Only the first encounter_amount_<primID> slots are editable. With an amount of 3, slots 1–3
	// load their text and slots 4 and up are disabled and blanked. An unset amount reads 0, which
	// disables every slot of that list.
	if(secID<=PlayerPrefs.GetInt("encounter_amount_"+primID))
	{
	GetComponent<InputField>().interactable = true;
	switch(primID){

	case 1: GetComponent<InputField>().text = PlayerPrefs.GetString("struct_encounter_"+secID); break;
	case 2: GetComponent<InputField>().text = PlayerPrefs.GetString("struct_encounter_w_"+secID); break;
	case 3: GetComponent<InputField>().text = PlayerPrefs.GetString("struct_encounter_m_"+secID); break;
	case 4: GetComponent<InputField>().text = PlayerPrefs.GetString("encounter_"+secID); break;
	case 5: GetComponent<InputField>().text = PlayerPrefs.GetString("encounter_w_"+secID); break;
	case 6: GetComponent<InputField>().text = PlayerPrefs.GetString("encounter_b_"+secID); break;
		}
	}
	else
	{
	// Clearing the text hides any string still stored for a slot beyond the current amount; the
	// value in PlayerPrefs itself is left in place.
	GetComponent<InputField>().interactable = false;
	GetComponent<InputField>().text = "";
	}
	}
	}

}
