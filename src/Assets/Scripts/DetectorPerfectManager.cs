using UnityEngine;

public class DetectorPerfectManager : MonoBehaviour {

    GameManager gameM;

    void Start()
    {
        gameM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if(c.tag == "Ball")
        {
            if (gameM.cantPointsGreen < 5)
            {                                   //Si no alcanza esta cantidad de puntos verdes, cuando salga un círculo verde te dará un punto perfecto
                gameM.pointPerfect = true;      //Activa el punto perfecto para que se ejecute el código del punto perfecto en el GameManager
            }
            gameM.countPerfects += 1;           //El contador de perfecto aumenta
            gameM.score -= 1;                   //Réstale un punto a tu puntuación actual
            gameM.score += gameM.countPerfects; //Y súmale la cantidad de perfectos que llevas
            gameM.txtPerfect.gameObject.SetActive(true);
            gameM.txtPerfect.text = "¡PERFECTO! X" + gameM.countPerfects;
            Handheld.Vibrate();                 //Vibra el dispositivo
        }
    }
	
}
