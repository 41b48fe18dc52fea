/*
 * Supplies the English text for each LanguageManager._string key listed below, built into a
 * dictionary on the first GetStrings call and cached in a static field for every later call. Its
 * keys match the Chinese, French, German and Italian tables entry for entry, so adding a key means
 * adding a line to each table. The maxChars20 text states the same 20-character limit that
 * SettingsManager checks before sending a nickname.
 */
using System.Collections.Generic;
using UnityEngine;

public static class English
{
    /// <summary>
    /// Null before the first call, then the one table shared by every caller for as long as the
    /// static field lives.
    /// </summary>
    static Dictionary<LanguageManager._string, string> strings;
    /// <summary>
    /// Every call after the first returns the same instance, so callers get the live cache rather
    /// than a copy.
    /// </summary>
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        if(strings == null)
        {
            // Each pair goes through Dictionary.Add, so repeating a key throws ArgumentException
            // when the table is first built.
            strings = new Dictionary<LanguageManager._string, string>()
            {
                {LanguageManager._string.spin, "SPIN"},
                {LanguageManager._string.reconnect, "RECONNECT"},
                {LanguageManager._string.music, "MUSIC"},
                {LanguageManager._string.soundEffects, "SOUND EFFECTS"},
                {LanguageManager._string.nickname, "NICKNAME"},
                {LanguageManager._string.language, "LANGUAGE"},
                {LanguageManager._string.maxChars20, "20 CHARS. MAX"},
                {LanguageManager._string.comingSoon, "COMING SOON"},
                {LanguageManager._string.multiplier, "MULTIPLIER"},
                {LanguageManager._string.singleSpin, "SINGLE SPIN"},
                {LanguageManager._string.highScore, "HIGH SCORE"},
                {LanguageManager._string.high, "HIGH"},
                {LanguageManager._string.low, "LOW"},
                {LanguageManager._string.highestMultipierReached, "HIGHEST MULTIPLIER REACHED"},
                {LanguageManager._string.highestSingleSpin, "HIGHEST SINGLE SPIN"},
                {LanguageManager._string.lowestSingleSpin, "LOWEST SINGLE SPIN"},
                {LanguageManager._string.lowScore, "LOW SCORE"},
                {LanguageManager._string.unableToContactServer, "UNABLE TO CONTACT SERVER"},
                {LanguageManager._string.pleaseUpdateApp, "APPLICATION IS OUTDATED, PLEASE UPDATE"},
                {LanguageManager._string.unableToProcessServerResponse, "UNABLE TO PROCESS SERVER RESPONSE"},
                {LanguageManager._string.noMoreEnergy, "NO MORE ENERGY"},
                {LanguageManager._string.reachedServerRequestLimit, "REACHED SERVER REQUEST LIMIT"},
                {LanguageManager._string.badServerRequest, "BAD SERVER REQUEST"},
                {LanguageManager._string.chinese, "CHINESE"},
                {LanguageManager._string.english, "ENGLISH"},
                {LanguageManager._string.french, "FRENCH"},
                {LanguageManager._string.german, "GERMAN"},
                {LanguageManager._string.italian, "ITALIAN"},
                {LanguageManager._string.japanese, "JAPANESE"},
                {LanguageManager._string.korean, "KOREAN"},
                {LanguageManager._string.portuguese, "PORTUGUESE"},
                {LanguageManager._string.russian, "RUSSIAN"},
                {LanguageManager._string.spanish, "SPANISH"},
                {LanguageManager._string.maxNumberOfNicknameChanges, "YOU HAVE REACHED THE MAXIMUM NUMBER OF DAILY NICKNAME CHANGES"},
                {LanguageManager._string.maxBonusEnergyReached, "YOU HAVE RECEIVED THE HIGHEST POSSIBLE AMOUNT OF BONUS ENERGY"},
                {LanguageManager._string.play, "PLAY"}
            };
        }
        
        // A key missing from the list above has no entry. Reading such a key with the indexer
        // throws KeyNotFoundException, while TryGetValue returns false.
        return strings;
    }
        
}
