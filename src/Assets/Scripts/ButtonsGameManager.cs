/*
 * Routes UI button events to the player, the ball shooter and the game manager, which Start finds
 * by tag and on this object. Movement buttons set the player's horizontal input. Throw buttons
 * only raise a throw flag while a ball is ready. The pause button either enters pause or asks the
 * game manager to leave it.
 */
using UnityEngine;

public class ButtonsGameManager : MonoBehaviour
{
    GameManager gameM;

    private ShootBallManager shootBM;

    private PlayerManager playerM;
    void Start()
    {
        gameM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        playerM = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerManager>();

        shootBM = GetComponent<ShootBallManager>();
    }

    public void MoveLeft()
    {
        playerM.horizontal = -1.0f;
    }

    public void MoveRight()
    {
        playerM.horizontal = 1.0f;
    }

    public void MoveOff()
    {
        playerM.horizontal = 0.0f;
    }

    /// <summary>
    /// An n of 0 flags a left throw, and any other value flags a right throw. Nothing happens while
    /// no ball is ready.
    /// </summary>
    public void ThrowPlayer(int n)
    {
        if(shootBM.shootBall)
        {
            if(n == 0)
            {
                playerM.throwPlayerL = true;
            }
            else
            {
                playerM.throwPlayerR = true;
            }
        }
    }

    public void BtnPause()
    {
        if(gameM.gameStates == GameManager.GameStates.playing)
        {
            gameM.gameStates = GameManager.GameStates.pause;
        }
        else
        {
            gameM.quitPause = true;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("Saliste");
    }
}
