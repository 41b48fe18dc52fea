/*
 * Supplies the Chinese text for every LanguageManager._string key listed below, as a dictionary
 * built on the first GetStrings call and kept in a static field afterwards. The English, French,
 * German and Italian tables have the same shape and the same keys, so a key added to the enum
 * needs an entry in each table to have text in every language.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Chinese
{
    /// <summary>
    /// Stays null until GetStrings first runs. After that it is the single shared table, so every
    /// caller receives the same instance.
    /// </summary>
    static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // The table is built lazily, so only the first call pays for building it.
        if(strings == null)
        {
            // A collection initializer calls Add for each pair, so a repeated key would throw
            // ArgumentException on the first call.
            strings = new Dictionary<LanguageManager._string, string>()
            {
                {LanguageManager._string.spin, "转动"},
                {LanguageManager._string.reconnect, "重新建立连接"},
                {LanguageManager._string.music, "音乐"},
                {LanguageManager._string.soundEffects, "声音特效"},
                {LanguageManager._string.nickname, "昵称"},
                {LanguageManager._string.language, "语言"},
                {LanguageManager._string.maxChars20, "最多20个字符"},
                {LanguageManager._string.comingSoon, "快来了"},
                {LanguageManager._string.multiplier, "乘数"},
                {LanguageManager._string.singleSpin, "单旋转"},
                {LanguageManager._string.highScore, "高分"},
                {LanguageManager._string.high, "高"},
                {LanguageManager._string.low, "低"},
                {LanguageManager._string.highestMultipierReached, "最高倍数器"},
                {LanguageManager._string.highestSingleSpin, "最高单旋转"},
                {LanguageManager._string.lowestSingleSpin, "最低的单旋转"},
                {LanguageManager._string.lowScore, "低分"},
                {LanguageManager._string.unableToContactServer, "无法连接服务器"},
                {LanguageManager._string.pleaseUpdateApp, "应用程序已过时，请更新"},
                {LanguageManager._string.unableToProcessServerResponse, "无法处理服务器响应"},
                {LanguageManager._string.noMoreEnergy, "没有更多的能量"},
                {LanguageManager._string.reachedServerRequestLimit, "达到服务器请求限制"},
                {LanguageManager._string.badServerRequest, "坏服务器请求"},
                {LanguageManager._string.chinese, "中文"},
                {LanguageManager._string.english, "英语"},
                {LanguageManager._string.french, "法国人"},
                {LanguageManager._string.german, "德语"},
                {LanguageManager._string.italian, "意大利语"},
                {LanguageManager._string.japanese, "日本人"},
                {LanguageManager._string.korean, "朝鲜的"},
                {LanguageManager._string.portuguese, "葡萄牙语"},
                {LanguageManager._string.russian, "俄语"},
                {LanguageManager._string.spanish, "西班牙语"},
                {LanguageManager._string.maxNumberOfNicknameChanges, "达到昵称更改每日限制"},
                {LanguageManager._string.maxBonusEnergyReached, "你已经获得了最高的奖励能量值"},
                {LanguageManager._string.play, "玩"}
            };
        }
        
        // Hands out the cached dictionary itself, not a copy, so an edit made through any returned
        // reference changes what later callers see.
        return strings;
    }
        
}
