/*
 * Maps the language Unity reports for the device to a two-letter code and returns it in lower
 * case, with English as the fallback. One static method reads Application.systemLanguage, chooses
 * an uppercase code through a switch, then lowercases the result. Nothing is cached, so each call
 * reflects the language reported at that moment.
 */
using UnityEngine;

public class LanguageHelper
{
    /// <summary>
    /// Static and stateless, so it can be called without an instance. Each branch yields exactly
    /// two letters; for example, SystemLanguage.German selects "DE", and the return step turns it
    /// into "de".
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        // Seeding the result with "EN" means a language the switch does not match still returns a
        // usable code instead of null or an empty string.
        string isoCode = "EN";
        // The switch assigns only the local variable and never returns early, so every path
        // reaches the single lowercase step at the end.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                isoCode = "AF";
                break;
            case SystemLanguage.Arabic:
                isoCode = "AR";
                break;
            case SystemLanguage.Basque:
                isoCode = "EU";
                break;
            case SystemLanguage.Belarusian:
                isoCode = "BE";
                break;
            case SystemLanguage.Bulgarian:
                isoCode = "BG";
                break;
            case SystemLanguage.Catalan:
                isoCode = "CA";
                break;
            case SystemLanguage.Chinese:
                isoCode = "ZH";
                break;
            case SystemLanguage.Czech:
                isoCode = "CS";
                break;
            case SystemLanguage.Danish:
                isoCode = "DA";
                break;
            case SystemLanguage.Dutch:
                isoCode = "NL";
                break;
            // This case assigns the same value as the seed, so removing it would not change the
            // result for English.
            case SystemLanguage.English:
                isoCode = "EN";
                break;
            case SystemLanguage.Estonian:
                isoCode = "ET";
                break;
            case SystemLanguage.Faroese:
                isoCode = "FO";
                break;
            case SystemLanguage.Finnish:
                isoCode = "FI";
                break;
            case SystemLanguage.French:
                isoCode = "FR";
                break;
            case SystemLanguage.German:
                isoCode = "DE";
                break;
            case SystemLanguage.Greek:
                isoCode = "EL";
                break;
            case SystemLanguage.Hebrew:
                isoCode = "IW";
                break;
            case SystemLanguage.Hungarian:
                isoCode = "HU";
                break;
            case SystemLanguage.Icelandic:
                isoCode = "IS";
                break;
            case SystemLanguage.Indonesian:
                isoCode = "IN";
                break;
            case SystemLanguage.Italian:
                isoCode = "IT";
                break;
            case SystemLanguage.Japanese:
                isoCode = "JA";
                break;
            case SystemLanguage.Korean:
                isoCode = "KO";
                break;
            case SystemLanguage.Latvian:
                isoCode = "LV";
                break;
            case SystemLanguage.Lithuanian:
                isoCode = "LT";
                break;
            case SystemLanguage.Norwegian:
                isoCode = "NO";
                break;
            case SystemLanguage.Polish:
                isoCode = "PL";
                break;
            case SystemLanguage.Portuguese:
                isoCode = "PT";
                break;
            case SystemLanguage.Romanian:
                isoCode = "RO";
                break;
            case SystemLanguage.Russian:
                isoCode = "RU";
                break;
            case SystemLanguage.SerboCroatian:
                isoCode = "SH";
                break;
            case SystemLanguage.Slovak:
                isoCode = "SK";
                break;
            case SystemLanguage.Slovenian:
                isoCode = "SL";
                break;
            case SystemLanguage.Spanish:
                isoCode = "ES";
                break;
            case SystemLanguage.Swedish:
                isoCode = "SV";
                break;
            case SystemLanguage.Thai:
                isoCode = "TH";
                break;
            case SystemLanguage.Turkish:
                isoCode = "TR";
                break;
            case SystemLanguage.Ukrainian:
                isoCode = "UK";
                break;
            // Unknown is matched explicitly but gets the same "EN" as the seed, so an undetected
            // language behaves like English.
            case SystemLanguage.Unknown:
                isoCode = "EN";
                break;
            case SystemLanguage.Vietnamese:
                isoCode = "VI";
                break;
            // Enum values with no case above land here and keep the seeded "EN". Adding a language
            // means adding a case with its code in uppercase, to match the table.
            default:
                break;
        }

        // The table stores uppercase codes, and callers receive them lowercased. For example,
        // Spanish goes from "ES" to "es", and a language with no case goes from "EN" to "en".
        return isoCode.ToLower();
    }
}
