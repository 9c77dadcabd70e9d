/*
 * Holds the inspector-set thresholds for unlocking each ball and, in Start, builds the challenge
 * sentences from them. The store reads these sentences for balls that are still locked. The
 * strings are filled only once Start has run; before that they hold their inspector values.
 */
using UnityEngine;

public class ValuesUnlockBallsManager : MonoBehaviour {

    [Header("Desbloqueo Pelotas")]                          //valores estáticos para desbloquear pelotas
    public int toBeisbolScoreBS;
    public int toUELScoreBS;
    public int toBasketSuccessPG;
    public int toPlayaSuccess;
    public int toJugueteScore;
    public int toJugueteFail;
    public int toUCLScore;
    public int toUCLFail;
    public int toBolicheSuccess;
    public int toVoleiSuccessPerfects;
    public int toMunSuccessPerfects;

    public string challengeUELBall;             //textos que se muestran en el panel de info de ball
    public string challengeUCLBall;
    public string challengeMunBall;
    public string challengeBeisBall;
    public string challengeBasketBall;
    public string challengePlayaBall;
    public string challengeBolicheBall;
    public string challengeVoleiBall;
    public string challengeJugueteBall;

	
	void Start () {
        challengeUELBall = "CONSIGUE +" + toUELScoreBS + " DE MEJOR PUNTAJE PARA USARLA.";
        // With toUCLScore 30 and toUCLFail 2, the text reads "CONSIGUE +30 DE PUNTAJE SIN FALLAR
        // +2 VECES PARA USARLA."
        challengeUCLBall = "CONSIGUE +" + toUCLScore + " DE PUNTAJE SIN FALLAR +" + toUCLFail + " VECES PARA USARLA.";
        // The perfect-streak texts show the threshold minus one: toMunSuccessPerfects 6 is shown
        // as "+5".
        challengeMunBall = "CONSIGUE +" + (toMunSuccessPerfects - 1) + " ¡PERFECTOS! SEGUIDOS PARA USARLA.";
        challengeBeisBall = "CONSIGUE +" + toBeisbolScoreBS + " DE MEJOR PUNTAJE PARA USARLA.";
        challengeBasketBall = "RECUPERA PUNTOS VERDES +" + toBasketSuccessPG + " VECES SEGUIDAS PARA USARLA.";
        challengePlayaBall = "CONSIGUE +" + toPlayaSuccess + " ACIERTOS SEGUIDOS PARA USARLA.";
        challengeBolicheBall = "CONSIGUE +" + toBolicheSuccess + " ACIERTOS SEGUIDOS PARA USARLA.";
        challengeVoleiBall = "CONSIGUE +" + (toVoleiSuccessPerfects - 1) + " ¡PERFECTOS! SEGUIDOS PARA USARLA.";
        challengeJugueteBall = "CONSIGUE +" + toJugueteScore + " DE PUNTAJE SIN FALLAR +" + toJugueteFail + " VECES PARA USARLA.";
    }
}
