/*
 * Cycles through the localization languages every three seconds, starting three seconds after
 * Start, because test reschedules itself with Invoke.
 */
namespace I2.Loc
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ToggleLanguage : MonoBehaviour
    {
        void Start()
        {
            Invoke("test", 3);
        }

        void test()
        {
            List<string> languages = LocalizationManager.GetAllLanguages();
            int i = languages.IndexOf(LocalizationManager.CurrentLanguage);
            // An unknown current language falls back to the first entry; otherwise the index
            // wraps, so index 2 of 3 languages becomes 0.
            if (i < 0)
                i = 0;
            else
                i = (i + 1) % languages.Count;
            LocalizationManager.CurrentLanguage = languages[i];
            Invoke("test", 3);
        }
    }
}
