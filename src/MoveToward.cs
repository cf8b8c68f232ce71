/*
 * Pulls an item toward destPos and runs its pickup effect on arrival. Speed grows 0.5 per frame,
 * so speed 5 reaches 10 after ten frames at any frame rate. A stopAttractCoin event, heard only
 * while the item is visible, gives the item back to FlyIdle at the spot where it stopped.
 */
using UnityEngine;

public class MoveToward : MonoBehaviour
{

    public Transform destPos;
    public float speed;

    Transform trans;
    public CoinCollector coinCollector;
    public EffectOnTaken effectOnTaken;
    public FlyIdle flyIdle;
    // Use this for initialization
    void Awake()
    {
        trans = transform;
    }

    // Update is called once per frame
    void Update()
    {
        trans.position = Vector3.MoveTowards(trans.position, destPos.position, Time.deltaTime * speed);

        speed += 0.5f;

        if (trans.position == destPos.position)
        {
            effectOnTaken.OnTriggerEnter2D();
        }
    }

    void OnBecameVisible()
    {
        coinCollector.stopAttractCoin += StopBeingAttracted;
    }

    void OnBecameInvisible()
    {
        coinCollector.stopAttractCoin -= StopBeingAttracted;
        enabled = false;
        // Unsubscribes first, so the collector keeps no callback to a destroyed component.
        Destroy(this);
    }

    void StopBeingAttracted()
    {
        Destroy(GetComponent<CheckForAttracted>());
        enabled = false;
        flyIdle.Start();
        flyIdle.enabled = true;
    }
}
