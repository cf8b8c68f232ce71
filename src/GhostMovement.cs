/*
 * Awake turns the destTop offset into a world point. The object rises to that point, then hands
 * motion to MoveDirection. The Start coroutine deactivates the object 2.5 seconds in, even if it
 * has already arrived.
 */
using UnityEngine;
using System.Collections;

public class GhostMovement : MonoBehaviour
{

    public Vector3 destTop;
    public float speed;
    Transform trans;

    private void Awake()
    {
        trans = transform;
        destTop += trans.position;
    }
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2.5f);
        gameObject.SetActive(false);
    }

    void Update()
    {
        trans.position = Vector3.MoveTowards(trans.position, destTop, speed * Time.deltaTime);
        if (trans.position == destTop)
        {
            enabled = false;
            GetComponent<MoveDirection>().enabled = true;
        }
    }
}
