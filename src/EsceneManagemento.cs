/*
 * Handles scene navigation: it loads scenes whose names are set in the inspector, toggles an exit
 * confirmation canvas and can clear all PlayerPrefs. Before loading a player-count scene, the
 * Plays methods write one flag per player slot (0 means in play, 1 means empty), plus the number
 * of UI cards. MinotroScript and PlayerCardUI read those values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class EsceneManagemento : MonoBehaviour
{
    /// <summary>
    /// Tracks canvasExit's visibility; this assumes the canvas starts hidden.
    /// </summary>
    bool exitCanvasHidden = true;
    public string Play;
    public string Options;
    public string Menu;
    public string Store;
    public string Achievement;
    public bool escToExitMenu;
    public bool escToExitGame;
    public GameObject canvasExit;

    public string players1;
    public string players2;
    public string players3;
    public string players4;

    public string game;

    public int number;

    private void Update()
    {
        if (escToExitMenu)
        {
            // GetKey fires on every frame the key is held, which suits a one-way scene load. The
            // exit canvas uses GetKeyDown because a held key would toggle it on every frame.
            if (Input.GetKey("escape"))
            {
                esceneMenu();
            }
        }

        if (escToExitGame)
        {
            if (Input.GetKeyDown("escape"))
            {
                ExitCanvas();
            }
        }
    }

    public void esceneMenu()
    {
        SceneManager.LoadScene(Menu);
    }

    public void restartButton()
    {
        SceneManager.LoadScene(game);
    }
    public void ExitGame()

    {
        Application.Quit();
    }

    /// <summary>
    /// Button strings that match no case do nothing.
    /// </summary>
    public void ButtonFunc(string button)
    {
        switch (button)
        {
            case "PlayScene":
                SceneManager.LoadScene(Play);
                break;

            case "OptionsScene":
                SceneManager.LoadScene(Options);
                break;

            case "StoreScene":
                SceneManager.LoadScene(Store);
                break;

            case "AchievementsScene":
                SceneManager.LoadScene(Achievement);
                break;

            case "Quit":
                ExitCanvas();
                break;
        }
    }
    public void ExitCanvas()
    {

        if (exitCanvasHidden)
        {
            canvasExit.SetActive(true);
            exitCanvasHidden = false;
        }
        else
        {
            canvasExit.SetActive(false);
            exitCanvasHidden = true;
        }

    }
    /// <summary>
    /// Deletes every preference, including difficulty, post-processing and the players' colour and
    /// animation choices.
    /// </summary>
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
        esceneMenu();
    }

    /// <summary>
    /// For example, Plays1 leaves only slot 1 active; MinotroScript destroys the players in slots 2
    /// to 4 and counts them as already dead.
    /// </summary>
    public void Plays1()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 1);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 1);
        SceneManager.LoadScene(players1);
    }

    public void Plays2()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 2);
        SceneManager.LoadScene(players2);
    }

    public void Plays3()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 3);
        SceneManager.LoadScene(players3);
    }

    public void Plays4()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 0);
        PlayerPrefs.SetInt("UIcardAmount", 4);
        SceneManager.LoadScene(players4);
    }

    public void EnterGame()
    {
        SceneManager.LoadScene(game);
    }


}
