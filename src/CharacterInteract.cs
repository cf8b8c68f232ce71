using UnityEngine;

public class CharacterInteract : MonoBehaviour
{
    public delegate void GameOver(bool win);
    public static event GameOver gameOver;

    public void Die()
    {
        GetComponent<Animator>().SetTrigger(GetComponent<AnimatorHashIDs>().die);
        gameOver(false);
    }

    public void FinishLevel()
    {
        gameOver(true);
    }

    void OnDestroy()
    {
        // Handlers of a destroyed level must not be called after a reload.
        gameOver = null;
    }
}
