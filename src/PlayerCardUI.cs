/*
 * Keeps this card only if its 1-based playerNumber is within UIcardAmount, and turns on the dead
 * sprite once that player's "deadN" flag is 1.
 */
using UnityEngine;


public class PlayerCardUI : MonoBehaviour
{   
    public int playerNumber;
    string[] DeadCodeArr = {"dead1", "dead2", "dead3", "dead4"};
    string DeadCode;
    public GameObject deadSprite;

    void Start()
    {
        if(PlayerPrefs.GetInt("UIcardAmount") >= playerNumber)
        {
           DeadCode = DeadCodeArr[playerNumber - 1];
        }
     else
        {
            Destroy(this.gameObject);
        }

    }

   
    void Update()
    {
        if(PlayerPrefs.GetInt(DeadCode) == 1)
        {
      deadSprite.SetActive(true);
        }

       
    }
}
