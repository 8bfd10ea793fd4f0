/*
 * Each frame turns the container's moonDay into a phase index 0–7, then shows the matching sprite
 * and name. SetPhase must run first, because both the sprite lookup and the text read the
 * moonPhase it writes.
 */
using UnityEngine;
using UnityEngine.UI;


public class MoonMaker : MonoBehaviour
{
	/// <summary>
	/// Must hold eight sprites in the same order as phaseText's names, since moonPhase indexes it
	/// directly.
	/// </summary>
	public Sprite[] moonSprites = new Sprite[8];
	public MainContainer container;
	public Text moonPhase;
	public Image moonImage;


	void Update(){
	SetPhase();
	moonImage.sprite = moonSprites[container.moonPhase];
	moonPhase.text = phaseText(container.moonPhase);
	}

	public string phaseText(int phase){
	switch(phase){
	case 0: return "New Moon";
	case 1: return "Waxing Crescent";
	case 2: return "First Quarter";
	case 3: return "Waxing Gibbous";
	case 4: return "Full Moon";
	case 5: return "Waning Gibbous";
	case 6: return "Last Quarter";
	case 7: return "Waning Crescent";
	default: return "";
	}
	}

	private void SetPhase(){

	// Principal phases get one-day windows and the in-between phases fill the gaps. For example,
	// 7.9 gives 2 (First Quarter), 10 gives 3 (Waxing Gibbous), and any value below 1 gives 0.
	if(container.moonDay < 1) container.moonPhase = 0;
	else if(container.moonDay >= 1 && container.moonDay < 7.5) container.moonPhase = 1;
	else if(container.moonDay >= 7.5 && container.moonDay < 8.5) container.moonPhase = 2;
	else if(container.moonDay >= 8.5 && container.moonDay < 15) container.moonPhase = 3;
	else if(container.moonDay >= 15 && container.moonDay < 16) container.moonPhase = 4;
	else if(container.moonDay >= 16 && container.moonDay < 22.5) container.moonPhase = 5;
	else if(container.moonDay >= 22.5 && container.moonDay < 23.5) container.moonPhase = 6;
	else if(container.moonDay >= 22.5 && container.moonDay < 30) container.moonPhase = 7;
	}
}
