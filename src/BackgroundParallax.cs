/*
 * Scrolls a background object straight down at a rate chosen by its layer index and snaps it back
 * to the top margin once it falls below the bottom margin, so the layers loop endlessly.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour
{
    float velocity;

    public float TopMargin;
    public float DownMargin;
    public int posicion;


    void Start()
    {
        // posicion values 0 to 5 give speeds 0, 1, 2, 5, 10 and 15; any other value leaves
        // velocity at 0, so the layer stays still.
        switch (posicion)
        {
            case 0:
                velocity = 0;
                break;
            case 1:
                velocity = 1;
                break;

            case 2:
                velocity = 2;
                break;
            case 3:
                velocity = 5f;
                break;

            case 4:
                velocity = 10;
                break;
            case 5:
                velocity = 15;
                break;


        }
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < DownMargin)
        {
            // The x coordinate is always reset to 0.
            transform.position = new Vector2(0,TopMargin);
        }
    }

    private void FixedUpdate()
    {
        // Moves velocity/1000 units per physics step; with velocity 10, that is 0.01 units.
        transform.position = new Vector2(0, transform.position.y - velocity / 1000f);
    }
}
