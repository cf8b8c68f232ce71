/*
 * Ends the level when anything enters the trigger, tells the character and game controller, and
 * plays the win sound.
 */
using UnityEngine;

public class Finish : MonoBehaviour {

    public GameController gcScript;
    public CharacterInteract ciScript;

    void OnTriggerEnter2D()
    {
        ciScript.FinishLevel();
        StartCoroutine(gcScript.FinishLevel());
        SoundManager.soundManager.MakeWinSound();
    }

}
