/*
 * Raises the static start event when something enters the trigger, and clears all subscribers when
 * destroyed.
 */
using UnityEngine;

public class Start : MonoBehaviour
{
    public delegate void StartGame();
    public static event StartGame start;

    void OnTriggerEnter2D()
    {
        start();
    }

    void OnDestroy()
    {
        start = null;
    }
}
