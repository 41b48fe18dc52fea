/*
 * Supplies the French text for each LanguageManager._string key as a dictionary that is created
 * once, on the first GetStrings call, and then reused from a static field. Its keys line up one
 * for one with the English, Chinese, German and Italian tables. A key added to the enum but left
 * out here has no French entry, so a lookup of it by indexer throws. Accented letters are ordinary
 * characters in these C# string literals.
 */
using System.Collections.Generic;
using UnityEngine;

public static class French
{
    /// <summary>
    /// Null until the first GetStrings call. From then on it holds the only French table, which
    /// every caller shares.
    /// </summary>
    static Dictionary<LanguageManager._string, string> strings;
    /// <summary>
    /// Checks the cache and builds the table only on the first call. Each call returns the cached
    /// object, so a caller that adds or removes entries changes the table for everyone.
    /// </summary>
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        if(strings == null)
        {
            // Add is called for each listed pair, so a duplicated key throws ArgumentException on
            // the first call instead of keeping one of the values.
            strings = new Dictionary<LanguageManager._string, string>()
            {
                {LanguageManager._string.spin, "TOURNER"},
                {LanguageManager._string.reconnect, "RECONNECTER"},
                {LanguageManager._string.music, "MUSIQUE"},
                {LanguageManager._string.soundEffects, "EFFETS SONORES"},
                {LanguageManager._string.nickname, "SURNOM"},
                {LanguageManager._string.language, "LANGUE"},
                {LanguageManager._string.maxChars20, "20 CARACTÈRES MAX."},
                {LanguageManager._string.comingSoon, "ARRIVE BIENTÔT"},
                {LanguageManager._string.multiplier, "MULTIPLICATEUR"},
                {LanguageManager._string.singleSpin, "SPIN UNIQUE"},
                {LanguageManager._string.highScore, "SCORE ÉLEVÉ"},
                {LanguageManager._string.high, "ÉLEVÉ"},
                {LanguageManager._string.low, "FAIBLE"},
                {LanguageManager._string.highestMultipierReached, "MULTIPLICATEUR LE PLUS ÉLEVÉ ATTEINT"},
                {LanguageManager._string.highestSingleSpin, "PLUS HAUT SPIN UNIQUE"},
                {LanguageManager._string.lowestSingleSpin, "PLUS BAS SPIN UNIQUE"},
                {LanguageManager._string.lowScore, "FAIBLE SCORE"},
                {LanguageManager._string.unableToContactServer, "IMPOSSIBLE DE CONTACTER LE SERVEUR"},
                {LanguageManager._string.pleaseUpdateApp, "L'APPLICATION EST OBSOLÈTE, S'IL VOUS PLAÎT METTRE À JOUR"},
                {LanguageManager._string.unableToProcessServerResponse, "INCAPABLE DE TRAITER LA RÉPONSE DU SERVEUR"},
                {LanguageManager._string.noMoreEnergy, "PAS PLUS D'ÉNERGIE"},
                {LanguageManager._string.reachedServerRequestLimit, "DÉPASSÉ LA LIMITE DE DEMANDES DU SERVEUR"},
                {LanguageManager._string.badServerRequest, "MAUVAISE REQUÊTE DU SERVEUR"},
                {LanguageManager._string.chinese, "CHINOISE"},
                {LanguageManager._string.english, "ANGLAISE"},
                {LanguageManager._string.french, "FRANÇAISE"},
                {LanguageManager._string.german, "ALLEMANDE"},
                {LanguageManager._string.italian, "ITALIENNE"},
                {LanguageManager._string.japanese, "JAPONAISE"},
                {LanguageManager._string.korean, "CORÉENNE"},
                {LanguageManager._string.portuguese, "PORTUGAISE"},
                {LanguageManager._string.russian, "RUSSE"},
                {LanguageManager._string.spanish, "ESPANOL"},
                {LanguageManager._string.maxNumberOfNicknameChanges, "VOUS AVEZ ATTEINT LE NOMBRE MAXIMAL DE CHANGEMENTS DE PSEUDONYMES QUOTIDIENS"},
                {LanguageManager._string.maxBonusEnergyReached, "VOUS AVEZ REÇU LA PLUS GRANDE QUANTITÉ POSSIBLE D'ÉNERGIE BONUS"},
                {LanguageManager._string.play, "JOUER"}
            };
        }
        
        // Returns the shared cached table, not a copy.
        return strings;
    }
        
}
