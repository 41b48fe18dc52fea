/*
 * Provides the Portuguese strings for each LanguageManager._string key, building the dictionary
 * once on the first call and handing back the cached copy on all later calls.
 */
using System.Collections.Generic;

public static class Portuguese
{

    /// <summary>
    /// Null until a build finishes; afterwards it keeps the finished table.
    /// </summary>
    private static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // Entries go into a local dictionary, which is published to the field only after the last
        // Add. An exception during filling therefore leaves the field null, and the following call
        // starts a fresh build.
        if (Portuguese.strings == null)
        {
            Dictionary<LanguageManager._string, string> temp = new Dictionary<LanguageManager._string, string>();

            // Add throws ArgumentException if a key repeats, so each enum value is listed once. A
            // key that is not listed is absent, and reading it with the indexer throws
            // KeyNotFoundException. This table holds 36 entries, all stored in capitals as
            // written.
            temp.Add(LanguageManager._string.spin, "GIRAR");

            temp.Add(LanguageManager._string.reconnect, "RECONECTAR");

            temp.Add(LanguageManager._string.music, "MUSICA");

            temp.Add(LanguageManager._string.soundEffects, "EFEITOS SONOROS");

            temp.Add(LanguageManager._string.nickname, "APELIDO");

            temp.Add(LanguageManager._string.language, "IDIOMA");

            temp.Add(LanguageManager._string.maxChars20, "20 CARACTERES MÁX.");

            temp.Add(LanguageManager._string.comingSoon, "EM BREVE");

            temp.Add(LanguageManager._string.multiplier, "MULTIPLICADOR");

            temp.Add(LanguageManager._string.singleSpin, "RODADA ÚNICA");

            temp.Add(LanguageManager._string.highScore, "PONTUAÇÃO MÁXIMA");

            temp.Add(LanguageManager._string.high, "ALTO");

            temp.Add(LanguageManager._string.low, "BAIXO");

            temp.Add(LanguageManager._string.highestMultipierReached, "MULTIPLICADOR MAIS ALTO ATINGIDO");

            temp.Add(LanguageManager._string.highestSingleSpin, "GIRO MAIS VALIOSO");

            temp.Add(LanguageManager._string.lowestSingleSpin, "GIRO MAIS PERDEDOR");

            temp.Add(LanguageManager._string.lowScore, "PONTUAÇÃO MINIMA");
                     

            temp.Add(LanguageManager._string.unableToContactServer, "NÂO FOI POSSÍVEL COMUNICAR COM O SERVIDOR");

            temp.Add(LanguageManager._string.pleaseUpdateApp, "APLICATIVO ESTÁ DESATUALIZADO, POR FAVOR ATUALIZE");

            temp.Add(LanguageManager._string.unableToProcessServerResponse, "INCAPAZ DE PROCESSAR A RESPOSTA DO SERVIDOR");

            temp.Add(LanguageManager._string.noMoreEnergy, "ENERGIA ESGOTADA");

            temp.Add(LanguageManager._string.reachedServerRequestLimit, "LIMITE DE SOLICITAÇÕES PARA O SERVIDOR ATINGIDO");

            temp.Add(LanguageManager._string.badServerRequest, "SOLICITAÇÃO INVÁLIDA AO SERVIDOR");

            // Names of the selectable languages as Portuguese text, one per language key.
            temp.Add(LanguageManager._string.chinese, "CHINÊS");

            temp.Add(LanguageManager._string.english, "INGLÊS");

            temp.Add(LanguageManager._string.french, "FRANCÊS");

            temp.Add(LanguageManager._string.german, "ALEMÃO");

            temp.Add(LanguageManager._string.italian, "ITALIANO");

            temp.Add(LanguageManager._string.japanese, "JAPONÊS");

            temp.Add(LanguageManager._string.korean, "COREANO");

            temp.Add(LanguageManager._string.portuguese, "PORTUGUÊS");

            temp.Add(LanguageManager._string.russian, "RUSSO");

            // After the language names come the two limit messages and the play label.
            temp.Add(LanguageManager._string.spanish, "ESPANHOL");


            temp.Add(LanguageManager._string.maxNumberOfNicknameChanges, "VOCÊ ATINGIU O NÚMERO MÁXIMO DE ALTERAÇÕES DIÁRIAS DE APELIDOS");

            temp.Add(LanguageManager._string.maxBonusEnergyReached, "VOCÊ RECEBEU A MAIOR QUANTIDADE POSSÍVEL DE ENERGIA DE BÔNUS");

            temp.Add(LanguageManager._string.play, "JOGAR");

            Portuguese.strings = temp;

        }

        // Returns the shared dictionary itself rather than a copy, so any entry a caller adds or
        // changes is visible to all later callers.
        return Portuguese.strings;
    }

}
