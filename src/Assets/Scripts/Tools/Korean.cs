/*
 * Returns the Korean strings for each LanguageManager._string key. The dictionary is built only on
 * the first call and reused afterwards.
 */
using System.Collections.Generic;

public static class Korean
{

    /// <summary>
    /// Holds the finished table once built; null means GetStrings has not yet completed a build.
    /// </summary>
    private static Dictionary<LanguageManager._string, string> strings;
    public static Dictionary<LanguageManager._string, string> GetStrings()
    {
        // The field is set only after all Add calls succeed, so a failed build is retried on the
        // next call instead of leaving a half-filled table.
        if (Korean.strings == null)
        {
            Dictionary<LanguageManager._string, string> temp = new Dictionary<LanguageManager._string, string>();

            // Each key may be added only once, because Add throws ArgumentException on a repeat.
            // Keys missing from this list make indexer lookups throw. All 36 keys used here match
            // those in the other language tables.
            temp.Add(LanguageManager._string.spin, "회전하다");

            temp.Add(LanguageManager._string.reconnect, "다시 연결하다");

            temp.Add(LanguageManager._string.music, "음악");

            temp.Add(LanguageManager._string.soundEffects, "오디오 효과");

            temp.Add(LanguageManager._string.nickname, "별명");

            temp.Add(LanguageManager._string.language, "언어");

            temp.Add(LanguageManager._string.maxChars20, "최대 20 자");

            temp.Add(LanguageManager._string.comingSoon, "곧 이용 가능");

            temp.Add(LanguageManager._string.multiplier, "승수");

            temp.Add(LanguageManager._string.singleSpin, "단일 회전");

            temp.Add(LanguageManager._string.highScore, "높은 점수");

            temp.Add(LanguageManager._string.high, "높은");

            temp.Add(LanguageManager._string.low, "낮은");

            temp.Add(LanguageManager._string.highestMultipierReached, "획득 된 가장 높은 승수");

            temp.Add(LanguageManager._string.highestSingleSpin, "최고 싱글 스핀");

            temp.Add(LanguageManager._string.lowestSingleSpin, "최저 싱글 스핀");

            temp.Add(LanguageManager._string.lowScore, "낮은 점수");
            

            temp.Add(LanguageManager._string.unableToContactServer, "서버에 연결할 수 없습니다.");

            temp.Add(LanguageManager._string.pleaseUpdateApp, "응용 프로그램이 오래되었습니다. 업데이트하십시오.");

            temp.Add(LanguageManager._string.unableToProcessServerResponse, "서버 응답을 처리 할 수 없습니다.");

            temp.Add(LanguageManager._string.noMoreEnergy, "더 이상의 에너지 없음");

            temp.Add(LanguageManager._string.reachedServerRequestLimit, "서버 요청 한계에 도달했습니다.");

            temp.Add(LanguageManager._string.badServerRequest, "잘못된 서버 요청");

            // One entry for each language key, giving the language names shown to Korean readers.
            temp.Add(LanguageManager._string.chinese, "중국말");

            temp.Add(LanguageManager._string.english, "영어");

            temp.Add(LanguageManager._string.french, "프랑스 국민");

            temp.Add(LanguageManager._string.german, "독일 사람");

            temp.Add(LanguageManager._string.italian, "이탈리아 사람");

            temp.Add(LanguageManager._string.japanese, "일본어");

            temp.Add(LanguageManager._string.korean, "한국어");

            temp.Add(LanguageManager._string.portuguese, "포르투갈 인");

            temp.Add(LanguageManager._string.russian, "러시아인");

            temp.Add(LanguageManager._string.spanish, "스페인 사람");


            temp.Add(LanguageManager._string.maxNumberOfNicknameChanges, "최대 닉네임 변경 횟수에 도달했습니다.");

            temp.Add(LanguageManager._string.maxBonusEnergyReached, "가능한 최대 금액의 보너스 에너지에 도달했다.");

            temp.Add(LanguageManager._string.play, "놀이");

            Korean.strings = temp;

        }

        // Returns the shared cached instance rather than a copy, so changes made by callers
        // persist for every later call.
        return Korean.strings;
    }

}
