/*
 * Moves the player sideways from the arrow keys, throws it with a physics push when the
 * ShootBallManager's shoot flag allows, and puts it back at its start point when the ball asks for
 * a new round. Update runs the steps only while GameManager is in the playing state, in a fixed
 * order: move, throw, flip, reset, then the throw timer. A throw turns on the first child object
 * until timeToFinThrowAnim runs out. The class reads and clears public flags on BallManager (gol,
 * inPlayer, againPlayer) to keep in step with the ball.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    GameManager gameM;
    BallManager ballM;
    ShootBallManager shootBM;
    Animator animPlayer;
    Rigidbody2D rbPlayer;
    SpriteRenderer spPlayer;
    GameObject detectorPerfect;
    Vector3 initialPos;

    public float speed;
    /// <summary>
    /// Movement direction, only ever -1, 0 or 1; the speed is applied separately in MovePlayer.
    /// </summary>
    public float horizontal;
    public float forceThrow;
    public float timeToFinThrowAnim;
    /// <summary>
    /// Copy of the inspector value, used to restart the throw countdown after each throw.
    /// </summary>
    float initialTimeToFTA;

    public bool limitIzq;
    public bool limitDer;
    /// <summary>
    /// Public one-frame throw requests; ThrowPlayer clears both every frame, so a request that
    /// arrives while shoot is false is dropped.
    /// </summary>
    public bool throwPlayerL;
    public bool throwPlayerR;
    bool throwP;

    void Start()
    {
        gameM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        shootBM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShootBallManager>();
        ballM = GameObject.FindGameObjectWithTag("Ball").GetComponent<BallManager>();
        // Needs at least one child object, and the detector must be the first one.
        detectorPerfect = transform.GetChild(0).gameObject;
        animPlayer = GetComponent<Animator>();
        rbPlayer = GetComponent<Rigidbody2D>();
        spPlayer = GetComponent<SpriteRenderer>();
        initialPos = transform.position;
        initialTimeToFTA = timeToFinThrowAnim;
    }

    void Update()
    {
        if(gameM.gameStates == GameManager.GameStates.playing)
        {
            MovePlayer();
            ThrowPlayer();
            FlipXSpritePlayer();
            StartGame();
            DesactiveThrowAnim();
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.transform.tag == "limitIzq")
        {
            // Zeroing horizontal stops the slide into the wall; MovePlayer then refuses new
            // presses toward that side until the contact ends.
            limitIzq = true;
            horizontal = 0;
        }

        if (c.transform.tag == "limitDer")
        {
            limitDer = true;
            horizontal = 0;
        }

        if(c.transform.tag == "Ball")
        {
            // Freezes the body completely once the ball hits it; StartGame lifts this on the next
            // round.
            rbPlayer.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            animPlayer.SetBool("happy", true);
        }
    }

    void OnCollisionExit2D(Collision2D c)
    {
        if(c.transform.tag == "limitIzq")
        {
            limitIzq = false;
        }

        if(c.transform.tag == "limitDer")
        {
            limitDer = false;
        }
    }

    public void MovePlayer()
    {
        // Uses key-down, so the direction is set only on the press frame, and left wins if both
        // arrows go down together. Releasing either arrow stops movement even if the other is
        // still held.
        if (Input.GetKeyDown(KeyCode.LeftArrow) && !limitIzq)
        {
            horizontal = -1f;
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && !limitDer)
        {
            horizontal = 1f;
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            horizontal = 0;
        }

        // No sliding while the ball is in the goal or on the player.
        if(!ballM.gol && !ballM.inPlayer)
        {
            transform.Translate(new Vector3(horizontal * speed * Time.deltaTime, 0, 0));
        }
    }

    public void ThrowPlayer()
    {
        if (Input.GetKeyDown(KeyCode.Space) || (throwPlayerL || throwPlayerR))
        {
            if (shootBM.shoot)
            {
                animPlayer.SetBool("throw", true);
                detectorPerfect.SetActive(true);
                // With forceThrow 5, Space or a right request pushes by (500, 0) and a left
                // request by (-500, 0).
                float forceT = forceThrow;
                if (throwPlayerL)
                {
                    forceT = forceT * -1;
                }
                rbPlayer.AddForce(new Vector2(forceT * 100, 0));
                throwPlayerL = false;
                throwPlayerR = false;
                throwP = true;
                // Returns early because the request flags are already cleared above.
                return;
            }
        }
        throwPlayerL = false;
        throwPlayerR = false;
    }

    public void DesactiveThrowAnim()
    {
        if (throwP)
        {
            // Counts down only after a throw; with 0.5 s at 60 fps the detector stays on for about
            // 30 frames.
            timeToFinThrowAnim -= Time.deltaTime;
            if (timeToFinThrowAnim <= 0)
            {
                timeToFinThrowAnim = initialTimeToFTA;
                throwP = false;
                animPlayer.SetBool("throw", false);
                detectorPerfect.SetActive(false);
            }
        }
    }

    public void FlipXSpritePlayer()
    {
        // Input direction or velocity can trigger the flip, and the rightward test runs first. The
        // detector moves to the mirrored side, -0.6 when facing right.
        if (horizontal > 0 || rbPlayer.velocity.x > 0)
        {
            spPlayer.flipX = true;
            detectorPerfect.transform.localPosition = new Vector3(-0.6f, detectorPerfect.transform.localPosition.y, detectorPerfect.transform.localPosition.z);
        }
        else if (horizontal < 0 || rbPlayer.velocity.x < 0)
        {
            spPlayer.flipX = false;
            detectorPerfect.transform.localPosition = new Vector3(0.6f, detectorPerfect.transform.localPosition.y, detectorPerfect.transform.localPosition.z);
        }
    }

    public void StartGame()
    {
        if (ballM.againPlayer)
        {
            rbPlayer.constraints = RigidbodyConstraints2D.None;
            // Replaces the line above, so only rotation stays frozen, which undoes the full freeze
            // from ball contact.
            rbPlayer.constraints = RigidbodyConstraints2D.FreezeRotation;
            animPlayer.SetBool("throw", false);
            animPlayer.SetBool("happy", false);
            animPlayer.SetBool("sad", false);
            // Cleared here so the reset runs only once per request.
            ballM.againPlayer = false;
            transform.position = initialPos;
        }
        if (ballM.gol)
        {
            // Sad stays set while gol holds and is reset only by the againPlayer branch.
            animPlayer.SetBool("sad", true);
        }
    }
}
