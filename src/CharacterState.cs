using UnityEngine;
using System.Collections;

public class CharacterState : MonoBehaviour
{
    public float speed;
    public float effectTime;
    public GameObject transformedLook;
    public GameObject starEffect;
    bool running;

    private void Awake()
    {
        Start.start += Run;
        CharacterInteract.gameOver += Stop;
    }

    /// <summary>
    /// The run hash is read here, after AnimatorHashIDs has made it in Awake.
    /// </summary>
    void Run()
    {
        running = true;
        GetComponent<Animator>().SetBool(GetComponent<AnimatorHashIDs>().run, true);
    }

    void Stop(bool win)
    {
        running = false;
        GetComponent<Animator>().SetBool(GetComponent<AnimatorHashIDs>().run, false);
    }

    void Update()
    {
        if (running)
        {
            transform.position += Vector3.right * speed * Time.deltaTime;
        }
    }

    public void EffectTransform()
    {
        StartCoroutine(ShowEffect(transformedLook));
    }

    public void GotStar()
    {
        StartCoroutine(ShowEffect(starEffect));
    }

    IEnumerator ShowEffect(GameObject effect)
    {
        // Ends what an earlier pickup showed, whose coroutine EffectOnTaken has stopped.
        transformedLook.SetActive(false);
        starEffect.SetActive(false);
        effect.SetActive(true);
        yield return new WaitForSeconds(effectTime);
        effect.SetActive(false);
    }
}
