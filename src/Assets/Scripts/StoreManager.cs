using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoreManager : MonoBehaviour {

    public ValuesUnlockBallsManager valUnlkBalls;

    public GameObject panelStore;
    public GameObject panelInfoBall;
    public GameObject panelTransToMenu;
    public GameObject[] btnsBallsObj;
    public Image[] imgsBalls;
    public Image imgBallInUse;
    public Button btnSelectBall;
    public Text txtNameBalls;                                                           
    public Text txtChallengeBall;

    public float timeDesactivePIB;                                                      
    float initialTimeDPIB;

    public float timeToLoadSceneMenu;
    public float timeToDesactivePTTM;

    public float timeToAnimsBalls;                                                      //tiempo de la animación de las pelotas
    float initialTimeAB;
    public float timeDesactiveAnimsBalls;                                               //tiempo de desactivación de la animación de las pelotas
    float initialTimeDAB;

    int numBtnPressed;
    public bool animBalls;                                                              //para regular la activación de las pelotas
    public bool closePanelInfoBalls;                                                    //para cerrar el panel de info de balls
    bool panelTransToMenuActived;
    bool returnMenu;


	void Start () {
        initialTimeAB = timeToAnimsBalls;
        initialTimeDAB = timeDesactiveAnimsBalls;
        initialTimeDPIB = timeDesactivePIB;
        //-------------Ball in use-------------
        imgBallInUse.sprite = imgsBalls[PlayerPrefs.GetInt("spBallSelected", 0)].sprite;      //pelota que está usando
    }

    void Update()
    {
        AnimationBalls();
        TimeDesactivePanelInfoBalls();
        AnimStoreMenuTransition();
    }

    public void BtnBall(int numBall)
    {
        numBtnPressed = numBall;                                                    //el número de la pelota que se presiona se guarda en numBtnPressed
        panelInfoBall.SetActive(true);
        imgsBalls[numBall].gameObject.SetActive(true);
        btnsBallsObj[numBall].SetActive(false);
        InfoBalls(numBall);
        //desactivar botón de la pelota que ya esté seleccionada u ocultar el botón
        DeactiveBtnSelectBall(numBall);
    }

    public void InfoBalls(int ball)                                                 //Da la info de las pelotas presionadas
    {                                                                                //Qué pelota es y lo que debe cumplir si aún no está desbloqueada
        switch (ball)
        {
            case 0:
                txtNameBalls.text = "PELOTA CLASICA";
                txtChallengeBall.text = "PELOTA DESBLOQUEADA POR DEFECTO.";
                break;
            case 1:
                txtNameBalls.text = "PELOTA UEL";
                if (PlayerPrefs.GetInt("uel") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeUELBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 2:
                txtNameBalls.text = "PELOTA UCL";
                if (PlayerPrefs.GetInt("ucl") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeUCLBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 3:
                txtNameBalls.text = "PELOTA MUNDIALISTA";
                if (PlayerPrefs.GetInt("mun") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeMunBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 4:
                txtNameBalls.text = "PELOTA DE BEISBOL";
                if (PlayerPrefs.GetInt("beis") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeBeisBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 5:
                txtNameBalls.text = "PELOTA DE BASKETBALL";
                if (PlayerPrefs.GetInt("basket") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeBasketBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 6:
                txtNameBalls.text = "PELOTA DE PLAYA";
                if (PlayerPrefs.GetInt("playa") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengePlayaBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 7:
                txtNameBalls.text = "BOLA DE BOLICHE";
                if (PlayerPrefs.GetInt("boliche") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeBolicheBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 8:
                txtNameBalls.text = "PELOTA DE VOLEIBOL";
                if (PlayerPrefs.GetInt("volei") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeVoleiBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;
            case 9:
                txtNameBalls.text = "PELOTA DE JUGUETE";
                if (PlayerPrefs.GetInt("juguete") == 0)
                {
                    txtChallengeBall.text = valUnlkBalls.challengeJugueteBall;
                }
                else
                {
                    txtChallengeBall.text = "PELOTA DESBLOQUEADA.";
                }
                break;

        }
    }

    public void DeactiveBtnSelectBall(int ball)            //desactivar botón "seleccionar pelota" en caso de ser la que ya está en uso o no desbloqueada
    {
        switch (ball)                                       //Se desactiva el botón SI la pelota no está desbloqueada o ya está usándose
        {                                                   //Se desbloquea el botón SI la pelota está desbloqueada y no está usándose
            case 0:                                        
                btnSelectBall.interactable = true;          //La pelota clásica siempre estará desbloqueada
                break;
            case 1:
                if (PlayerPrefs.GetInt("uel") == 0)
                {                                           
                    btnSelectBall.interactable = false;     //Si la UEL no está desbloqueada, el botón se desactiva
                }
                else                                        //Si SÍ está desbloqueada, el botón queda activado para poder seleccionarla.
                {                                       

                    btnSelectBall.interactable = true;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("ucl") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("mun") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("beis") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("basket") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("playa") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("boliche") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("volei") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("juguete") == 0)
                {
                    btnSelectBall.interactable = false;
                }
                else
                {
                    btnSelectBall.interactable = true;
                }
                break;

        }
    }

    public void TimeDesactivePanelInfoBalls()                               //Hace esperar un tiempo antes de cerrar el panel de info de pelotas para dar tiempo a que las animaciones de salida terminen
    {
        if (closePanelInfoBalls)
        {
            timeDesactivePIB -= Time.deltaTime;
            if (timeDesactivePIB <= 0)
            {
                timeDesactivePIB = initialTimeDPIB;
                panelInfoBall.SetActive(false);
                imgsBalls[numBtnPressed].gameObject.SetActive(false);
                btnsBallsObj[numBtnPressed].SetActive(true);
                closePanelInfoBalls = false;
            }
        }
    }

    public void AnimationBalls()                //Sirve para regular la aparición y desaparición de las pelotas en el panel, cada cierto tiempo
    {
        if (!animBalls)
        {
            timeToAnimsBalls -= Time.deltaTime;
            if (timeToAnimsBalls <= 0)
            {
                timeToAnimsBalls = initialTimeAB;
                panelStore.GetComponent<Animator>().SetBool("ballsUp", true);
                animBalls = true;
            }
        }
        else if (animBalls)
        {
            timeDesactiveAnimsBalls -= Time.deltaTime;
            if (timeDesactiveAnimsBalls <= 0)
            {
                timeDesactiveAnimsBalls = initialTimeDAB;
                panelStore.GetComponent<Animator>().SetBool("ballsUp", false);
                animBalls = false;
            }
        }
    }

    public void AnimPanelInfoBallOut(int numBtn)                //Animación de salida del panel info ball
    {
        if (numBtn == 1)                                        //Si se presiona el botón "seleccionar pelota" mientras el panel se encuentra desplegado, se seleccionará "x" pelota y desaparecerá el panel.
        {
            if (btnSelectBall.interactable)
            {
                PlayerPrefs.SetInt("spBallSelected", numBtnPressed);            
                imgBallInUse.sprite = imgsBalls[numBtnPressed].sprite;
                closePanelInfoBalls = true;
                panelInfoBall.GetComponent<Animator>().SetBool("out", true);
                imgsBalls[numBtnPressed].GetComponent<Animator>().SetBool("out", true);
            }
        }
        else                                                    //En caso de ser el botón de back y no de seleccionar pelota, el panel desaparecerá igual
        {
            closePanelInfoBalls = true;
            panelInfoBall.GetComponent<Animator>().SetBool("out", true);
            imgsBalls[numBtnPressed].GetComponent<Animator>().SetBool("out", true);
        }
    }

    public void AnimStoreMenuTransition()                       //Hace esperar un tiempo antes de cargar una escena para dar tiempo a que la transición de espera se ejecute completamente.
    {
        if (returnMenu)                                         //Hace lo mismo si quieres volver al menú desde la tienda.
        {
            if (!panelTransToMenuActived)
            {
                panelTransToMenu.SetActive(true);
                panelTransToMenuActived = true;
            }
            timeToLoadSceneMenu -= Time.deltaTime;
            if (timeToLoadSceneMenu <= 0)
            {
                PlayerPrefs.SetInt("panelTStore", 1);                    //Guarda el valor del panel de Store Transition
                returnMenu = false;
                SceneManager.LoadScene(0);
            }
        }
        if(PlayerPrefs.GetInt("panelTTM") == 1)                  //Si el panel Store Transition está activado, se ejecuta lo siguiente
        {
            if (!panelTransToMenuActived)
            {
                panelTransToMenu.SetActive(true);
                panelTransToMenu.GetComponent<Animator>().SetBool("out", true);
                panelTransToMenuActived = true;
            }
            timeToDesactivePTTM -= Time.deltaTime;
            if(timeToDesactivePTTM <= 0)
            {
                panelTransToMenu.SetActive(false);
                panelTransToMenuActived = false;
                PlayerPrefs.SetInt("panelTTM", 0);
            }
        }
    }

    public void BtnReturn()         //Al presionar el botón de Volver, activa la carga de la escena.
    {
        returnMenu = true;
    }
}
