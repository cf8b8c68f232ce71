/*
 * Flies a collected pumpkin toward a target transform, then counts it, updates the UI and hides
 * it. OnEnable first lifts the pumpkin 0.5 units.
 */
using UnityEngine;

public class PumpkinMoveTo : MonoBehaviour
{

    public Transform moveToPosition;
    public float speed;

    Transform trans;
    public UIPumpkin uiPumpkin;
    public GameController gcScript;

    private void Awake()
    {
        trans = transform;
    }

    private void OnEnable()
    {
        trans.position += Vector3.up * 0.5f;
    }

    void Update()
    {
        trans.position = Vector3.MoveTowards(trans.position, moveToPosition.position, speed * Time.deltaTime);

        // Speed grows 10% each frame, so it about doubles in eight frames (1.1 to the eighth is
        // about 2.14).
        speed *= 1.1f;

        if (trans.position == moveToPosition.position)
        {
            gcScript.Pumpkin++;
            uiPumpkin.ShowOnUI(gcScript.Pumpkin);
            gcScript.ShowGetPumpkinEffect(trans);
            gameObject.SetActive(false);
        }
    }

    void OnBecameInvisible()
    {
        Destroy(this);
    }
}
