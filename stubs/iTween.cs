// Small replacement for iTween's Hash and ValueTo: a value tweened linearly over frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < pairs.Length; i += 2)
            table[pairs[i]] = pairs[i + 1];
        return table;
    }

    /// <summary>Sends "onupdate" to target with each frame's value from "from" to "to" over "time" seconds; the last is exactly "to".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Run(args));
    }

    IEnumerator Run(Hashtable args)
    {
        float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]), time = Convert.ToSingle(args["time"]);
        bool ints = args["from"] is int && args["to"] is int;
        for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
        {
            float value = from + (to - from) * elapsed / time;
            gameObject.SendMessage((string)args["onupdate"], ints ? (object)(int)value : value);
            yield return null;
        }
        gameObject.SendMessage((string)args["onupdate"], ints ? (object)(int)to : to);
        Destroy(this);
    }
}
