/*
 * Works once: the first collider tagged Hunter to enter is hidden with a vanish effect, and then
 * the trap hides itself.
 */
using UnityEngine;

public class GhostClearTrap : MonoBehaviour
{

    public GameController gcScript;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Hunter"))
        {
            ClearObj(col);
        }
    }

    void ClearObj(Collider2D col)
    {
        col.gameObject.SetActive(false);
        gcScript.ShowEnemyDisapearEffect(col.transform);
        gameObject.SetActive(false);
    }
}
