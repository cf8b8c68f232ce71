/*
 * Shows the pumpkin count on its text, using the cached number strings from ToStringLookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPumpkin : MonoBehaviour
{
    public Text pumpkinText;

    public void ShowOnUI(int count)
    {
        pumpkinText.text = count.ToStringLookup();
    }
}
