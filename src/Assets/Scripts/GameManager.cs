/*
 * Runs a round's states and their presentation. Each frame, Update advances timers that fade
 * transition panels, move from start to playing, open and close pause, and show results after a
 * win or loss. While playing, other scripts raise pointGreen, pointRed and pointPerfect.
 * ActivePoints reads and clears these flags to colour a row of point images. Best score and
 * unlocked balls persist through PlayerPrefs, and keys such as panelTFMenu and AnimFromGame pass
 * transition state between this scene and the menu. Timers count down from inspector values and
 * reset to copies saved in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public enum GameStates
    {
        playing,
        win,
        lose,
        start,
        pause
    }

    /// <summary>
    /// Start sets this to start, and AnimTransitionStart moves it to playing. The pause button sets
    /// pause, and PausePanelAnim returns to playing.
    /// </summary>
    public GameStates gameStates;

    private ShootBallManager shootBM;

    [Header("Game Manager")]
    public Button btnTL;

    public Button btnTR;

    public Text txtScoreGame;
    public Text txtSuccess;
    public Text txtFails;
    public Text txtSuccessFollow;
    public Text txtPerfect;
    public float timeDesactiveTxtPerfect;
    private float initialTimeDTP;

    public int success;
    public int failures;
    /// <summary>
    /// Index into imgsPoints of the last green point. It moves up one for each point gained and
    /// down one for each point lost.
    /// </summary>
    public int posCurrentPoint;
    public int cantPointsGreen;
    public int cantSuccessToUpPointGreen;
    public int counterSuccess;
    public int score;
    public int successFollowed;
    public int countPerfects;
    public int pointGreenSuccess;
    public int sceneGame;

    public Image[] imgsPoints;

    /// <summary>
    /// One-frame signals: ActivePoints handles them and resets both to false at its end.
    /// </summary>
    public bool pointGreen;
    public bool pointRed;
    public bool quitPause;
    private bool scoreShow;
    public bool pointPerfect;

    [Header("Panel Transitions")]
    public GameObject panelTransitions;
    public float timeAnimPT;
    public float timeDesactivePT;
    float initialTimeAnimPT;
    private float initialTimeDPT;
    private bool animPT;
    private bool transitionMaked;

    [Header("Pausa")]
    public GameObject panelTransPause;
    public float timeDesactivePTP;
    private float initialTimeDPTP;
    private bool transPauseMaked;

    public AudioSource soundFondo;
    private float volSFInitial;
    public float cantDownVolSF;
    public float timeDecreaseVolSF;
    private float initialTimeDVolSF;
    public float limitVolSF;

    public GameObject panelTransReturn;
    public float timeToLoadSceneMenu;
    private bool returnMenu;
    private int sceneIndexBtnReturn;

    private SpriteRenderer ballGame;

    [Header("Desbloqueo Pelotas")]
    public ValuesUnlockBallsManager valUnlkBalls;

    /// <summary>
    /// Indices into spBalls for balls unlocked during this round, in the order they were found.
    /// ShowBallsUnloked cycles through them.
    /// </summary>
    List<int> spBallsUnlokedNums = new List<int>();
    public Sprite[] spBalls;

    [Header("Estadistics")]
    public GameObject panelResults;
    public Image imgBallsUnloked;
    public Text txtInfoBallsUnloked;

    public Text txtGotScore;
    public Text txtCurrentBestScore;
    public Text txtNewBestScore;

    public float timeChangeBallShow;
    private float initialTimeChangeBS;
    private int posListBalls;
    private bool ballUnloked;

    void Start()
    {
        ballGame = GameObject.FindGameObjectWithTag("Ball").GetComponent<SpriteRenderer>();
        
        shootBM = GetComponent<ShootBallManager>();

        gameStates = GameStates.start;

        // Copies of the inspector durations, so each countdown can restart from its full length
        // after it fires.
        initialTimeAnimPT = timeAnimPT;
        initialTimeDPT = timeDesactivePT;
        initialTimeDPTP = timeDesactivePTP;
        initialTimeDVolSF = timeDecreaseVolSF;
        volSFInitial = soundFondo.volume;
        initialTimeChangeBS = timeChangeBallShow;
        initialTimeDTP = timeDesactiveTxtPerfect;

        // The perfect streak starts at 1. ActivePoints resets it to 1 when the perfect text is
        // hidden or a point is lost.
        countPerfects = 1;

        // A value of 1 means the menu played its transition before loading this scene. The panel
        // therefore appears already playing its out animation, and AnimTransitionStart clears the
        // key.
        if(PlayerPrefs.GetInt("panelTFMenu", 0) == 1)
        {
            panelTransitions.SetActive(true);
            panelTransitions.GetComponent<Animator>().SetBool("out", true);
        }

        // True means the pause panel is ready to open. PausePanelAnim sets it false once the panel
        // is shown and back to true after it closes.
        transPauseMaked = true;

        // The stored selection is used directly as an index into spBalls. It is 0 when nothing has
        // been stored.
        ballGame.sprite = spBalls[PlayerPrefs.GetInt("spBallSelected", 0)];
    }

    void Update()
    {
        // Point, button and in-round unlock checks run only while playing. The calls below run in
        // every state and filter by state themselves.
        if(gameStates == GameStates.playing)
        {
            TextPerfect();
            ActivePoints();
            ActiveBtnsPlayer();
            VerifyBallsUnlokedFollowed();
        }
        
        ScoreGame();
        ShowBallsUnloked();
        PanelTransitionEndGame();
        AnimTransitionStart();
        PausePanelAnim();
        DecreaseVolSoundFondo();
        TimeAnimPanelReturn();
    }

    /// <summary>
    /// Hides the perfect text after it has been visible for timeDesactiveTxtPerfect seconds, then
    /// restores the timer for its next showing.
    /// </summary>
    public void TextPerfect()
    {
        if(txtPerfect.gameObject.activeSelf)
        {
            timeDesactiveTxtPerfect -= Time.deltaTime;

            if(timeDesactiveTxtPerfect <= 0)
            {
                timeDesactiveTxtPerfect = initialTimeDTP;
                txtPerfect.gameObject.SetActive(false);
            }
        }
    }

    public void ActivePoints()
    {
        if(pointGreen)
        {
            // && binds tighter than ||, so this branch runs when fewer than five points are green
            // and counterSuccess has reached cantSuccessToUpPointGreen, or whenever pointPerfect
            // is set. With cantSuccessToUpPointGreen 2, counterSuccess goes 0, 1, 2 over two green
            // signals, and the third signal adds a point and zeroes it.
            if(cantPointsGreen < 5 && counterSuccess >= cantSuccessToUpPointGreen || pointPerfect)
            {
                posCurrentPoint += 1;
                imgsPoints[posCurrentPoint].color = Color.green;
                cantPointsGreen += 1;
                counterSuccess = 0;
                pointPerfect = false;
                pointGreenSuccess += 1;
            }
            else if(cantPointsGreen < 5 && counterSuccess < cantSuccessToUpPointGreen)
            {
                counterSuccess += 1;
            }

            // The perfect streak lasts only while the perfect text is still visible. A green
            // signal after it hides restarts the streak at 1.
            if(txtPerfect.gameObject.activeSelf == false)
            {
                countPerfects = 1;
            }
        }
        else if(pointRed && cantPointsGreen > 0)
        {
            imgsPoints[posCurrentPoint].color = Color.red;
            posCurrentPoint -= 1;
            cantPointsGreen -= 1;
            counterSuccess = 0;
            countPerfects = 1;
            pointGreenSuccess = 0;
        }
        pointGreen = false;
        pointRed = false;
    }

    /// <summary>
    /// While playing, refreshes the HUD texts every frame. After a loss, fills the results texts
    /// once, guarded by scoreShow, then checks the best-score unlocks.
    /// </summary>
    public void ScoreGame()
    {
        if(gameStates == GameStates.playing)
        {
            txtScoreGame.text = score.ToString();
            txtSuccess.text = "ACIERTOS: " + success;
            txtFails.text = "FALLOS: " + failures;
            txtSuccessFollow.text = "ACIERTOS SEGUIDOS: " + successFollowed;
        }
        else
        {
            if(gameStates == GameStates.lose)
            {
                if(scoreShow == false)
                {
                    txtGotScore.text = score.ToString();
                    // This is read before any save below, so it shows the best score from before
                    // this round.
                    txtCurrentBestScore.text = PlayerPrefs.GetInt("BestScore", 0).ToString();

                    // With a saved best of 40, a score of 55 shows 55 and saves it, while a score
                    // of 30 shows 40 and saves nothing.
                    if(score > PlayerPrefs.GetInt("BestScore", 0))
                    {
                        txtNewBestScore.text = score.ToString();
                        PlayerPrefs.SetInt("BestScore", score);
                    }
                    else
                    {
                        txtNewBestScore.text = PlayerPrefs.GetInt("BestScore", 0).ToString();
                    }

                    scoreShow = true;
                    VerifyBallsUnloked();
                }
            }
        }
    }

    /// <summary>
    /// Each ball unlocks once: its PlayerPrefs key is set to 1 and its spBalls index is queued. A
    /// later round that meets the same threshold adds nothing.
    /// </summary>
    public void VerifyBallsUnloked()
    {
        if(PlayerPrefs.GetInt("BestScore", 0) >= valUnlkBalls.toBeisbolScoreBS)
        {
            if(PlayerPrefs.GetInt("beis", 0) == 0)
            {
                PlayerPrefs.SetInt("beis", 1);
                spBallsUnlokedNums.Add(4);
                ballUnloked = true;
            }
        }

        if(PlayerPrefs.GetInt("BestScore", 0) >= valUnlkBalls.toUELScoreBS)
        {
            if(PlayerPrefs.GetInt("uel", 0) == 0)
            {
                PlayerPrefs.SetInt("uel", 1);
                spBallsUnlokedNums.Add(1);
                ballUnloked = true;
            }
        }
    }

    /// <summary>
    /// Runs every frame while playing, and the per-ball key stops a ball from being queued twice.
    /// The juguete and ucl unlocks need the score to equal the target exactly, with failures at or
    /// below their limit.
    /// </summary>
    public void VerifyBallsUnlokedFollowed()
    {
        if(pointGreenSuccess >= valUnlkBalls.toBasketSuccessPG)
        {
            if(PlayerPrefs.GetInt("basket", 0) == 0)
            {
                PlayerPrefs.SetInt("basket", 1);
                spBallsUnlokedNums.Add(5);
                ballUnloked = true;
            }
        }

        if(successFollowed >= valUnlkBalls.toPlayaSuccess)
        {
            if(PlayerPrefs.GetInt("playa", 0) == 0)
            {
                PlayerPrefs.SetInt("playa", 1);
                spBallsUnlokedNums.Add(6);
                ballUnloked = true;
            }
        }
        
        if(score == valUnlkBalls.toJugueteScore && failures <= valUnlkBalls.toJugueteFail)
        {
            if(PlayerPrefs.GetInt("juguete", 0) == 0)
            {
                PlayerPrefs.SetInt("juguete", 1);
                spBallsUnlokedNums.Add(9);
                ballUnloked = true;
            }
        }

        if(score == valUnlkBalls.toUCLScore && failures <= valUnlkBalls.toUCLFail)
        {
            if(PlayerPrefs.GetInt("ucl", 0) == 0)
            {
                PlayerPrefs.SetInt("ucl", 1);
                spBallsUnlokedNums.Add(2);
                ballUnloked = true;
            }
        }

        if(successFollowed >= valUnlkBalls.toBolicheSuccess)
        {
            if(PlayerPrefs.GetInt("boliche", 0) == 0)
            {
                PlayerPrefs.SetInt("boliche", 1);
                spBallsUnlokedNums.Add(7);
                ballUnloked = true;
            }
        }

        // Both perfect-based unlocks compare the same streak counter and differ only in their
        // thresholds.
        if(countPerfects >= valUnlkBalls.toVoleiSuccessPerfects)
        {
            if(PlayerPrefs.GetInt("volei", 0) == 0)
            {
                PlayerPrefs.SetInt("volei", 1);
                spBallsUnlokedNums.Add(8);
                ballUnloked = true;
            }
        }

        if(countPerfects >= valUnlkBalls.toMunSuccessPerfects)
        {
            if(PlayerPrefs.GetInt("mun", 0) == 0)
            {
                PlayerPrefs.SetInt("mun", 1);
                spBallsUnlokedNums.Add(3);
                ballUnloked = true;
            }
        }
    }

    /// <summary>
    /// After a loss with at least one unlock, shows the unlock image and text. The image advances
    /// to the next queued ball every timeChangeBallShow seconds and wraps from the last back to the
    /// first. With three queued balls, posListBalls goes 0, 1, 2, 0.
    /// </summary>
    public void ShowBallsUnloked()
    {
        if(ballUnloked && gameStates == GameStates.lose)
        {
            if(!imgBallsUnloked.gameObject.activeSelf && !txtInfoBallsUnloked.gameObject.activeSelf)
            {
                imgBallsUnloked.gameObject.SetActive(true);
                txtInfoBallsUnloked.gameObject.SetActive(true);
            }

            imgBallsUnloked.sprite = spBalls[spBallsUnlokedNums[posListBalls]];
            timeChangeBallShow -= Time.deltaTime;
            
            if(timeChangeBallShow <= 0)
            {
                timeChangeBallShow = initialTimeChangeBS;

                if(posListBalls < spBallsUnlokedNums.Count - 1)
                {
                    posListBalls += 1;
                }
                else
                {
                    posListBalls = 0;
                }
            }
        }
    }

    /// <summary>
    /// In pause, lowers the volume by cantDownVolSF every timeDecreaseVolSF seconds, and pauses the
    /// source once it reaches 0. After a win or loss, it steps down the same way only while the
    /// volume is above limitVolSF, so it ends at or one step below that limit. PausePanelAnim
    /// restores the original volume on resume.
    /// </summary>
    public void DecreaseVolSoundFondo()
    {
        if(gameStates == GameStates.pause)
        {
            if(soundFondo.volume > 0)
            {
                timeDecreaseVolSF -= Time.deltaTime;

                if(timeDecreaseVolSF <= 0)
                {
                    timeDecreaseVolSF = initialTimeDVolSF;
                    soundFondo.volume -= cantDownVolSF;

                    if(soundFondo.volume <= 0)
                    {
                        soundFondo.Pause();
                    }
                }
            }
        }
        else
        {
            if(gameStates == GameStates.win || gameStates == GameStates.lose)
            {
                if(soundFondo.volume > limitVolSF)
                {
                    timeDecreaseVolSF -= Time.deltaTime;

                    if(timeDecreaseVolSF <= 0)
                    {
                        timeDecreaseVolSF = initialTimeDVolSF;
                        soundFondo.volume -= cantDownVolSF;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scene 2 reloads the game scene at once. Any other value opens the return panel and leaves
    /// loading that scene index to TimeAnimPanelReturn.
    /// </summary>
    public void RestartGameOrMenu(int scene)
    {
        if(scene == 2)
        {
             SceneManager.LoadScene(sceneGame);
        }
        else
        {
            returnMenu = true;
            panelTransReturn.SetActive(true);
            sceneIndexBtnReturn = scene;
        }
    }

    /// <summary>
    /// The throw buttons are clickable only while the shooter reports a ball ready to shoot.
    /// </summary>
    public void ActiveBtnsPlayer()
    {
        if(shootBM.shootBall)
        {
            btnTL.interactable = true;
            btnTR.interactable = true;
        }
        else
        {
            btnTL.interactable = false;
            btnTR.interactable = false;
        }
    }

    /// <summary>
    /// Once the round leaves start, plays the closing transition a single time, guarded by
    /// transitionMaked. After timeAnimPT seconds with the panel active, it triggers the out
    /// animation and shows results. After timeDesactivePT more seconds, it hides the panel.
    /// </summary>
    public void PanelTransitionEndGame()
    {
        if(gameStates != GameStates.start)
        {
            if(!transitionMaked)
            {
                // && binds tighter than ||, so a loss activates the panel unconditionally, while a
                // win activates it only if it is inactive.
                if(gameStates == GameStates.lose || gameStates == GameStates.win && !panelTransitions.activeSelf)
                {
                    panelTransitions.SetActive(true);
                }

                if(panelTransitions.activeSelf)
                {
                    timeAnimPT -= Time.deltaTime;

                    if(timeAnimPT <= 0)
                    {
                        timeAnimPT = initialTimeAnimPT;
                        panelTransitions.GetComponent<Animator>().SetBool("out", true);
                        panelResults.SetActive(true);
                        animPT = true;
                    }
                }

                if(animPT)
                {
                    timeDesactivePT -= Time.deltaTime;

                    if(timeDesactivePT <= 0)
                    {
                        timeDesactivePT = initialTimeDPT;
                        panelTransitions.SetActive(false);
                        animPT = false;
                        transitionMaked = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// In the start state, waits timeDesactivePT seconds for the opening panel, then hides it and
    /// begins play. It resets that shared timer so the closing transition gets its full length.
    /// Clearing panelTFMenu means a reload through RestartGameOrMenu starts without the panel.
    /// </summary>
    public void AnimTransitionStart()
    {
        if(gameStates == GameStates.start)
        {
            timeDesactivePT -= Time.deltaTime;

            if(timeDesactivePT <= 0)
            {
                timeDesactivePT = initialTimeDPT;
                panelTransitions.SetActive(false);
                gameStates = GameStates.playing;
                PlayerPrefs.SetInt("panelTFMenu", 0);
            }
        }
    }

    /// <summary>
    /// After timeToLoadSceneMenu seconds, sets AnimFromGame so the menu plays its incoming
    /// transition, then loads the chosen scene index.
    /// </summary>
    public void TimeAnimPanelReturn()
    {
        if(returnMenu)
        {
            timeToLoadSceneMenu -= Time.deltaTime;

            if(timeToLoadSceneMenu <= 0)
            {
                PlayerPrefs.SetInt("AnimFromGame", 1);
                SceneManager.LoadScene(sceneIndexBtnReturn);
            }
        }
    }

    /// <summary>
    /// Entering pause opens the panel once. When quitPause is set by the pause button, the panel's
    /// out animation runs for timeDesactivePTP seconds. The panel then hides, the music restarts at
    /// its starting volume, and play resumes.
    /// </summary>
    public void PausePanelAnim()
    {
        if(gameStates == GameStates.pause && transPauseMaked)
        {
            panelTransPause.SetActive(true);
            transPauseMaked = false;
        }
        else
        {
            if(quitPause && !transPauseMaked)
            {
                panelTransPause.gameObject.GetComponent<Animator>().SetBool("out", true);
            
                timeDesactivePTP -= Time.deltaTime;

                if(timeDesactivePTP <= 0)
                {
                    timeDesactivePTP = initialTimeDPTP;
                    panelTransPause.SetActive(false);
                    soundFondo.volume = volSFInitial;
                    soundFondo.Play();
                    transPauseMaked = true;
                    quitPause = false;
                    gameStates = GameStates.playing;
                }
            }
        }
    }
}
