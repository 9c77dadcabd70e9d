/*
 * Removes its game object timeLife seconds after each Update call.
 */
using UnityEngine;


public class DestroyObjectsManager : MonoBehaviour
{
    public float timeLife;

    void Update()
    {
        Destroy(gameObject, timeLife);
    }
}
