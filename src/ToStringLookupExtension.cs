using System.Collections.Generic;

public static class ToStringLookupExtension
{
    static readonly Dictionary<int, string> texts = new Dictionary<int, string>();

    /// <summary>
    /// Each number's text is made once and kept, so counting up on the UI does not make new strings.
    /// </summary>
    public static string ToStringLookup(this int value)
    {
        string text;
        if (!texts.TryGetValue(value, out text))
        {
            text = value.ToString();
            texts[value] = text;
        }
        return text;
    }
}
