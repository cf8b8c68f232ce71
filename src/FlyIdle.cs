/*
 * Bobs the object up and down in local space around where it stood when Start ran, and destroys
 * the object once no camera sees it. Start is public so it can be rerun to anchor the bob at the
 * current position.
 */
using UnityEngine;

public class FlyIdle : MonoBehaviour
{

    public float speed;
    Transform trans;
    Vector3 originPos, destPos;
    public float offsetY;
    Animator anim;

    private void Awake()
    {
        trans = transform;
        anim = GetComponent<Animator>();
    }

    public void Start()
    {
        originPos = trans.localPosition;
        destPos = originPos + Vector3.up * offsetY;
    }
    void Update()
    {
        trans.localPosition = Vector3.MoveTowards(trans.localPosition, destPos, speed * Time.deltaTime);
        if (trans.localPosition == destPos)
        {
            SetDestPos();
        }
    }

    void SetDestPos()
    {
        // With origin y 0 and offsetY 1, the targets run y 1, then y -1, then y 1, so later swings
        // span twice offsetY.
        destPos = destPos.y > originPos.y ? originPos - Vector3.up * offsetY : originPos + Vector3.up * offsetY;
    }

    void OnBecameVisible()
    {
        enabled = true;
        anim.enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
        Destroy(gameObject);
    }
}
