/*
 * Fires the ball from its start position toward one of five preset x positions whenever
 * ShootBallManager raises shootBall, and reports the outcome to GameManager. A collision with the
 * player counts as a save, and reaching the target counts as a goal. Either way the ball flies
 * back to its start, and arriving there resets the shot state for the next throw. Each frame while
 * playing, MoveBall, StartGame and RotationBall run in that order, sharing the inPlayer, gol and
 * targetTaked flags.
 */
using UnityEngine;

public class BallManager : MonoBehaviour
{
    private GameManager gameM;
    private ShootBallManager shootBM;

    private CircleCollider2D coll;

    public GameObject soundBall;
    public GameObject soundInPlayerBall;
    public GameObject soundGolBall;

    private Vector3 initialPosBall;
    private Vector3 target;

    public float speed;
    public float speedReturn;
    public float speedRotation;

    private float zRotation;

    /// <summary>
    /// Indexed with Random.Range(0, 5), so it must hold at least five entries.
    /// </summary>
    public float[] posXBall;
    public float posY;
    public float posZ;
    private int randPosX;

    public bool againPlayer;
    public bool gol;
    public bool inPlayer;

    /// <summary>
    /// Lets the target be picked only once per shot; it is cleared when the ball is back at its
    /// start.
    /// </summary>
    private bool targetTaked;

    void Start()
    {
        gameM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        shootBM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ShootBallManager>();

        coll = GetComponent<CircleCollider2D>();
        initialPosBall = transform.position;
    }

    void Update()
    {
        if(gameM.gameStates == GameManager.GameStates.playing)
        {
            MoveBall();
            StartGame();
            RotationBall();
        }
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        // A save stops the flight, because inPlayer makes MoveBall send the ball back to its
        // start.
        if(c.transform.tag == "Player")
        {
            inPlayer = true;
            shootBM.shoot = false;
            gameM.pointGreen = true;
            gameM.score += 1;
            gameM.success += 1;
            gameM.successFollowed += 1;
            Instantiate(soundInPlayerBall);
        }
    }

    public void MoveBall()
    {
        if(shootBM.shootBall && !inPlayer && !gol)
        {
            if(!targetTaked)
            {
                // The integer overload excludes the upper bound, so the index is 0 to 4.
                randPosX = Random.Range(0, 5);
                target = new Vector3(posXBall[randPosX], posY, posZ);
                Instantiate(soundBall);
                targetTaked = true;
            }
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
        else
        {
            // Covers idle, saved and scored balls alike; once the ball rests at its start,
            // MoveBall keeps it there.
            transform.position = Vector3.MoveTowards(transform.position, initialPosBall, speedReturn * Time.deltaTime);
        }
    }

    public void RotationBall()
    {
        if(shootBM.shootBall && !inPlayer && !gol)
        {
            zRotation += speedRotation * Time.deltaTime;
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, zRotation);
        }
    }

    public void StartGame()
    {
        // MoveTowards lands exactly on the target, so this matches on arrival. Setting gol sends
        // the ball back on the next frame, so this branch runs once per goal.
        if(transform.position == target)
        {
            gol = true;
            // Without this, a player collision on the way back could also be counted as a save.
            coll.enabled = false;
            shootBM.shoot = false;

            gameM.pointRed = true;
            gameM.failures += 1;
            gameM.successFollowed = 0;
            Instantiate(soundGolBall);
        }

        if(transform.position == initialPosBall)
        {
            // The ball also sits at its start before any shot, and this guard stops that from
            // triggering a reset.
            if(gol || inPlayer)
            {
                shootBM.shootBall = false;
                againPlayer = true;
                targetTaked = false;
                gol = false;
                coll.enabled = true;
                inPlayer = false;

                // Game over is checked only after a round finishes, once no green points are left.
                if(gameM.cantPointsGreen <= 0)
                {
                    gameM.gameStates = GameManager.GameStates.lose;
                }
            }
        }
    }
}
