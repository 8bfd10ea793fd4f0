/*
 * Drives a paged tutorial screen: the page number chooses the body text, illustration and the
 * state of the previous and next buttons, and Escape opens or closes a menu. Start sets the page
 * to 1. Update then re-applies the content for the current page on every frame. TurnPage, called
 * from outside, only shifts the page number, so the next Update shows the new page.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GameObject menu;
    /// <summary>
    /// Expected range is 1 to 5; only those values have a case in Update.
    /// </summary>
    public int page;
    public Text text;
    public Text pageNumber;
    public Image image;
    public GameObject prevButton;
    public GameObject nextButton;
    /// <summary>
    /// Sized for five slides, but slides are not in page order: pages 3, 4 and 5 use elements 4, 2
    /// and 3.
    /// </summary>
    public Sprite[] images = new Sprite[5];

    // Start is called before the first frame update
    void Start()
    {
        // Runs before the first Update, so page 1's content is applied on the first frame.
        page = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // `!menu.activeSelf == true` reads as "menu is inactive", so the two branches cover both
        // states. The else-if ensures one key press flips the menu once rather than opening and
        // closing it in the same frame.
        if (Input.GetKeyDown(KeyCode.Escape) && !menu.activeSelf == true)
        {
            menu.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && menu.activeSelf == true)
        {
            menu.SetActive(false);
        }

        // Content is reassigned every frame rather than only on change, so it always matches the
        // current page, whoever set it.
        switch (page)
        {
            case 1:
                // Hiding the previous button on page 1 keeps TurnPage(false) from being reachable
                // below 1 through that button.
                prevButton.SetActive(false);
                text.text = "To begin your adventure with DM's Handtools you should learn a few things. First things first, to open the menu, press \"ESC\". There you can return to the main menu, open up the configuration, check out this tutorial or exit the game. \n <b><color=#ff0000ff>Note that this popup menu will not appear in main menu.</color></b> \n \nSo, now we have this out of the way, lets get to the description of each scene: \n<color=#ffa500ff>Main menu</color> - here you can access all other scenes. \n<color=#ffa500ff>Configuration</color> - here you can customize your experience with DM's Handtools. \n<color=#ffa500ff>Tutorial</color> - this scene, where you can learn how to use this program. \n<color=#ffa500ff>Adventure</color> - here is the core and the actual useful part of DM's Handtools.";
                image.sprite = images[0];
                break;
            case 2:
                // Page 2 re-shows the previous button after it was hidden on page 1. Page 3
                // touches neither button and relies on pages 2 and 4 having set them.
                prevButton.SetActive(true);
                text.text = "First of all, you should check out configuration. Here you should enter the data from graphs. Which data to enter and how to do it is explained in configuration\"s tooltip.Data for entering you can get from a lot of sources, such as, for example, Google, by typing \"location monthly temperature\". \n <color=#ffa500ff> Temperature, rainfall and daylight values should be entered as an integer. </color> \n \nThere you can also change the values for you campaign and chances for random events. More features coming! \n \n<color=#ff0000ff>Note that all changes you make here are automatically saved and can't be undone</color>";
                image.sprite = images[1];
                break;
            case 3:
                text.text = "If you want encounters in your campaign, you should see the \"Encounters\" configuration tab.\nThere you can find a bunch of buttons which represent each type of encounters - structures, weird locales, monuments, encounters, weird encounters, and bands. In structures and encounters, you can set the intervals between randomizing. In weird structures and weird encounters you can turn off the weird encounters overall. In every section, there is a number of entries which can be edited. Change it, if you want more or less entries in your game.\n\nDon't feel creative coming up with encounter names? No problem! A bunch of encounters is added by default, so you can jump straight in! \n\n<color=#ff0000ff>Note that all changes you make here are automatically saved and can't be undone</color>";
                image.sprite = images[4];
                break;
            case 4:
                // Re-shows the next button when stepping back from page 5, where it was hidden.
                nextButton.SetActive(true);
                text.text = "Now that we have options out of the way, lets learn how to actually use the Handtools. When you open your main scene, you will be greeted with a popup which allows you to load your last progress. As stated earlier, you can open menu with \"ESC\", there you can navigate and exit the program. When you maneuver between the scenes popups will appear to save and load, otherwise you can do it manually, pressing respectively \"S\" and \"L\". You can change the amount of food and water using \"Z\" or \"C\" for removing one or \"X\" or \"V\" for setting the value to 0.\n \nTo advance time you use keys from q-i. \n<color=#ffa500ff>Q</color> - 6 seconds \n<color=#ffa500ff>W</color> - 1 minute \n<color=#ffa500ff>E</color> - 10 minutes \n<color=#ffa500ff>R</color> - 1 hour \n<color=#ffa500ff>T</color> - 4 hours \n<color=#ffa500ff>Y</color> - 1 day \n<color=#ffa500ff>U</color> - 1 month \n<color=#ffa500ff>I</color> - 1 year";
                image.sprite = images[2];
                break;
            case 5:
                // Hiding the next button on the last page keeps the button path from reaching page
                // 6, which has no case.
                nextButton.SetActive(false);
                text.text = "At the top you can see today\"s date and time. Just under it appear holidays. At the left sunrise and sunset hours are shown, and at the right - moon phase. Under it there is a window which shows current weather, temperature, wind speed, visibility and humidity. Under the sunset and sunrise random encounters show up. Underneath them there are toggles to generate structural and normal encounters and total time travelled.\n \n In the middle there is a dice roller. To use it enter the dice amount in the left field and dice sides in the right one. Then press the \"roll\" button and the result will pop up. \n \nNow you have the knowledge to operate the DM's Handtools. For any suggestioms or questions, please contact me at <color=#ffa500ff>contact@mailhost.example</color>";
                image.sprite = images[3];
                break;
        }

        // Shows the raw page value, so an out-of-range page would still be displayed as a number.
        pageNumber.text = page.ToString();
    }

    /// <summary>
    /// Moves one page forward when true and one page back when false, with no bounds check. Staying
    /// within 1 to 5 depends on the button visibility set in Update. Example: on page 4,
    /// TurnPage(true) gives 5, and the next frame hides the next button.
    /// </summary>
    public void TurnPage(bool forward)
    {
        if (forward == true)
        {
            page++;
        }
        else
        {
            page--;
        }
    }
}
