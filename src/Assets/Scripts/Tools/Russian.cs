/*
 * Supplies the Russian strings for each LanguageManager._string key. The dictionary is filled only
 * on the first call, and every later call returns that cached dictionary.
 */
using System.Collections.Generic;

public static class Russian
{

    /// <summary>
    /// Stays null until a build succeeds, and then holds the finished table.
    /// </summary>
    private static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // The local is assigned to the field only after every Add has run. If an Add throws, the
        // field stays null, and the next GetStrings call rebuilds the table from scratch.
        if (Russian.strings == null)
        {
            Dictionary<LanguageManager._string, string> temp = new Dictionary<LanguageManager._string, string>();

            // Add throws ArgumentException when a key is repeated, so each enum value appears
            // exactly once. Omitted keys make indexer lookups fail with KeyNotFoundException. This
            // table has 36 entries, all written in capitals.
            temp.Add(LanguageManager._string.spin, "ВРАЩАТЬСЯ");

            temp.Add(LanguageManager._string.reconnect, "СОЕДИНЯТЬ");

            temp.Add(LanguageManager._string.music, "МУЗЫКА");

            temp.Add(LanguageManager._string.soundEffects, "ЗВУКОВЫЕ ЭФФЕКТЫ");

            temp.Add(LanguageManager._string.nickname, "ПРОЗВИЩЕ");

            temp.Add(LanguageManager._string.language, "ЯЗЫК");

            temp.Add(LanguageManager._string.maxChars20, "МАКСИМУМ 20 СИМВОЛОВ");

            temp.Add(LanguageManager._string.comingSoon, "СКОРО БУДЕТ ДОСТУПНО");

            temp.Add(LanguageManager._string.multiplier, "МНОЖИТЕЛЬ");

            temp.Add(LanguageManager._string.singleSpin, "ОДИН ОБОРОТ");

            temp.Add(LanguageManager._string.highScore, "РЕКОРД");

            temp.Add(LanguageManager._string.high, "ВЫСОКО");

            temp.Add(LanguageManager._string.low, "НИЗКИЙ");

            temp.Add(LanguageManager._string.highestMultipierReached, "САМЫЙ ВЫСОКИЙ ДОСТИГНУТЫЙ МНОЖИТЕЛЬ");

            temp.Add(LanguageManager._string.highestSingleSpin, "САМЫЙ ВЫГОДНЫЙ СПИН");

            temp.Add(LanguageManager._string.lowestSingleSpin, "ХУДШЕЕ ВРАЩЕНИЕ");

            temp.Add(LanguageManager._string.lowScore, "НИЗКИЙ БАЛЛ");
            

            temp.Add(LanguageManager._string.unableToContactServer, "НЕВОЗМОЖНО СВЯЗАТЬСЯ С СЕРВЕРОМ");

            temp.Add(LanguageManager._string.pleaseUpdateApp, "ПРИЛОЖЕНИЕ УСТАРЕЛО, ПОЖАЛУЙСТА, ОБНОВИТЕ");

            temp.Add(LanguageManager._string.unableToProcessServerResponse, "НЕВОЗМОЖНО ОБРАБОТАТЬ ОТВЕТ СЕРВЕРА");

            temp.Add(LanguageManager._string.noMoreEnergy, "НЕТ БОЛЬШЕ ЭНЕРГИИ");

            temp.Add(LanguageManager._string.reachedServerRequestLimit, "ДОСТИГНУТ ЛИМИТ ЗАПРОСОВ К СЕРВЕРУ");

            temp.Add(LanguageManager._string.badServerRequest, "НЕВЕРНЫЙ ЗАПРОС К СЕРВЕРУ");

            // Names of the selectable languages in Russian, one per language key.
            temp.Add(LanguageManager._string.chinese, "КИТАЙСКИЙ ЯЗЫК");

            temp.Add(LanguageManager._string.english, "АНГЛИЙСКИЙ");

            temp.Add(LanguageManager._string.french, "ФРАНЦУЗСКИЙ");

            temp.Add(LanguageManager._string.german, "НЕМЕЦКИЙ");

            temp.Add(LanguageManager._string.italian, "ИТАЛЬЯНСКИЙ");

            temp.Add(LanguageManager._string.japanese, "ЯПОНСКИЙ ЯЗЫК");

            temp.Add(LanguageManager._string.korean, "КОРЕЙСКИЙ ЯЗЫК");

            temp.Add(LanguageManager._string.portuguese, "ПОРТУГАЛЬСКИЙ");

            temp.Add(LanguageManager._string.russian, "РУССКИЙ");

            temp.Add(LanguageManager._string.spanish, "ИСПАНСКИЙ");


            // The last three entries are the two limit messages and the play label.
            temp.Add(LanguageManager._string.maxNumberOfNicknameChanges, "ВЫ ДОСТИГЛИ МАКСИМАЛЬНОГО КОЛИЧЕСТВА ЕЖЕДНЕВНЫХ ИЗМЕНЕНИЙ ПСЕВДОНИМА");

            temp.Add(LanguageManager._string.maxBonusEnergyReached, "ВЫ ПОЛУЧИЛИ МАКСИМАЛЬНО ВОЗМОЖНОЕ КОЛИЧЕСТВО БОНУСНОЙ ЭНЕРГИИ");

            temp.Add(LanguageManager._string.play, "ИГРАТЬ");

            Russian.strings = temp;

        }

        // Callers share this one instance, not a copy, so an entry changed by one caller persists
        // for all later callers.
        return Russian.strings;
    }

}
