/*
 * Supplies the German text for each LanguageManager._string key, built on the first call to
 * GetStrings and held in a static field for reuse. It carries the same key set as the other
 * language tables, so each enum member that needs on-screen text must appear in this table and in
 * each of the others. Because GetStrings hands back the cached instance directly, every caller
 * reads and can alter the same dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public static class German
{
    /// <summary>
    /// Null before the first GetStrings call, and the shared German table afterwards.
    /// </summary>
    static Dictionary<LanguageManager._string, string> strings;
    /// <summary>
    /// Builds the table only when the cache is empty. Every later call skips construction and
    /// returns the existing object.
    /// </summary>
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        if(strings == null)
        {
            // The initializer adds the pairs one by one with Add, so listing a key twice throws
            // ArgumentException when the table is first created.
            strings = new Dictionary<LanguageManager._string, string>()
            {
                {LanguageManager._string.spin, "DREHEN"},
                {LanguageManager._string.reconnect, "WIEDERHERSTELLEN"},
                {LanguageManager._string.music, "MUSIK"},
                {LanguageManager._string.soundEffects, "SOUNDEFFEKTE"},
                {LanguageManager._string.nickname, "SPITZNAME"},
                {LanguageManager._string.language, "SPRACHE"},
                {LanguageManager._string.maxChars20, "MAX. 20 ZEICHEN"},
                {LanguageManager._string.comingSoon, "DEMNÄCHST VERFÜGBAR"},
                {LanguageManager._string.multiplier, "MULTIPLIKATOR"},
                {LanguageManager._string.singleSpin, "EINZELNE DREHUNG"},
                {LanguageManager._string.highScore, "HIGHSCORE"},
                {LanguageManager._string.high, "HOCH"},
                {LanguageManager._string.low, "NIEDRIG"},
                {LanguageManager._string.highestMultipierReached, "HÖCHSTER MULTIPLIKATOR ERREICHT"},
                {LanguageManager._string.highestSingleSpin, "HÖCHSTE EINZELNE DREHUNG"},
                {LanguageManager._string.lowestSingleSpin, "NIEDRIGSTE EINZEL UMDREHUNG"},
                {LanguageManager._string.lowScore, "LOW SCORE"},
                {LanguageManager._string.unableToContactServer, "SERVERVERBINDUNG KONNTE NICHT HERGESTELLT WERDEN"},
                {LanguageManager._string.pleaseUpdateApp, "ANWENDUNG IST VERALTET, BITTE AKTUALISIEREN"},
                {LanguageManager._string.unableToProcessServerResponse, "SERVERANTWORT KANN NICHT VERARBEITET WERDEN"},
                {LanguageManager._string.noMoreEnergy, "NICHT MEHR ENERGIE"},
                {LanguageManager._string.reachedServerRequestLimit, "MAXIMALE SERVERANFRAGE ERREICHT"},
                {LanguageManager._string.badServerRequest, "FEHLERHAFTE SERVERANFRAGE"},
                {LanguageManager._string.chinese, "CHINESISCH"},
                {LanguageManager._string.english, "ENGLISCH"},
                {LanguageManager._string.french, "FRANZÖSISCH"},
                {LanguageManager._string.german, "DEUTSCHE"},
                {LanguageManager._string.italian, "ITALIENISCH"},
                {LanguageManager._string.japanese, "JAPANISCH"},
                {LanguageManager._string.korean, "KOREANISCH"},
                {LanguageManager._string.portuguese, "PORTUGIESISCH"},
                {LanguageManager._string.russian, "RUSSISCH"},
                {LanguageManager._string.spanish, "SPANISCH"},
                {LanguageManager._string.maxNumberOfNicknameChanges, "SIE HABEN DIE MAXIMALE ANZAHL AN TÄGLICHEN NICKNAMENSÄNDERUNGEN ERREICHT"},
                {LanguageManager._string.maxBonusEnergyReached, "SIE HABEN DIE HÖCHSTMÖGLICHE BONUSENERGIE ERHALTEN"},
                {LanguageManager._string.play, "ABSPIELEN"}
            };
        }
        
        // Looking up a key absent from the list above throws KeyNotFoundException through the
        // indexer, while TryGetValue returns false.
        return strings;
    }
        
}
