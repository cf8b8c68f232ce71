using UnityEngine;

public class CheckForAttracted : MonoBehaviour
{
    public CoinCollector coinCollector;

    /// <summary>
    /// Hands the coin over to MoveToward, which collects it on arrival.
    /// </summary>
    void Update()
    {
        if (coinCollector.attracting && Vector3.Distance(transform.position, coinCollector.transform.position) <= coinCollector.range)
        {
            GetComponent<FlyIdle>().enabled = false;
            GetComponent<MoveToward>().enabled = true;
            enabled = false;
        }
    }
}
