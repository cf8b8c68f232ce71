/*
 * Magnet pickups start a timed attraction: while attracting is true, CheckForAttracted hands
 * nearby coins over, and after attractTime seconds the flag drops and stopAttractCoin subscribers
 * are told.
 */
using UnityEngine;
using System.Collections;

public class CoinCollector : MonoBehaviour
{
    public float range;
    public float attractTime;
    [HideInInspector]
    public bool attracting;

    public delegate void StopAttractCoin();
    public event StopAttractCoin stopAttractCoin;

    /// <summary>
    /// A magnet starts the attraction, and a new one starts its time again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        EffectOnTaken item = col.GetComponent<EffectOnTaken>();
        if (item != null && item.whichItem == Item.CC)
        {
            // The stopped timer never clears the flag, so a second magnet 3 s into a 5 s
            // attraction keeps it on until 8 s.
            StopAllCoroutines();
            StartCoroutine(Attract());
        }
    }

    IEnumerator Attract()
    {
        attracting = true;
        yield return new WaitForSeconds(attractTime);
        attracting = false;
        if (stopAttractCoin != null)
        {
            stopAttractCoin();
        }
    }
}
