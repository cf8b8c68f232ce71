/*
 * Applies the pickup effect for the Item set on this object when something enters its trigger;
 * MoveToward also calls the handler directly when an attracted item arrives. Coins, LAK, stars and
 * CC hide the object at once. A pumpkin stays active and hands its motion from FlyIdle to
 * PumpkinMoveTo.
 */
using UnityEngine;

public class EffectOnTaken : MonoBehaviour
{
    public GameController gcScript;
    public Item whichItem;
    public CharacterState cmScript;
    public CharacterInteract ciScript;

    public void OnTriggerEnter2D()
    {
        switch (whichItem)
        {
            case Item.COIN:
                gcScript.ShowCoinEffect(transform);
                SoundManager.soundManager.MakeCoinCollectSound();
                gameObject.SetActive(false);
                break;
            case Item.LAK:
                // Ends any coroutine still running on the character state before the new effect
                // starts.
                cmScript.StopAllCoroutines();
                cmScript.EffectTransform();
                gameObject.SetActive(false);
                SoundManager.soundManager.MakePowerUpSound();
                break;
            case Item.PUMPKIN:
                gcScript.ShowGetPumpkinEffect(transform);
                GetComponent<FlyIdle>().enabled = false;
                GetComponent<PumpkinMoveTo>().enabled = true;
                SoundManager.soundManager.MakePowerUpSound();
                break;
            case Item.STAR:
                cmScript.StopAllCoroutines();
                cmScript.GotStar();
                gcScript.ShowTakeItemEffect(transform);
                SoundManager.soundManager.MakePowerUpSound();
                gameObject.SetActive(false);
                break;
            case Item.CC:
                gcScript.ShowTakeItemEffect(transform);
                SoundManager.soundManager.MakeMagnetSound();
                gameObject.SetActive(false);
                break;
        }
    }

    void OnBecameInvisible()
    {
        // Removes only this component and leaves the object in place.
        Destroy(this);
    }
}
