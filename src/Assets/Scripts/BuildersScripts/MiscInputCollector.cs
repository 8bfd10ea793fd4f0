/*
 * Edits one of three integer encounter settings through a UI InputField: structural hours, normal
 * hours, or, when amount is set, the entry count of encounter list id. Submitting parses and saves
 * the value, and text that fails to parse reloads the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiscInputCollector : MonoBehaviour
{
	public bool structural;
	public bool amount;
	public int id;

	public OptionConfigurer options;

	void Start()
	{
		InputField inputField = GetComponent<InputField>();
		InputField.SubmitEvent se = new InputField.SubmitEvent();
		se.AddListener(SubmitValue);
		inputField.onEndEdit = se;

		LoadValues();
	}
	
	void SubmitValue(string value)
	{
		try {
		if(!amount)
		{
		if(structural) PlayerPrefs.SetInt("str_enc_hours", int.Parse(value));
		else PlayerPrefs.SetInt("nor_enc_hours", int.Parse(value));
		PlayerPrefs.Save();
		}
		else
		{
		// Out-of-range counts are clamped and written back into the field before being saved and
		// passed to options.ReloadValues. For example, "20" becomes "16" and "-3" becomes "0".
		GetComponent<InputField>().text = Mathf.Clamp(int.Parse(value), 0, 16).ToString();
		PlayerPrefs.SetInt("encounter_amount_"+id, int.Parse(GetComponent<InputField>().text));
		PlayerPrefs.Save();
		options.ReloadValues(id);
		}
		} catch(System.FormatException) { LoadValues(); }
	}

	public void LoadValues(){
		if(!amount)
		{
		if(structural) GetComponent<InputField>().text = PlayerPrefs.GetInt("str_enc_hours", 2).ToString();
		else GetComponent<InputField>().text = PlayerPrefs.GetInt("nor_enc_hours", 1).ToString();
		}

		else GetComponent<InputField>().text = PlayerPrefs.GetInt("encounter_amount_"+id).ToString();
	}

}
