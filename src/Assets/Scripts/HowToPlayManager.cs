/*
 * Drives a help screen. Each info button opens a popup with one of ten texts, and all buttons are
 * locked until the popup is closed. Update also runs two timed panel transitions. The first starts
 * after BtnReturn: it shows the panel, waits timeToPanelHTP seconds, saves the panelMenuHTP flag
 * and loads build index 0. The second runs while the saved panelInHTP flag is 1: it plays the
 * panel's "out" animation and hides the panel after timeToDesactivePanelHTP seconds. Both
 * transitions share panelHTPActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HowToPlayManager : MonoBehaviour
{
    public GameObject panelHTP;

    public Button[] btnsInfos;
    public Text txtInfoShow;
    public GameObject imgInfoShow;

    public float timeToPanelHTP;
    public float timeToDesactivePanelHTP;

    public int numBtnInfo;

    private bool panelHTPActive;
    private bool returnMenu;

    void Start()
    {
    }

    void Update()
    {
        AnimHTPToMenu();
    }

    /// <summary>
    /// Texts are keyed by numBtnInfo from 0 to 9. Any other value returns an empty string.
    /// </summary>
    string TextsInfos()
    {
        string message = "";
        switch(numBtnInfo)
        {
            case 0:
                message = "Puntos Verdes de oportunidades, disminuyen con cada fallo y con 2 aciertos seguidos aumentan.";
                break;

            case 1:
                message = "Se contabiliza cuando detengas la pelota o cuando falles y sea gol.";
                break;

            case 2:
                message = "Lanza al personaje hacia la izquierda.";
                break;

            case 3:
                message = "Mueve al personaje con TL y TR o puedes quedarte en el centro al no presionarlos.";
                break;

            case 4:
                message = "Lanza al personaje hacia la derecha.";
                break;

            case 5:
                message = "Puedes pausar el juego cuando quieras.";
                break;

            case 6:
                message = "Se contabilizan los aciertos que hagas seguidos, una vez que falles el contador vuelve a 0.";
                break;

            case 7:
                message = "La pelota sera lanzada a la izquierda, derecha o al medio al sonar el silbato, mantente alerta.";
                break;

            case 8:
                message = "El puntaje ira aumentando cada que aciertes y detengas la pelota.";
                break;

            case 9:
                message = "Los ¡PERFECTOS! salen a veces cuando adivinas muy bien la direccion de la pelota y tu puntaje incrementa mas rapido si te salen seguidamente uno tras otro.";
                break;
        }
        return message;
    }

    public void BtnInfoShow(int btnInfo)
    {
        numBtnInfo = btnInfo;
        imgInfoShow.SetActive(true);
        txtInfoShow.text = TextsInfos();

        // Locking every button keeps a second popup from opening over the current one.
        // BtnCloseImgInfoShow unlocks them again.
        for(int i = 0; i < btnsInfos.Length; i++)
        {
            btnsInfos[i].interactable = false;
        }
    }

    public void BtnCloseImgInfoShow()
    {
        imgInfoShow.SetActive(false);

        for(int i = 0; i < btnsInfos.Length; i++)
        {
            btnsInfos[i].interactable = true;
        }
    }

    public void AnimHTPToMenu()
    {
        if(returnMenu)
        {
            if(!panelHTPActive)
            {
                panelHTP.SetActive(true);
                panelHTPActive = true;
            }

            // The timer is never restored, so the transition runs once per scene load.
            timeToPanelHTP -= Time.deltaTime;
            if(timeToPanelHTP <= 0)
            {
                PlayerPrefs.SetInt("panelMenuHTP", 1);
                returnMenu = false;
                SceneManager.LoadScene(0);
            }
        }
        
        // Clearing the flag at the end of this branch stops it from running again, including after
        // a reload.
        if(PlayerPrefs.GetInt("panelInHTP", 0) == 1)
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
                PlayerPrefs.SetInt("panelInHTP", 0);
            }
        }
    }

    /// <summary>
    /// This only sets the flag. The panel and the scene load follow in AnimHTPToMenu on later
    /// frames.
    /// </summary>
    public void BtnReturn()
    {
        returnMenu = true;
    }
}
