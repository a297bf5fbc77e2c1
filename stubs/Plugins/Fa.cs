// Stands in for the Persian text helper plugin: Fa.faConvert shapes typed Persian letters into
// their presentation forms and reverses them, the form the game keeps its own Persian strings in;
// SetPersian holds the flag the registry sets on its name field.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class Fa
{
    // Each row: the letter, its isolated and final forms, then its initial and medial forms if it
    // joins the letter after it.
    static readonly string[] Table =
    {
        "آﺁﺂ", "اﺍﺎ", "بﺏﺐﺑﺒ", "پﭖﭗﭘﭙ", "تﺕﺖﺗﺘ", "ثﺙﺚﺛﺜ", "جﺝﺞﺟﺠ", "چﭺﭻﭼﭽ", "حﺡﺢﺣﺤ", "خﺥﺦﺧﺨ",
        "دﺩﺪ", "ذﺫﺬ", "رﺭﺮ", "زﺯﺰ", "ژﮊﮋ", "سﺱﺲﺳﺴ", "شﺵﺶﺷﺸ", "صﺹﺺﺻﺼ", "ضﺽﺾﺿﻀ", "طﻁﻂﻃﻄ",
        "ظﻅﻆﻇﻈ", "عﻉﻊﻋﻌ", "غﻍﻎﻏﻐ", "فﻑﻒﻓﻔ", "قﻕﻖﻗﻘ", "کﮎﮏﮐﮑ", "گﮒﮓﮔﮕ", "لﻝﻞﻟﻠ", "مﻡﻢﻣﻤ", "نﻥﻦﻧﻨ",
        "وﻭﻮ", "هﻩﻪﻫﻬ", "یﯼﯽﯾﯿ"
    };

    static readonly Dictionary<char, string> Forms = Table.ToDictionary(row => row[0]);

    public static string faConvert(string text)
    {
        char[] shaped = new char[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            string forms;
            if (!Forms.TryGetValue(text[i], out forms))
            {
                shaped[i] = text[i];
                continue;
            }
            string before = Neighbour(text, i, -1);
            bool joinsBefore = before != null && before.Length == 5;
            bool joinsAfter = forms.Length == 5 && Neighbour(text, i, 1) != null;
            shaped[i] = forms[1 + (joinsBefore ? 1 : 0) + (joinsAfter ? 2 : 0)];
        }
        System.Array.Reverse(shaped);
        // Latin letters and digits read left to right: put each run back in order.
        return Regex.Replace(new string(shaped), "[A-Za-z0-9۰-۹]+", run => new string(run.Value.Reverse().ToArray()));
    }

    // The letter next to text[i] in the given direction, skipping vowel marks; null if none.
    static string Neighbour(string text, int i, int step)
    {
        for (int j = i + step; j >= 0 && j < text.Length; j += step)
        {
            if (text[j] < '\u064B' || text[j] > '\u0652')
                return Forms.TryGetValue(text[j], out string forms) ? forms : null;
        }
        return null;
    }
}

public class SetPersian : MonoBehaviour
{
    public bool chek;
}
