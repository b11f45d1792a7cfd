/*
 * Moves a platform down by the spawner's shared speed on each physics step and destroys it at y ≤
 * -6. At start it picks a random Left or Right tag, which MinotroScript.IsMoved reads to push the
 * player. On moving platforms, the animator's "right" flag mirrors that tag.
 */
using UnityEngine;


public class Plataforma : MonoBehaviour
{

    public Rigidbody2D rb2D;
    public static float speed;
    public bool MovementPlatform;

    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        speed = PlataformSpawner.speed;
        // Integer Random.Range(0, 2) returns 0 or 1, giving even odds.
        if(Random.Range(0,2) == 1)
        {  
            // This overwrites any tag set on the prefab.
            gameObject.tag = "Right";
        }
        else
        {
            gameObject.tag = "Left";

        }
        

    }

    // Update is called once per frame
    void Update()
    {
        if(rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);
            
        }
        if (MovementPlatform)
        {  
            if(gameObject.tag == "Right")
            {
                gameObject.GetComponent<Animator>().SetBool("right", true);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("right", false);
            }
        }
    }

    private void FixedUpdate()
    {
        // The speed is re-read on every step, so changes to the spawner's static value apply at
        // once.
        speed = PlataformSpawner.speed;
        rb2D.MovePosition(new Vector2 (rb2D.position.x ,rb2D.position.y - speed));
    }
}
