/*
 * Tracks a party's daily food and water needs and reports shortages. When changeDay becomes true,
 * SetFood records unspent rations and water as hungry and thirsty members, then resets both needs
 * to party_size, doubling water when the minimum temperature is 25 or more. hasSet stops this from
 * repeating until changeDay goes false again. Z and C use one ration or gallon, and X and V use
 * all of them.
 */
using UnityEngine;
using UnityEngine.UI;
public class FoodWater : MonoBehaviour
{
    public MainContainer container;
    public Text text;
    public int foodAmount;
    public int waterAmount;
    public int foodLeft;
    public int waterLeft;
    public bool hasSet;
    public bool changeDay;
    public bool waterDoubled;
    void Start()
    {
        SetFood();
    }
    void Update()
    {
        SetFood();
        if(Input.GetKeyDown(KeyCode.Z))
        {
            if(foodAmount > 0) foodAmount--;
        }
        if(Input.GetKeyDown(KeyCode.X)) foodAmount = 0;
        if(Input.GetKeyDown(KeyCode.C))
        {
            if(waterAmount > 0) waterAmount--;
        }
        if(Input.GetKeyDown(KeyCode.V)) waterAmount = 0;
    }
    void SetFood()
    {
        if(changeDay && !hasSet)
        {
            foodLeft = foodAmount;
            // Halving turns leftover gallons on a doubled day back into members: 6 gallons left
            // for a party of 3 means 3 thirsty.
            waterLeft = waterDoubled ? waterAmount / 2 : waterAmount;
            foodAmount = PlayerPrefs.GetInt("party_size", 0);
            waterAmount = PlayerPrefs.GetInt("party_size", 0);
            waterDoubled = container.temperatureMin >= 25;
            if(waterDoubled) waterAmount *= 2;
            hasSet = true;
        }
        if(!changeDay) hasSet = false;
        if(foodAmount != 0 || waterAmount != 0) 
        {
            text.text = "Party needs to use " + foodAmount + " rations of food and " + waterAmount + " gallons of water.";
        }
        if(foodLeft != 0) text.text += "\n" + foodLeft + " party member(s) suffer from hunger";
        if(waterLeft != 0) text.text += "\n" + waterLeft + " party member(s) suffer from thirst";
        // When nothing more is needed, the whole text is cleared, including the shortage lines.
        if(foodAmount == 0 && waterAmount == 0) text.text = "";
    }
}
