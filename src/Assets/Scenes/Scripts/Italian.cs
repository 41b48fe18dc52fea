/*
 * Supplies the Italian text for each LanguageManager._string key, creating the dictionary once on
 * the first GetStrings call and caching it in a static field. It follows the same pattern and key
 * set as the Chinese, English, French and German tables, so the five stay interchangeable for the
 * same keys. Any new enum member that needs text has to be added to each table.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Italian
{
    /// <summary>
    /// Holds null until GetStrings runs, then the one Italian table that every caller shares.
    /// </summary>
    static Dictionary<LanguageManager._string, string> strings;
    /// <summary>
    /// Only the first call constructs the table. All calls return the same cached reference, so
    /// changes made by one caller are visible to the rest.
    /// </summary>
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        if(strings == null)
        {
            // The pairs are added through Add, so a key listed twice throws ArgumentException the
            // first time the table is built.
            strings = new Dictionary<LanguageManager._string, string>()
            {
                {LanguageManager._string.spin, "GIRARE"},
                {LanguageManager._string.reconnect, "RICOLLEGARE"},
                {LanguageManager._string.music, "MUSICA"},
                {LanguageManager._string.soundEffects, "EFFETTI SONORI"},
                {LanguageManager._string.nickname, "SOPRANNOME"},
                {LanguageManager._string.language, "LINGUAGGIO"},
                {LanguageManager._string.maxChars20, "MASSIMO 20 CARATTERI"},
                {LanguageManager._string.comingSoon, "PROSSIMAMENTE"},
                {LanguageManager._string.multiplier, "MOLTIPLICATORE"},
                {LanguageManager._string.singleSpin, "SINGOLO TURNO"},
                {LanguageManager._string.highScore, "PUNTEGGIO ALTO"},
                {LanguageManager._string.high, "ALTO"},
                {LanguageManager._string.low, "BASSO"},
                {LanguageManager._string.highestMultipierReached, "PIÙ ALTO MOLTIPLICATORE RAGGIUNTO"},
                {LanguageManager._string.highestSingleSpin, "PIÙ ALTO TURNO SINGOLO"},
                {LanguageManager._string.lowestSingleSpin, "PIÙ BASSO TURNO SINGOLO"},
                {LanguageManager._string.lowScore, "PUNTEGGIO BASSO"},
                {LanguageManager._string.unableToContactServer, "NON È STATO POSSIBILE CONTATTARE IL SERVE"},
                {LanguageManager._string.pleaseUpdateApp, "L'APPLICAZIONE È OBSOLETA, SI PREGA DI AGGIORNARE"},
                {LanguageManager._string.unableToProcessServerResponse, "IMPOSSIBILE ELABORARE LA RISPOSTA DEL SERVER"},
                {LanguageManager._string.noMoreEnergy, "NON PIÙ ENERGIA"},
                {LanguageManager._string.reachedServerRequestLimit, "RAGGIUNTO IL LIMITE DI RICHIESTE DEL SERVER"},
                {LanguageManager._string.badServerRequest, "RICHIESTA IMPREVISTA DEL SERVER"},
                {LanguageManager._string.chinese, "CINESE"},
                {LanguageManager._string.english, "INGLESE"},
                {LanguageManager._string.french, "FRANCESE"},
                {LanguageManager._string.german, "TEDESCO"},
                {LanguageManager._string.italian, "ITALIAN"},
                {LanguageManager._string.japanese, "GIAPPONESE"},
                {LanguageManager._string.korean, "COREANO"},
                {LanguageManager._string.portuguese, "PORTOGHESE"},
                {LanguageManager._string.russian, "RUSSO"},
                {LanguageManager._string.spanish, "SPAGNOLO"},
                {LanguageManager._string.maxNumberOfNicknameChanges, "HAI RAGGIUNTO IL NUMERO MASSIMO GIORNALIERO DI MODIFICHE AL NICKNAME"},
                {LanguageManager._string.maxBonusEnergyReached, "HAI RICEVUTO LA MASSIMA QUANTITÀ POSSIBILE DI ENERGIA BONUS"},
                {LanguageManager._string.play, "GIOCARE"}
            };
        }
        
        // A key missing here has no entry: the indexer throws KeyNotFoundException for it and
        // TryGetValue returns false.
        return strings;
    }
        
}
