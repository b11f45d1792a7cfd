/*
 * Controls one player. It reads that player's horizontal axis and up key, sets the Rigidbody's
 * velocity, allows a limited number of air jumps, and pushes the player along moving platforms. It
 * also drives the animator, hearts and coin counter. Kill triggers either spend a revive or remove
 * the player, recording the finishing order. Results are shared through PlayerPrefs: "dead" counts
 * players who are out, "deadN" flags each fallen player for PlayerCardUI, and "positionN" stores
 * finishing slots for PlayerInTheCard. Score ends the round when "dead" reaches 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MinotroScript : MonoBehaviour
{

    [Header("Player :")]
    public int PlayerNumber;
    private   KeyCode[] UpArr;
    private   KeyCode[] DownArr;

    /// <summary>
    /// These arrays are indexed by the 0-based PlayerNumber, while the preference names are
    /// numbered 1 to 4.
    /// </summary>
    string[] AxisInputHorizontalArr = { "Horizontal1", "Horizontal2", "Horizontal3", "Horizontal4" };
    string[] animationArr = { "animation1", "animation2", "animation3", "animation4" };
    string[] colorArr = { "color1", "color2", "color3", "color4" };
    string[] playArr = { "play1", "play2", "play3", "play4" };
    string[] PositionCodeArr = { "position1", "position2", "position3", "position4" };
    string DeadCode = "dead";

    /// <summary>
    /// Assigned by Config.Start.
    /// </summary>
    public static Config.animObj[] animations;
   
    [Header("Ray Cast :")]
    [SerializeField]   private LayerMask escenaryLayerMask;
    [SerializeField]   private LayerMask MovementPlatform;
                       public   float extraHeight;

    [Header("MaterialOutline :")]
    public Material RedOutline;
    public Material YellowOutline;
    public Material BlueOutline;
    public Material PinkOutline;

    [Header("Vars Movimiento :")]
    public float speed;
    public float jumpForce;
    Vector2 inputVector;
    Rigidbody2D rb2D;
    CapsuleCollider2D cc2D;
    Animator anim;
    string AxisInputHorizontal;
    KeyCode up, down;

    [Header("Saltos :")]
    public int doubleJumps;
    /// <summary>
    /// Air jumps remaining before the next landing.
    /// </summary>
    int jumpsLeft;

    int colorPP;
    int animationPP; 
    bool canjump = true;
    /// <summary>
    /// Set by a heart power-up; the next kill trigger spends it instead of removing the player.
    /// </summary>
    bool revive;
    WaitForSeconds JumpDelay = new WaitForSeconds(.4f);
    string platformDirection;
    public float moveSpeedOnPlatform;
    public bool SecondHeart;
    public bool Heart = true;
    public SpriteRenderer HeartSP;
    public SpriteRenderer SecondHeartSP;
    public Sprite HeartOn;
    public Sprite HeartOff;
    public Text Contador;

    public int Coins;



    void Start()
    {
        // PlayerNumber must be 0 to 3 to index these arrays.
        AxisInputHorizontal = AxisInputHorizontalArr[PlayerNumber];
        UpArr = Config.UpArr;
        DownArr = Config.DownArr;
        up = UpArr[PlayerNumber];
        down = DownArr[PlayerNumber];
        // Clears this player's dead flag so their UI card starts without the dead sprite.
        PlayerPrefs.SetInt(DeadCode + (PlayerNumber + 1), 0);
        // Sistema para designar el número de muertes
        if (PlayerPrefs.GetInt(playArr[3]) == 1)
        {
            // Empty slots count as deaths from the start. With two players, slots 3 and 4 are
            // empty, so dead starts at 2 and reaches 4 only when both real players have died.
            PlayerPrefs.SetInt(DeadCode, 1);
        if (PlayerPrefs.GetInt(playArr[2]) == 1)
            {
                PlayerPrefs.SetInt(DeadCode, 2);
            if (PlayerPrefs.GetInt(playArr[1]) == 1)
                {
                    PlayerPrefs.SetInt(DeadCode, 3);
                    if (PlayerPrefs.GetInt(playArr[0]) == 1)
                    {
                        PlayerPrefs.SetInt(DeadCode, 4);
                    }
                }
            }
        }

        // A slot flagged 1 is empty, so its player object is removed.
        if(PlayerPrefs.GetInt(playArr[PlayerNumber]) == 1)
        {
            HeartSP.sprite = HeartOff;
            Destroy(this.gameObject);
        }

        rb2D = GetComponent<Rigidbody2D>();

        cc2D = GetComponent<CapsuleCollider2D>();

        anim = GetComponent<Animator>();

        jumpsLeft = doubleJumps;

        colorPP = PlayerPrefs.GetInt(colorArr[PlayerNumber]);



        animationPP = PlayerPrefs.GetInt(animationArr[PlayerNumber]);

       

        // Colour 0 is red, 1 yellow, 2 blue and 3 pink, matched by field name rather than field
        // order. Any other value keeps the prefab's controller and material.
        switch(colorPP)
        {
            case 0:
                anim.runtimeAnimatorController = animations[animationPP].red;
                GetComponent<Renderer>().material = RedOutline;
                break;

            case 1:
                anim.runtimeAnimatorController = animations[animationPP].yellow;
                GetComponent<Renderer>().material = YellowOutline;
                break;

            case 2:
                anim.runtimeAnimatorController = animations[animationPP].blue;
                GetComponent<Renderer>().material = BlueOutline;
                break;

            case 3:
                anim.runtimeAnimatorController = animations[animationPP].pink;
                GetComponent<Renderer>().material = PinkOutline;
                break;
        }
        Heart = true;
        SecondHeart = false;

    }

    void Update()
    {
        inputVector.x = Input.GetAxis(AxisInputHorizontal);
        // Score speeds up Time.timeScale; setting the animator speed to its inverse keeps
        // animations at normal pace. For example, a timeScale of 2 gives an animator speed of 0.5.
        float NormalSpeed = 1 / Time.timeScale;
        anim.speed = NormalSpeed; 

        //Condiciones para animacion de salto

        if (!IsGrounded()) anim.SetBool("Jump", true);
        else anim.SetBool("Jump", false);
   
        

        // condiciones para las animaciones de andar
        if (rb2D.velocity.x > 0.1)
        {
            // The ±0.1 threshold is a dead zone, so tiny drifts do not flip the sprite or trigger
            // walking.
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
            anim.SetBool("Walking", true);
            
        }
        else if(rb2D.velocity.x < -0.1)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
            anim.SetBool("Walking", true);
            
        }
        else
        {
            anim.SetBool("Walking", false);
        }
        
        //Condiciones para la vida extra y sus animaciones.

        if (SecondHeart) SecondHeartSP.sprite = HeartOn;
        else SecondHeartSP.sprite = HeartOff;
        // The first heart always shows as on while the player exists.
        HeartSP.sprite = HeartOn;

        Contador.text = Coins.ToString();
    }

    private void FixedUpdate()
    {
        // Horizontal velocity is replaced on every step from the input, while vertical velocity is
        // kept.
        rb2D.velocity = new Vector2(inputVector.x * speed, rb2D.velocity.y);
        
        
        // A grounded jump refills the air jumps. An air jump needs jumpsLeft > 0 and canjump,
        // which stays false for 0.4 s after each jump. With doubleJumps 1, the player gets one
        // ground jump, then one air jump at least 0.4 s later, then none until landing.
        if (Input.GetKey(up) && IsGrounded())
        {
            jumpsLeft = doubleJumps;
            canjump = false;
            StartCoroutine("Jump");
        }
        else if (Input.GetKey(up) && jumpsLeft > 0 && canjump)
        {
            jumpsLeft--;
            canjump = false;
            StartCoroutine("Jump");
        }



        // The force is applied on every physics step while standing on a moving platform. The tag
        // "Left" pushes left and any other tag pushes right.
        if (IsMoved())
        {
            Debug.Log(platformDirection);
            if (platformDirection == "Left")
            {

                rb2D.AddForce(new Vector2(-moveSpeedOnPlatform,0));
                
            }
            else
            {
                Debug.Log("derecha");
                rb2D.AddForce(new Vector2(moveSpeedOnPlatform, 0));
         
            }
        }

    }

    /// <summary>
    /// Casts a ray down from the centre, half the collider's height plus extraHeight, against the
    /// scenery layers only.
    /// </summary>
    bool IsGrounded()
    {
        RaycastHit2D myRayCast = Physics2D.Raycast(transform.position, Vector2.down, cc2D.bounds.extents.y + extraHeight, escenaryLayerMask);
        return myRayCast.collider != null;
    }

    /// <summary>
    /// Uses the same ray against moving-platform layers and stores the hit platform's tag, which
    /// Plataforma sets to Left or Right.
    /// </summary>
    bool IsMoved()
    {
        RaycastHit2D myRayCast = Physics2D.Raycast(transform.position, Vector2.down, cc2D.bounds.extents.y + extraHeight, MovementPlatform);
        if(myRayCast.collider != null) 
        {
            platformDirection = myRayCast.collider.gameObject.tag;
        }
        return myRayCast.collider != null;
    }

    IEnumerator Jump()
    {
        // Sets vertical velocity directly, so jump height does not depend on how fast the player
        // was falling.
        rb2D.velocity = new Vector2(rb2D.velocity.x, jumpForce);


        yield return JumpDelay;
        canjump = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Kill"))
        {
                if (revive)
                {
                    // The player reappears one unit above the most recent platform's spawn point
                    // (y 8), not where that platform has since moved.
                    rb2D.position = new Vector2(PlataformSpawner.PlatformPosicion.x, PlataformSpawner.PlatformPosicion.y + 1);
                    revive = false;
                    SecondHeart = false;
                }
            else
            {
                HeartSP.sprite = HeartOff;


                // The dead count before this death picks the finishing slot. In a two-player game,
                // dead starts at 2, so the first to fall goes to position3 and the last to
                // position4. At 4 or more, no slot is written.
                switch (PlayerPrefs.GetInt(DeadCode))
                {
                    case 0:
                        PlayerPrefs.SetInt(PositionCodeArr[0], PlayerNumber);
                        break;
                    case 1:
                        PlayerPrefs.SetInt(PositionCodeArr[1], PlayerNumber);
                        break;
                    case 2:
                        PlayerPrefs.SetInt(PositionCodeArr[2], PlayerNumber);
                        break;
                    case 3:
                        PlayerPrefs.SetInt(PositionCodeArr[3], PlayerNumber);
                        break;



                }


                // The incremented count lets Score end the round, and the per-player flag lets
                // PlayerCardUI show the dead sprite.
                PlayerPrefs.SetInt(DeadCode, PlayerPrefs.GetInt(DeadCode) + 1);
                PlayerPrefs.SetInt(DeadCode + (PlayerNumber + 1), 1);


                Destroy(this.gameObject);
            }
        }


        if(collision.CompareTag("JumpPorwerUp"))
        {
            // Each pickup adds one permanent air jump and refills the current ones.
            doubleJumps ++;
            jumpsLeft = doubleJumps;
        }

        if(collision.CompareTag("HearthPowerUp"))
        {
            // Revive is a bool, so a second heart before using the first does not stack.
            revive = true;
            SecondHeart = true;
        }

        
        if (collision.CompareTag("1coin"))
        {
            Coins += 1;
        }

        if (collision.CompareTag("5coin"))
        {
            Coins += 5;
        }

        if (collision.CompareTag("10coin"))
        {
            Coins += 10;
        }

        if (collision.CompareTag("15coin"))
        {
            Coins += 15;
        }
    }
}
