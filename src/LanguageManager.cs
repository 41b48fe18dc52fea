/*
 * Holds the active language's string table and serves localized text by string id, returning
 * "?????" for missing or unknown ids. ChangeLanguage swaps in the table from the per-language
 * classes and pushes the new text to each GetLocalizedString object registered through the
 * two-argument lookup.
 */
using System.Collections.Generic;

public class LanguageManager
{
    /// <summary>
    /// Current table from _string to text, replaced whole on each language change.
    /// </summary>
    public Dictionary<_string, string> index;

    /// <summary>
    /// Objects refreshed on each language change; the two-argument lookup adds its argument on
    /// every call, so repeated calls add it again.
    /// </summary>
    public List<GetLocalizedString> stringObjs = new List<GetLocalizedString>();

    /// <summary>
    /// Member order gives the numeric id accepted by the int overload of ChangeLanguage, e.g. 1 is
    /// English.
    /// </summary>
    public enum Languages
    {
        Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish
    }

   public LanguageManager(int languageId)
    {
        ChangeLanguage(languageId);
    }

    /// <summary>
    /// Ids outside Languages are ignored and the current table is kept.
    /// </summary>
    public void ChangeLanguage(int languageId)
    {
        if (System.Enum.IsDefined(typeof(Languages), languageId))
        {
            ChangeLanguage((Languages)languageId);
        }
    }

    public void ChangeLanguage(Languages language)
    {
        switch (language)
        {
            case Languages.Chinese:
                index = Chinese.GetStrings();
                break;
            case Languages.French:
                index = French.GetStrings();
                break;
            case Languages.German:
                index = German.GetStrings();
                break;
            case Languages.Italian:
                index = Italian.GetStrings();
                break;
            case Languages.Japanese:
                index = Japanese.GetStrings();
                break;
            case Languages.Korean:
                index = Korean.GetStrings();
                break;
            case Languages.Portuguese:
                index = Portuguese.GetStrings();
                break;
            case Languages.Russian:
                index = Russian.GetStrings();
                break;
            case Languages.Spanish:
                index = Spanish.GetStrings();
                break;
            // English comes from the default branch, so it also covers any value not listed above.
            default:
                index = English.GetStrings();
                break;
        }


        // Registered objects whose id is missing from the new table keep their old text.
        foreach (GetLocalizedString obj in stringObjs)
        {
            if (index.ContainsKey(obj.stringId))
            {
                obj.UpdateString(index[obj.stringId]);
            }
        }
    }


    public string GetLocalizedString(_string _string)
    {
        if (index.ContainsKey(_string))
        {
            return index[_string];
        }

        return "?????";
    }

    public string GetLocalizedString(_string _string,GetLocalizedString stringObj)
    {
        stringObjs.Add(stringObj);

        if (index.ContainsKey(_string))
        {
            return index[_string];
        }

        return "?????";
    }

    /// <summary>
    /// The id is checked against _string first, so a number past the last member returns the
    /// placeholder too.
    /// </summary>
    public string GetLocalizedString(int _stringId)
    {
        if(System.Enum.IsDefined(typeof(_string), _stringId))
        {
            if (index.ContainsKey((_string)_stringId))
            {
                return index[(_string)_stringId];
            }

            return "?????";
        }

        return "?????";
    }

    /// <summary>
    /// The numbers in the comments are the implicit enum values; GetLocalizedString(int) maps by
    /// them, so members must keep their order.
    /// </summary>
    public enum _string
     {
        spin, //0
        reconnect, //1
        music, //2
        soundEffects, //3
        nickname, //4
        language, //5
        maxChars20, //6
        multiplier, //7
        singleSpin, //8
        highScore, //9
        high, //10
        low, //11
        comingSoon, //12
        unableToContactServer,//13
        badServerRequest, //14
        pleaseUpdateApp, //15
        unableToProcessServerResponse, //16
        noMoreEnergy, //17
        reachedServerRequestLimit,  //18
        chinese, //19
        english, //20
        french, //21
        german, //22
        italian, //23
        japanese, //24
        korean, //25
        portuguese, //26
        russian,//27
        spanish, //28
        highestMultipierReached, //29
        highestSingleSpin, //30
        lowestSingleSpin, //31
        lowScore, //32
        maxNumberOfNicknameChanges, //33
        maxBonusEnergyReached, //34
        play // 35 
    }
}
