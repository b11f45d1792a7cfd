using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Moves a power-up down by the spawner's shared speed on each physics step. It is destroyed at y ≤
/// -6 or on touching an object tagged Player, whose own trigger applies the effect.
/// </summary>
public class PowersUp : MonoBehaviour
{
    public Rigidbody2D rb2D;
    float speed;


    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        speed = PlataformSpawner.speed;
        rb2D.MovePosition(new Vector2(rb2D.position.x, rb2D.position.y - speed));
        if (rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            Destroy(this.gameObject);
        }
    }
}
