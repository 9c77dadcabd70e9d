/*
 * Every timeToDown seconds, lowers the attached AudioSource's volume by cantDown, restarting the
 * countdown from the interval saved in Start.
 */
using UnityEngine;

public class VolumeDownManager : MonoBehaviour {

    AudioSource sound;

    public float cantDown;
    public float timeToDown;
    float initialTimeToDown;

	void Start () {
        sound = GetComponent<AudioSource>();
        initialTimeToDown = timeToDown;
    }
	
	void Update () {
        timeToDown -= Time.deltaTime;
        if (timeToDown <= 0)
        {
            // With timeToDown 2 and cantDown 0.1, volume drops 0.1 every two seconds.
            timeToDown = initialTimeToDown;
            sound.volume -= cantDown;
        }
    }
}
