/*
 * Runs a yes/no confirmation panel whose meaning depends on an id. PopUpEnable shows the panel and
 * stores the id, Update writes the matching question each frame, and SetCheck records the answer
 * for Update to act on. Id 0 asks about quitting and on yes chains to id 1, which quits with or
 * without saving. Id 2 loads a session, and ids 3, 4 and 5 optionally save, then load scenes 0, 2
 * and 3. A second panel, menu, is only shown, hidden and queried here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PopUp : MonoBehaviour
{
    public GameObject pp, menu;
    public Text desc;
    public Saver save;
    public SceneLoader loader;
    private int id;
    /// <summary>
    /// check marks an answer not yet handled. Each handled case clears it so the action runs once,
    /// while accepted keeps the last answer.
    /// </summary>
    private bool accepted, check;

    public bool isPopUpMenuEnabled()
    {
        return menu.activeSelf;
    }

    public bool isPopUpEnabled()
    {
        return pp.activeSelf;
    }

    public void PopUpEnable(int entryID)
    {
        pp.SetActive(true);
        id = entryID;
    }

    public void PopUpMenuEnable()
    {
        menu.SetActive(true);
    }

    public void PopUpMenuDisable()
    {
        menu.SetActive(false);
    }

    public void PopUpDisable()
    {
        pp.SetActive(false);
    }

    /// <summary>
    /// Receives the user's choice; the matching action runs in the next Update, not here.
    /// </summary>
    public void SetCheck(bool acc)
    {
        check = true;
        accepted = acc;
    }

    void Update()
    {
        // The question is refreshed only while the panel is visible, and ids 3 to 5 share one
        // question.
        if(pp.activeSelf)
        {
            switch(id)
            {
                case 0:
                    desc.text = "Are you sure you want to quit?";
                break;
                case 1:
                    desc.text = "Do you want to save before quitting?";
                break;
                case 2:
                    desc.text = "Do you want to load previous session?";
                break;
                case 3:
                case 4:
                case 5:
                    desc.text = "Do you want to save?";
                break; 
            }
        }

        if(accepted && check)
        {
            switch(id)
            {
                // Accepting id 0 does not quit. It reuses the open panel as id 1, whose text
                // changes on the next frame, and then waits for a fresh SetCheck.
                case 0:
                    check = false;
                    PopUpEnable(1);
                break;
                case 1:
                    check = false;
                    Debug.Log("Saving and quitting...");
                    save.Save();
                    // Save runs first because nothing executes after Application.Quit, which is
                    // ignored in the editor.
                    Application.Quit();
                break;
                case 2:
                    check = false;
                    save.Load();
                    pp.SetActive(false);
                break;
                case 3:
                    check = false;
                    save.Save();
                    loader.LoadScene(0);
                break;
                case 4:
                    check = false;
                    save.Save();
                    loader.LoadScene(2);
                break;
                case 5:
                    check = false;
                    save.Save();
                    loader.LoadScene(3);
                break;
            }
        }
        else if(!accepted && check)
        {
            switch(id)
            {
                // On decline, ids 0 and 2 just close the panel, id 1 quits without saving, and ids
                // 3 to 5 change scene without saving.
                case 0:
                    check = false;
                    pp.SetActive(false);
                break;
                case 1:
                    check = false;
                    Debug.Log("Quitting...");
                    Application.Quit();
                break;
                case 2:
                    check = false;
                    pp.SetActive(false);
                break;
                case 3:
                    check = false;
                    loader.LoadScene(0);
                break;
                case 4:
                    check = false;
                    loader.LoadScene(2);
                break;
                case 5:
                    check = false;
                    loader.LoadScene(3);
                break;
            }
        }
    }
}
