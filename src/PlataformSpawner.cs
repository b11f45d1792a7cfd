/*
 * Runs a coroutine that spawns a pair of platforms at y 7 every 1.7 to 2 seconds. The second
 * platform goes on the side with more room, and a power-up sometimes spawns above it. The static
 * speed is the fall distance per physics step that Plataforma and PowersUp read. The static
 * PlatformPosicion keeps the last spawn point, which MinotroScript uses for revives.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PlataformSpawner : MonoBehaviour
{
    
    public GameObject[] Plataforms;
    public GameObject[] PowerUps;

    private float waitTime = 1f;

    int randomPlatform;

    float firstPlatformX;
    public static float speed = 0.03f;
    public static Vector2 PlatformPosicion = new Vector2(0, 7);
    Vector2 PowerUpPosicion = new Vector2(0, 8);
 

    // Start is called before the first frame update
    void Start()
    {

       StartCoroutine("Spawner");
       // Resets the shared death counter at the start of a round.
       PlayerPrefs.SetInt("dead", 0);

    }

    // Update is called once per frame
    void Update()
    {
        
        
    }

    IEnumerator Spawner()
    {   

        while (true)
        {
            // The first wait is 1 s; later waits are random.
            yield return new WaitForSeconds(waitTime);
            waitTime = Random.Range(1.7f,2f);

           
            PlatformPosicion.x = Random.Range(-5.5f, 5.5f);

            randomPlatform = Random.Range(0, Plataforms.Length);

            
            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));

            firstPlatformX = PlatformPosicion.x;

            randomPlatform = Random.Range(0, Plataforms.Length);

            // This picks the side with more room, keeping the second platform at least 5.5 units
            // from the first. With x = -3, room is 8.5 versus 2.5, so the second platform goes in
            // [2.5, 5.5]. With x = 2, it goes in [-5.5, -3.5].
            if ((5.5f - firstPlatformX) > (5.5 + firstPlatformX))
            {
                PlatformPosicion.x = Random.Range(firstPlatformX + 5.5f, 5.5f);
            }
            else
            {
                PlatformPosicion.x = Random.Range(-5.5f, firstPlatformX - 5.5f);
            }


            // The power-up sits one unit above the second platform's spawn point.
            PowerUpPosicion.x = PlatformPosicion.x;

            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));

            // Integer Random.Range excludes 20, so 19 of the 40 outcomes are above zero: a 47.5%
            // chance.
            if (Random.Range(-20, 20) > 0)
            {
                Instantiate(PowerUps[Random.Range(0, PowerUps.Length)], PowerUpPosicion, new Quaternion(0, 0, 0, 0));
            }

        }
        

    }


}
