/*
 * Generates random encounter text on demand from tables stored in PlayerPrefs. While the party is
 * outside, each MakeEncounter call advances two counters: encMod on every call, and strMod only
 * when travelling. When a counter reaches its PlayerPrefs threshold, encounter or
 * structuralEncounter rolls, resets that counter and returns text. MakeEncounter joins the results
 * into one sentence. Update copies the two toggles into the bools every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class EncounterMaker : MonoBehaviour
{
    public Text text;
    public int strMod;
    public int encMod;
    public Toggle traveller;
    public bool  isTravelling = true;
    public Toggle outsider;
    public bool isOutside = true;
    /// <summary>
    /// With N = encounter_amount_1, the roll is 1 to N+6. A roll of 1..N picks a numbered
    /// structure, N+1 a weird one (or fixed text when generate_weird_str is 0), N+2 one from the m
    /// table, and N+3..N+6 gives nothing. With N = 4, four rolls in ten return empty. The prefix
    /// depends on whether encounter text is already in the field, so this is called after
    /// encounter.
    /// </summary>
    string structuralEncounter()
    {
        int number = 0;
        // Resetting strMod restarts the count toward the next structural roll.
        strMod = 0;
        number = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_1") + 7);
        if(text.text == "")
        {
            if(number <= PlayerPrefs.GetInt("encounter_amount_1") + 2)
            {
                if(number == PlayerPrefs.GetInt("encounter_amount_1") + 2)
                {
                    int m = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_3") + 1);
                    return "Party is " + PlayerPrefs.GetString("struct_encounter_m_" + m);
                }
                else if(number == PlayerPrefs.GetInt("encounter_amount_1") + 1)
                {
                    if(PlayerPrefs.GetInt("generate_weird_str", 1) == 1)
                    {
                        int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_2") + 1);
                        return "Party is " + PlayerPrefs.GetString("struct_encounter_w_" + w);
                    } 
                    return "Party is near something weird";
                }
                else return "Party is " + PlayerPrefs.GetString("struct_encounter_" + number);
            }
        }
        else
        {
            if(number <= PlayerPrefs.GetInt("encounter_amount_1") + 2)
            {
                if(number == PlayerPrefs.GetInt("encounter_amount_1") + 2)
                {
                    int m = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_3") + 1);
                    return " " + PlayerPrefs.GetString("struct_encounter_m_" + m);
                }
                else if(number == PlayerPrefs.GetInt("encounter_amount_1") + 1)
                {
                    if(PlayerPrefs.GetInt("generate_weird_str", 1) == 1)
                    {
                        int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_2") + 1);
                        return " " + PlayerPrefs.GetString("struct_encounter_w_" + w);
                    } 
                    return " near something weird";
                }
                else return " " + PlayerPrefs.GetString("struct_encounter_" + number);
            }
        }
        return "";
    }
    /// <summary>
    /// Makes two independent rolls, each a hit only on 6 out of 0..11, so about 1 in 12. With N =
    /// encounter_amount_4 and weird generation on, the table index runs 1..N+2: N+2 picks a weird
    /// encounter, N+1 one from the b table, and 1..N a numbered one. With generate_weird_enc at 0
    /// the range stops at N+1, so the weird table is never chosen.
    /// </summary>
    string encounter()
    {
        int number = 0;
        string text = "";
        encMod = 0;
        number = Random.Range(0, 12); 
        if(number == 6)
        {
            // MakeEncounter empties the UI text just before calling this, so the first roll starts
            // a new sentence.
            if(this.text.text == "")
            {
                int enc = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_4") + 2 + PlayerPrefs.GetInt("generate_weird_enc", 1));
                if(enc == PlayerPrefs.GetInt("encounter_amount_4") + 2 && PlayerPrefs.GetInt("generate_weird_enc", 1) == 1)
                {
                    int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_5") + 1);
                    text = "Party encountered " + PlayerPrefs.GetString("encounter_w_" + w);
                }
                else if (enc == PlayerPrefs.GetInt("encounter_amount_4") + 1)
                {
                    int b = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_6") + 1);
                    text = "Party encountered " + PlayerPrefs.GetString("encounter_b_" + b);
                }
                else text = "Party encountered " + PlayerPrefs.GetString("encounter_" + enc);
            }
            else
            {
                int enc = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_4") + 2 + PlayerPrefs.GetInt("generate_weird_enc", 1));
                if(enc == PlayerPrefs.GetInt("encounter_amount_4") + 2 && PlayerPrefs.GetInt("generate_weird_enc", 1) == 1)
                {
                    int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_5") + 1);
                    text += "and " + PlayerPrefs.GetString("encounter_w_" + w);
                }
                else if (enc == PlayerPrefs.GetInt("encounter_amount_4") + 1)
                {
                    int b = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_6") + 1);
                    text += " and " + PlayerPrefs.GetString("encounter_b_" + b);
                }
                else text += " and " + PlayerPrefs.GetString("encounter_" + enc);
            }   
        }
        // The second roll checks the local text, so a second hit after a first is joined with "
        // and ".
        number = Random.Range(0, 12);
        if(number == 6)
        {
            if(text == "")
            {
                int enc = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_4") + 2 + PlayerPrefs.GetInt("generate_weird_enc", 1));
                if(enc == PlayerPrefs.GetInt("encounter_amount_4") + 2 && PlayerPrefs.GetInt("generate_weird_enc", 1) == 1)
                {
                    int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_5") + 1);
                    text = "Party encountered " + PlayerPrefs.GetString("encounter_w_" + w);
                }
                else if (enc == PlayerPrefs.GetInt("encounter_amount_4") + 1)
                {
                    int b = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_6") + 1);
                    text = "Party encountered " + PlayerPrefs.GetString("encounter_b_" + b);
                }
                else text = "Party encountered " + PlayerPrefs.GetString("encounter_" + enc);
            }
            else
            {
                int enc = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_4") + 2 + PlayerPrefs.GetInt("generate_weird_enc", 1));
                if(enc == PlayerPrefs.GetInt("encounter_amount_4") + 2 && PlayerPrefs.GetInt("generate_weird_enc", 1) == 1)
                {
                    int w = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_5") + 1);
                    text += " and " + PlayerPrefs.GetString("encounter_w_" + w);
                }
                else if (enc == PlayerPrefs.GetInt("encounter_amount_4") + 1)
                {
                    int b = Random.Range(1, PlayerPrefs.GetInt("encounter_amount_6") + 1);
                    text += " and " + PlayerPrefs.GetString("encounter_b_" + b);
                }
                else text += " and " + PlayerPrefs.GetString("encounter_" + enc);
            }
        }
        return text;
    }
    /// <summary>
    /// Example: with nor_enc_hours at 3, every third call while outside makes an encounter roll.
    /// Calls while inside leave both counters unchanged.
    /// </summary>
    public void MakeEncounter()
    {
        Debug.Log("Initiating encounter...");
        text.text = "";
        if(isOutside)
        {
            encMod += 1;
            if(isTravelling) strMod += 1;
            // The roll fires only when the count equals the threshold exactly, and the called
            // method resets the counter to 0.
            if(encMod == PlayerPrefs.GetInt("nor_enc_hours")) text.text = encounter();
            if(isTravelling && strMod == PlayerPrefs.GetInt("str_enc_hours")) text.text += structuralEncounter();
            // The full stop is added only when some text was produced, so an empty result leaves
            // the field blank.
            if(text.text != "") text.text += ".";
            Debug.Log("Made encounter");
        }
        else text.text = "";
    }   
    void Update()
    {
        // The toggles are read every frame, so MakeEncounter always sees their current state.
        isTravelling = traveller.isOn;
        isOutside = outsider.isOn;
    }    
}
