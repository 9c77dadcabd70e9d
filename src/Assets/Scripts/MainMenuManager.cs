/*
 * Drives the main menu's scene changes through timed transition panels. A button sets a flag, and
 * Update counts the matching timer down before loading the game, store or how-to-play scene.
 * PlayerPrefs flags carry transition state between scenes. When returning from another scene, a
 * flag makes the menu show a panel playing its out animation, and the flag is cleared when that
 * panel's timer ends. Start shows the best score saved by the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public GameObject panelTransitionsToGame;
    public GameObject panelTransitionsFromGame;
    public GameObject panelTransToStore;
    public GameObject panelHTP;

    public Text txtScore;

    public float timeAnimTransitionToGame;
    public float timeAnimTransFromGame;
    public float timeToLoadSceneStore;
    public float timeToDesactivePanelTS;
    public float timeToPanelHTP;
    public float timeToDesactivePanelHTP;

    public int sceneGame;

    public bool animTToGame;

    private bool panelTransFGActived;
    private bool panelTransToSActived;
    private bool panelHTPActive;
    private bool loadStore;
    private bool loadHTP;

    void Start()
    {
        ScoreOnScreen();
    }

    void Update()
    {
        AnimTransitionToGame();
        AnimTransitionFromGame();
        AnimStoreMenuTransition();
        AnimMenuToHTP();
    }

    public void ScoreOnScreen()
    {
        txtScore.text = PlayerPrefs.GetInt("BestScore", 0).ToString();
    }

    /// <summary>
    /// Sets panelTFMenu before loading, so the game scene opens with its transition panel already
    /// showing.
    /// </summary>
    public void AnimTransitionToGame()
    {
        if(animTToGame)
        {
            timeAnimTransitionToGame -= Time.deltaTime;

            if(timeAnimTransitionToGame <= 0)
            {
                animTToGame = false;
                PlayerPrefs.SetInt("panelTFMenu", 1);
                SceneManager.LoadScene(sceneGame);
            }
        }
    }

    /// <summary>
    /// Runs while AnimFromGame is 1, which the game scene sets before returning. The panel opens
    /// once, and the key is cleared after timeAnimTransFromGame seconds, which ends the check.
    /// </summary>
    public void AnimTransitionFromGame()
    {
        if(PlayerPrefs.GetInt("AnimFromGame", 0) == 1)
        {
            if(!panelTransFGActived)
            {
                panelTransitionsFromGame.SetActive(true);
                panelTransFGActived = true;
            }

            timeAnimTransFromGame -= Time.deltaTime;
            if(timeAnimTransFromGame <= 0)
            {
                panelTransitionsFromGame.SetActive(false);
                PlayerPrefs.SetInt("AnimFromGame", 0);
            }
        }
    }

    /// <summary>
    /// The store is loaded as scene index 1, after panelTTM is written. On returning, panelTStore
    /// set to 1 plays the panel's out animation.
    /// </summary>
    public void AnimStoreMenuTransition()
    {
        if(loadStore)
        {
            if(!panelTransToSActived)
            {
                panelTransToStore.SetActive(true);
                panelTransToSActived = true;
            }

            timeToLoadSceneStore -= Time.deltaTime;
            if(timeToLoadSceneStore <= 0)
            {
                PlayerPrefs.SetInt("panelTTM", 1);
                loadStore = false;
                SceneManager.LoadScene(1);
            }
        }
        
        if(PlayerPrefs.GetInt("panelTStore", 0) == 1)
        {
            if(!panelTransToSActived)
            {
                panelTransToStore.SetActive(true);
                panelTransToStore.GetComponent<Animator>().SetBool("out", true);
                panelTransToSActived = true;
            }

            timeToDesactivePanelTS -= Time.deltaTime;
            if(timeToDesactivePanelTS <= 0)
            {
                panelTransToStore.SetActive(false);
                // Resetting the flag lets the panel open again if the store button is pressed
                // later.
                panelTransToSActived = false;
                PlayerPrefs.SetInt("panelTStore", 0);
            }
        }
    }

    /// <summary>
    /// The how-to-play scene is loaded as index 2, after panelInHTP is written. On returning,
    /// panelMenuHTP set to 1 plays the panel's out animation and is cleared after
    /// timeToDesactivePanelHTP seconds.
    /// </summary>
    public void AnimMenuToHTP()
    {
        if(loadHTP)
        {
            if(!panelHTPActive)
            {
                panelHTP.SetActive(true);
                panelHTPActive = true;
            }

            timeToPanelHTP -= Time.deltaTime;
            if(timeToPanelHTP <= 0)
            {
                PlayerPrefs.SetInt("panelInHTP", 1);
                loadHTP = false;
                SceneManager.LoadScene(2);
            }
        }
        
        if(PlayerPrefs.GetInt("panelMenuHTP", 0) == 1)
        {
            if(!panelHTPActive)
            {
                panelHTP.SetActive(true);
                panelHTP.transform.GetComponent<Animator>().SetBool("out", true);
                panelHTPActive = true;
            }

            timeToDesactivePanelHTP -= Time.deltaTime;
            if(timeToDesactivePanelHTP <= 0)
            {
                panelHTP.SetActive(false);
                panelHTPActive = false;
                PlayerPrefs.SetInt("panelMenuHTP", 0);
            }
        }
    }

    /// <summary>
    /// Shows the panel at once, and AnimTransitionToGame loads the game once its timer runs out.
    /// </summary>
    public void BtnPlay()
    {
        panelTransitionsToGame.SetActive(true);
        animTToGame = true;
    }

    public void BtnHowToPlay()
    {
        loadHTP = true;
    }

    public void BallsStoreBtn()
    {
        loadStore = true;
    }

    public void BtnQuitGame()
    {
        Application.Quit();
        Debug.Log("Saliste");
    }
}
