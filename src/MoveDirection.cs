/*
 * Moves the object left or right in local space at speed units per second. With disableOnInvisible
 * set, it deactivates when unseen and re-enables when seen; otherwise visibility is ignored.
 */
using UnityEngine;

public class MoveDirection : MonoBehaviour
{

    public Direction direction;
    Transform trans;
    public float speed;
    Vector3 destination;
    public bool disableOnInvisible = false;

    private void Awake()
    {
        trans = transform;
    }

    private void Start()
    {
        switch (direction)
        {
            case Direction.LEFT:
                // A target 1000 units away lets MoveTowards keep full speed, so the object seems
                // to move without end.
                destination = trans.localPosition + Vector3.left * 1000;
                break;
            case Direction.RIGHT:
                destination = trans.localPosition + Vector3.right * 1000;
                break;
        }
    }

    private void Update()
    {
        trans.localPosition = Vector3.MoveTowards(trans.localPosition, destination, speed * Time.deltaTime);
    }

    private void OnBecameVisible()
    {
        if (disableOnInvisible)
        {
            enabled = true;
        }
    }

    private void OnBecameInvisible()
    {
        if (disableOnInvisible)
        {
            gameObject.SetActive(false);
        }
    }
}
