/*
 * Kills a collider tagged Player. It places the splash effect at the player's x, 1.7 units above
 * this object, and plays a water sound.
 */
using UnityEngine;

public class PlayerKiller : MonoBehaviour
{

    public Transform effectBanNuoc;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            col.GetComponent<CharacterInteract>().Die();
            effectBanNuoc.position = new Vector3(col.transform.position.x, transform.position.y + 1.7f, 0);
            effectBanNuoc.gameObject.SetActive(true);
            SoundManager.soundManager.MakeWaterSound();
        }
    }
}
