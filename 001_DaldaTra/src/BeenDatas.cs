/*
 * Persists two SDK values across app sessions through Unity PlayerPrefs: an integer flag and a
 * saved-time string. Unset keys read back as PlayerPrefs defaults, 0 and "" respectively.
 */
using UnityEngine;

namespace DaldaTra
{
    public class BeenDatas
    {
        public const int SAVEDELAY = 30;

        public static int IntroductSended
        {
            // GetInt returns 0 until some code stores a value under this key.
            get => PlayerPrefs.GetInt("IntroductionOnInistalation_WelbeviaWebConnection");
            set => PlayerPrefs.SetInt("IntroductionOnInistalation_WelbeviaWebConnection", value);
        }
        
        public static string LastSavedTime
        {
            get => PlayerPrefs.GetString("LastSavedTime_WelbeviaWebConnection_BI");
            set => PlayerPrefs.SetString("LastSavedTime_WelbeviaWebConnection_BI", value);
        }

    }
}
