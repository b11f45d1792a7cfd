/*
 * Keeps shared settings in PlayerPrefs: the post-processing toggle and the difficulty level, with
 * button sprites that mirror them. Start hands the inspector's animator table to the static fields
 * of PlayerSelection, MinotroScript and PlayerInTheCard, so those classes only see the table after
 * this Start has run. Start also raises the static start flag, which PlayerSelection uses once to
 * reload saved choices. The static key arrays hold each player's up and down keys, indexed by
 * player number.
 */
using UnityEngine;
using UnityEngine.UI;

public class Config : MonoBehaviour
{
    [Header("PostProcess Buttons :")]
    public GameObject PostPButton;
    public GameObject PostPObject;
    public Sprite On;
    public Sprite Off;
    /// <summary>
    /// A stored 0 or a missing key means post-processing is off; 1 means it is on.
    /// </summary>
    string postProcessPref = "PostProcessingTrigger";
    /// <summary>
    /// ConfigMode updates the toggle button sprite and GameMode shows or hides the effect object.
    /// ConfigMode is checked first, so if both are set, only the button changes.
    /// </summary>
    public bool ConfigMode;
    public bool GameMode;

    [Header("Difficulty Buttons :")]
    public GameObject EasyButton, MediumButton, HardButton;
    string difficultPref = "Difficult";
    /// <summary>
    /// These stored values become the divisor in Score, so a lower value speeds time up faster.
    /// </summary>
    const int HardInt = 10, MediumInt = 25, EasyInt = 50;
    /// <summary>
    /// In each array, index 0 is the unselected sprite and index 1 is the selected one.
    /// </summary>
    public Sprite[] Easy, Medium, Hard;

    

    /// <summary>
    /// Each entry holds one controller per colour and is chosen by a player's saved animation
    /// index.
    /// </summary>
    public animObj[] animationsInput = new animObj[10];

    [System.Serializable]
    public class animObj
    {
        public RuntimeAnimatorController red;
        public RuntimeAnimatorController blue;
        public RuntimeAnimatorController yellow;
        public RuntimeAnimatorController pink;
    }

    private void Start()
    {
        PlayerSelection.animations = animationsInput;
        MinotroScript.animations = animationsInput;
        PlayerInTheCard.animations = animationsInput;
        // Tells PlayerSelection to load saved colours and animations on its next Update.
        start = true;

        if (PlayerPrefs.GetInt(postProcessPref) == 0 ) 
        {
            if (ConfigMode) PostPButton.GetComponent<Image>().sprite = Off;
            else if (GameMode) PostPObject.SetActive(false);
        } else {
            if (ConfigMode) PostPButton.GetComponent<Image>().sprite = On;
            else if (GameMode) PostPObject.SetActive(true);
        }
        // If the stored difficulty matches none of the three values, for example when it was never
        // saved, no difficulty sprite is changed.
        if( ConfigMode ) switch (PlayerPrefs.GetInt(difficultPref)) 
            {
                case HardInt:
                    HardButton.GetComponent<Image>().sprite = Hard[1];
                    MediumButton.GetComponent<Image>().sprite = Medium[0];
                    EasyButton.GetComponent<Image>().sprite = Easy[0];
                    break;

                case MediumInt:
                    HardButton.GetComponent<Image>().sprite = Hard[0];
                    MediumButton.GetComponent<Image>().sprite = Medium[1];
                    EasyButton.GetComponent<Image>().sprite = Easy[0];
                    break;

                case EasyInt:
            HardButton.GetComponent<Image>().sprite = Hard[0];
            MediumButton.GetComponent<Image>().sprite = Medium[0];
            EasyButton.GetComponent<Image>().sprite = Easy[1];
                    break;
            }
    }


    /// <summary>
    /// Flips the stored flag between 0 and 1 and updates only the button, not PostPObject.
    /// </summary>
    public void ToggleFX()
    {
        if (PlayerPrefs.GetInt(postProcessPref) == 0)
        {
            PlayerPrefs.SetInt(postProcessPref, 1);
            PostPButton.GetComponent<Image>().sprite = On;
        } else
        {
            PlayerPrefs.SetInt(postProcessPref, 0);
            PostPButton.GetComponent<Image>().sprite = Off;
        }
    }
    public void HardFunction()
    {
        // The sprites are rewritten only when the choice changes, but the preference is written
        // every time.
        if(PlayerPrefs.GetInt(difficultPref) != HardInt )
        {
            HardButton.GetComponent<Image>().sprite = Hard[1];
            MediumButton.GetComponent<Image>().sprite = Medium[0];
            EasyButton.GetComponent<Image>().sprite = Easy[0];
        }
        PlayerPrefs.SetInt(difficultPref, HardInt);
    }
    public void MediumFunction()
    {
        if (PlayerPrefs.GetInt(difficultPref) != MediumInt)
        {
            HardButton.GetComponent<Image>().sprite = Hard[0];
            MediumButton.GetComponent<Image>().sprite = Medium[1];
            EasyButton.GetComponent<Image>().sprite = Easy[0];
        }
        PlayerPrefs.SetInt(difficultPref, MediumInt);
    }
    public void EasyFunction()
    {
        if (PlayerPrefs.GetInt(difficultPref) != EasyInt)
        {
            HardButton.GetComponent<Image>().sprite = Hard[0];
            MediumButton.GetComponent<Image>().sprite = Medium[0];
            EasyButton.GetComponent<Image>().sprite = Easy[1];
        }
        PlayerPrefs.SetInt(difficultPref, EasyInt);
    }

   
    //PlayerMovementos
    public static KeyCode[] UpArr = { KeyCode.W, KeyCode.UpArrow, KeyCode.I, KeyCode.T }; 
    public static KeyCode[] DownArr = { KeyCode.S, KeyCode.DownArrow, KeyCode.K ,KeyCode.G }; 
    /// <summary>
    /// Stays true from Config.Start until PlayerSelection.Update consumes it.
    /// </summary>
    public static bool start = false;
}
