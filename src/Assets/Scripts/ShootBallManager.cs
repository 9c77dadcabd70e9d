/*
 * Counts down to each throw. A whistle sounds one second before, and at zero the countdown sets
 * shootBall and shoot and pauses until BallManager clears shootBall. After the first throw, the
 * interval drops by two seconds for good.
 */
using UnityEngine;

public class ShootBallManager : MonoBehaviour
{
    private GameManager gameM;

    public GameObject soundPito;

    public float timeToShootBall;
    public float initialTimeToSB;

    public bool shootBall;
    public bool shoot;
    private bool soundCreated;

    private bool firstShoot;
    private bool timeShootChanged;

    void Start()
    {
        gameM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        initialTimeToSB = timeToShootBall;
    }

    void Update()
    {
        if(gameM.gameStates == GameManager.GameStates.playing)
        {
            TimeThrowBall();

            // Runs in the same frame as the first throw, after the timer was restored. For
            // example, with 5 seconds set, the first throw comes after 5 seconds and later throws
            // every 3 seconds.
            if(firstShoot && !timeShootChanged)
            {
                timeToShootBall -= 2.0f;
                initialTimeToSB = timeToShootBall;
                timeShootChanged = true;
            }
        }
    }

    public void TimeThrowBall()
    {
        if(!shootBall)
        {
            timeToShootBall -= Time.deltaTime;

            // soundCreated lets the whistle sound only once per countdown.
            if(timeToShootBall <= 1.0f && !soundCreated)
            {
                Instantiate(soundPito);
                soundCreated = true;
            }

            if(timeToShootBall <= 0)
            {
                timeToShootBall = initialTimeToSB;
                soundCreated = false;
                shootBall = true;
                firstShoot = true;
                shoot = true;
            }
        }
    }
}
