/*
 * Lets each player cycle through colours and animation sets, previewing the choices on an animator
 * and an image. Save writes them to the per-player preference keys. The first Update after
 * Config.Start loads saved choices once, then clears Config.start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour
{

    public Sprite[] colors;
    public int numberOfPlayers;
    public Image[] color;
    public Animator[] anim;
    public int[] colour, animatium;
    public string[] PlayerPrefAnimation; 
    public string[] PlayerPrefColor;
    /// <summary>
    /// Config.Start replaces this with its inspector array, whose length sets how far animation
    /// indices cycle.
    /// </summary>
    public static Config.animObj[] animations = new Config.animObj[10];

    public void Update()
    {
        if (Config.start)
        {
            // Every per-player array must have at least numberOfPlayers entries.
            for (int i = numberOfPlayers - 1; i > -1; i--)
            {

                colour[i] = PlayerPrefs.GetInt(PlayerPrefColor[i]);
                animatium[i] = PlayerPrefs.GetInt(PlayerPrefAnimation[i]);
                color[i].sprite = colors[colour[i]];
                Set(i);

            }
            Config.start = false;
        }
        
    }


    public void PlusColor(int numberPlayer)
    {

        // Wraps from the last colour to 0; with four sprites, index 3 goes to 0.
        if (colour[numberPlayer] == (colors.Length - 1))
        {

            colour[numberPlayer] = 0;

        }
        else
        {

            colour[numberPlayer] = colour[numberPlayer] + 1;

        }
        color[numberPlayer].sprite = colors[colour[numberPlayer]];
        Set(numberPlayer);
    }

    public void NegativeColor(int numberPlayer)
    {

        if (colour[numberPlayer] == 0)
        {
            // Wraps from 0 to the last colour.
            colour[numberPlayer] = (colors.Length - 1);

        }
        else
        {
            colour[numberPlayer] = colour[numberPlayer] - 1;

        }
        color[numberPlayer].sprite = colors[colour[numberPlayer]];
        Set(numberPlayer);
    }

    public void PlusAnim(int numberPlayer)
    {

        // Wraps over the animation table; with Config's 10 entries, index 9 goes to 0.
        if (animatium[numberPlayer] == (animations.Length - 1))
        {

            animatium[numberPlayer] = 0;

        }
        else
        {

            animatium[numberPlayer] = animatium[numberPlayer] + 1;

        }

        Set(numberPlayer);


    }

    public void NegativeAnim(int numberPlayer)
    {

        if (animatium[numberPlayer] == 0)
        {
            animatium[numberPlayer] = (animations.Length - 1);
        }
        else
        {
            animatium[numberPlayer] = animatium[numberPlayer] - 1;
        }
        Set(numberPlayer);

    }

    void Set (int number)
    {
        // A colour index above 3 leaves the previous controller in place.
        switch (colour[number])
        {

            case 0:

                anim[number].runtimeAnimatorController = animations[animatium[number]].red;
                // Walking is set so the preview plays its walk animation.
                anim[number].SetBool("Walking", true);
                break;

            case 1:

                anim[number].runtimeAnimatorController = animations[animatium[number]].yellow;
                anim[number].SetBool("Walking", true);
                break;

            case 2:
                anim[number].runtimeAnimatorController = animations[animatium[number]].blue;
                anim[number].SetBool("Walking", true);
                break;

            case 3:

                anim[number].runtimeAnimatorController = animations[animatium[number]].pink;
                anim[number].SetBool("Walking", true);
                break;
            }
    }

    /// <summary>
    /// Choices are only stored here; cycling alone writes nothing to PlayerPrefs.
    /// </summary>
    public void Save()
    {
        for (int i = numberOfPlayers - 1; i > -1; i--)
        {
            PlayerPrefs.SetInt(PlayerPrefColor[i], colour[i]);
            PlayerPrefs.SetInt(PlayerPrefAnimation[i], animatium[i]);
        }
    }
}
