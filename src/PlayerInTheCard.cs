using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one player's chosen character on a card by setting an animator controller from the saved
/// colour and animation preferences. In the dead scene, the player is looked up by finishing slot.
/// </summary>
public class PlayerInTheCard : MonoBehaviour
{
    readonly string[] animationArr = { "animation1", "animation2", "animation3", "animation4" };
    readonly string[] colorArr = { "color1", "color2", "color3", "color4" };
    string[] PositionCodeArr = { "position1", "position2", "position3", "position4" };

    public static Config.animObj[] animations;

    public int PlayerNumber;
    int colorPP;
    int animationPP;
    public GameObject anim;
    public bool deadScene;
    public int puesto;
    void Start()
    {
        if (deadScene)
        {
            // puesto runs from 1 to 4. The stored value is MinotroScript's 0-based PlayerNumber,
            // which indexes colorArr directly.
            PlayerNumber = PlayerPrefs.GetInt(PositionCodeArr[puesto-1]);
        }
        colorPP = PlayerPrefs.GetInt(colorArr[PlayerNumber]);
        animationPP = PlayerPrefs.GetInt(animationArr[PlayerNumber]);
        Set();
    }

    private void Update()
    {
        // Cancels Score's Time.timeScale speed-up so this object's animation plays at normal pace.
        var NormalSpeed = 1 / Time.timeScale;
        gameObject.GetComponent<Animator>().speed = NormalSpeed;
    }

    void Set ()
    {
        // Colour 0 to 3 maps to red, yellow, blue or pink. The controller goes to the anim
        // object's Animator, while Update only adjusts this object's Animator.
        switch (colorPP)
        {

            case 0:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].red;

                break;

            case 1:

                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].yellow;

                break;

            case 2:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].blue;

                break;

            case 3:

                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].pink;

                break;
            
        }
    }

}
