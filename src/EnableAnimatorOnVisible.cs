/*
 * Switches on the Animator when the renderer becomes visible to a camera.
 */
using UnityEngine;

public class EnableAnimatorOnVisible : MonoBehaviour
{
    void OnBecameVisible()
    {
        GetComponent<Animator>().enabled = true;
    }
}
