/*
 * Builds the Japanese table that maps each LanguageManager._string key to its display text on the
 * first call, then returns that same cached dictionary on every later call.
 */
using System.Collections.Generic;

public static class Japanese {

    /// <summary>
    /// Null until the first GetStrings call finishes building the table; from then on it holds the
    /// built table.
    /// </summary>
    private static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // The table is filled in a local and assigned to the field only when complete, so an
        // exception part-way through leaves the field null and the next call builds it again.
        if(Japanese.strings == null)
        {
            Dictionary<LanguageManager._string, string> temp = new Dictionary<LanguageManager._string, string>();

            // Dictionary.Add throws on a duplicate key, so each enum value can appear only once. A
            // key left out is simply absent, and reading it through the indexer throws
            // KeyNotFoundException. There are 36 entries.
            temp.Add(LanguageManager._string.spin, "スピン");

            temp.Add(LanguageManager._string.reconnect, "再接続する");

            temp.Add(LanguageManager._string.music, "譜面");

            temp.Add(LanguageManager._string.soundEffects,"音響効果");

            temp.Add(LanguageManager._string.nickname, "ニックネーム");

            temp.Add(LanguageManager._string.language, "言語");

            temp.Add(LanguageManager._string.maxChars20, "最大20文字");

            temp.Add(LanguageManager._string.comingSoon, "近日公開");

            temp.Add(LanguageManager._string.multiplier, "マルチプライヤー");

            temp.Add(LanguageManager._string.singleSpin, "シングルスピン");

            temp.Add(LanguageManager._string.highScore, "高得点");

            temp.Add(LanguageManager._string.high, "高い");

            temp.Add(LanguageManager._string.low, "低");

            temp.Add(LanguageManager._string.highestMultipierReached, "到達した最高乗数");

            temp.Add(LanguageManager._string.highestSingleSpin, "最高のシングルスピン");

            temp.Add(LanguageManager._string.lowestSingleSpin, "最悪のシングルスピン");

            temp.Add(LanguageManager._string.lowScore, "低得点");
           

            temp.Add(LanguageManager._string.unableToContactServer,"サーバーに接続できませんでした");

            temp.Add(LanguageManager._string.pleaseUpdateApp, "アプリケーションが古くなっています。更新してください");

            temp.Add(LanguageManager._string.unableToProcessServerResponse, "サーバーの応答を処理できません");

            temp.Add(LanguageManager._string.noMoreEnergy, "これ以上エネルギー");

            temp.Add(LanguageManager._string.reachedServerRequestLimit, "サーバー要求制限に達した");

            temp.Add(LanguageManager._string.badServerRequest, "不正なサーバー要求");

            // Display names for the selectable languages, one per language key.
            temp.Add(LanguageManager._string.chinese, "中国語");

            temp.Add(LanguageManager._string.english, "英語");

            temp.Add(LanguageManager._string.french, "フランス語");

            temp.Add(LanguageManager._string.german, "ドイツ人");

            temp.Add(LanguageManager._string.italian, "イタリアの");

            temp.Add(LanguageManager._string.japanese, "日本人");

            temp.Add(LanguageManager._string.korean, "韓国語");

            temp.Add(LanguageManager._string.portuguese, "ポルトガル語");

            temp.Add(LanguageManager._string.russian, "ロシア");
    
            temp.Add(LanguageManager._string.spanish, "スペイン語");


            temp.Add(LanguageManager._string.maxNumberOfNicknameChanges, "あなたは毎日のニックネームの変更の最大数に達しました");

            temp.Add(LanguageManager._string.maxBonusEnergyReached, "あなたは最高のボーナスエネルギー量に到達しました");

            temp.Add(LanguageManager._string.play,"プレー");

            Japanese.strings = temp;

        }

        // Every caller receives the same instance, so an entry one caller changes is seen by all
        // later callers.
        return Japanese.strings;
    }
   
}
