/*
 * Hashes the animator names once in Awake so other components can pass these integers instead of
 * strings; every field reads zero before Awake runs.
 */
using UnityEngine;

public class AnimatorHashIDs : MonoBehaviour
{
    [HideInInspector]
    public int run;
    [HideInInspector]
    public int jump1;
    [HideInInspector]
    public int jump2;
    [HideInInspector]
    public int fall;
    [HideInInspector]
    public int die;
    [HideInInspector]
    public int slice;

    // Use this for initialization
    void Awake()
    {
        run = Animator.StringToHash("Run");
        jump1 = Animator.StringToHash("Jump1");
        jump2 = Animator.StringToHash("Jump2");
        fall = Animator.StringToHash("Fall");
        slice = Animator.StringToHash("Slice");
        die = Animator.StringToHash("Die");
    }
}
