using UnityEngine;

public static class LanguageManager
{
    /// <summary>
    /// Chinese on a Chinese system, English on any other.
    /// </summary>
    public static LanguageType NowLanguage
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Chinese ? LanguageType.Chinese : LanguageType.English;
        }
    }
}
