/*
 * Builds the Spanish strings for each LanguageManager._string key once and returns the cached
 * dictionary on each later call.
 */
using System.Collections.Generic;

public static class Spanish
{

    /// <summary>
    /// Null until the first successful build, and after that the finished table.
    /// </summary>
    private static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // Filling happens in a local that becomes visible through the field only when complete. An
        // exception during filling leaves the field null, and the next call builds the table
        // again.
        if (Spanish.strings == null)
        {
            Dictionary<LanguageManager._string, string> temp = new Dictionary<LanguageManager._string, string>();

            // Add rejects a repeated key by throwing ArgumentException, so each enum value is
            // listed once. Keys not listed are absent, and reading them with the indexer throws
            // KeyNotFoundException. The table holds 36 entries, stored in capitals.
            temp.Add(LanguageManager._string.spin, "GIRAR");

            temp.Add(LanguageManager._string.reconnect, "RECONECTAR");

            temp.Add(LanguageManager._string.music, "MÚSICA");

            temp.Add(LanguageManager._string.soundEffects, "EFECTOS DE SONIDO");

            temp.Add(LanguageManager._string.nickname, "APODO");

            temp.Add(LanguageManager._string.language, "IDIOMA");

            temp.Add(LanguageManager._string.maxChars20, "20 CARACTERES MÁX.");

            temp.Add(LanguageManager._string.comingSoon, "DISPONIBLE PRONTO");

            temp.Add(LanguageManager._string.multiplier, "MULTIPLICADOR");

            temp.Add(LanguageManager._string.singleSpin, "GIRO ÚNICO");

            temp.Add(LanguageManager._string.highScore, "PUNTUACIÓN ALTO");

            temp.Add(LanguageManager._string.high, "ALTO");

            temp.Add(LanguageManager._string.low, "BAJO");

            temp.Add(LanguageManager._string.highestMultipierReached, "MULTIPLICADOR MÁS ALTO ALCANZADO");

            temp.Add(LanguageManager._string.highestSingleSpin, "GIRO MÁS VALIOSO");

            temp.Add(LanguageManager._string.lowestSingleSpin, "GIRO MÁS PERDEDOR");

            temp.Add(LanguageManager._string.lowScore, "PUNTUACIÓN BAJO");
            

            temp.Add(LanguageManager._string.unableToContactServer, "INCAPAZ DE CONTACTAR CON EL SERVIDOR");

            temp.Add(LanguageManager._string.pleaseUpdateApp, "LA APLICACIÓN ESTÁ DESACTUALIZADA, POR FAVOR ACTUALICE");

            temp.Add(LanguageManager._string.unableToProcessServerResponse, "NO SE PUEDE PROCESAR LA SOLICITUD DEL SERVIDOR");

            temp.Add(LanguageManager._string.noMoreEnergy, "NO AI MAS ENERGIA");

            temp.Add(LanguageManager._string.reachedServerRequestLimit, "LÍMITE DE SOLICITUD DEL SERVIDOR ALCANZADO");

            temp.Add(LanguageManager._string.badServerRequest, "SOLICITUD DE SERVIDOR INVÁLIDA");

            // Names of the selectable languages in Spanish, one per language key.
            temp.Add(LanguageManager._string.chinese, "CHINO");

            temp.Add(LanguageManager._string.english, "INGLÉS");

            temp.Add(LanguageManager._string.french, "FRANCÉS");

            temp.Add(LanguageManager._string.german, "ALEMÁN");

            temp.Add(LanguageManager._string.italian, "ITALIANO");

            temp.Add(LanguageManager._string.japanese, "JAPONÉS");

            temp.Add(LanguageManager._string.korean, "COREANO");

            temp.Add(LanguageManager._string.portuguese, "PORTUGUÉS");

            temp.Add(LanguageManager._string.russian, "RUSO");

            temp.Add(LanguageManager._string.spanish, "ESPAÑOL");


            // The two limit messages and the play label close the table.
            temp.Add(LanguageManager._string.maxNumberOfNicknameChanges, "HAS ALCANZADO EL NÚMERO MÁXIMO DE CAMBIOS DE APODO DIARIOS.");

            temp.Add(LanguageManager._string.maxBonusEnergyReached, "HAS RECIBIDO LA MAYOR CANTIDAD POSIBLE DE ENERGÍA DE BONIFICACIÓN.");

            temp.Add(LanguageManager._string.play, "JUGAR");

            Spanish.strings = temp;

        }

        // Returns the shared instance, so entries changed by any caller are seen by all later
        // callers.
        return Spanish.strings;
    }
}
