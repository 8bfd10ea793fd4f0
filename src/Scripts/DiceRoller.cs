/*
 * Rolls the number of dice entered in one input field, with the side count from another, and shows
 * the sum.
 */
using UnityEngine;
using UnityEngine.UI;
public class DiceRoller : MonoBehaviour
{
   public Text text;
   public int amount;
   public int sides;
   public InputField amountIn;
   public InputField sidesIn;
   void Start()
   {
        var submitAmount = new InputField.SubmitEvent();
        var submitSides = new InputField.SubmitEvent();
        submitAmount.AddListener(SubmitAmount);
        submitSides.AddListener(SubmitSides);
        // Values are parsed when editing ends, and non-numeric text is replaced by the last
        // accepted value.
        amountIn.onEndEdit = submitAmount;
        sidesIn.onEndEdit = submitSides;
   }
   void SubmitAmount(string value)
    {
        try { this.amount = int.Parse(value); } catch(System.FormatException) { amountIn.text = amount.ToString(); }
    }
    void SubmitSides(string value)
    {
        try { this.sides = int.Parse(value); } catch(System.FormatException) { sidesIn.text = sides.ToString(); }
    }
   public void Roll()
   {
        int result = 0;
        // Integer Random.Range excludes its upper bound, so each die gives 1 to sides. An amount
        // of 0 or less gives 0.
        for(int i = 0; i < amount; i++) result += Random.Range(0, sides) + 1;
        text.text = result.ToString();
   }
}
