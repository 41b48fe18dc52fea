/*
 * Fetches three leaderboards (score, single score and high multiplier) from a server and shows
 * them as rank rows in Unity UI panels. A small JSON reader turns each response into a tree of
 * MyJSON values. Each Get method records which board is active. It then either starts a POST
 * coroutine through the NetworkManager or, if that board's data is younger than
 * leaderboardValidForSecs, redraws from the cache. Success callbacks store the board's subtree
 * under its own key in savedLeaderboardData and redraw only if the user has not switched boards
 * meanwhile. The two score boards share the high/low panels, while the multiplier board uses the
 * single-list panel, so each Display method hides the other layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Every inspector reference below must be assigned, since the Display and error methods use them
/// directly.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    /// <summary>
    /// Cache lifetime in seconds, shared by all three boards and all instances because it is
    /// static. GetElapsedTime truncates to whole seconds and the test is strictly greater, so a
    /// cached board is refetched once 31 seconds have passed: 30.9 s truncates to 30, which is not
    /// greater than 30.
    /// </summary>
    public static int leaderboardValidForSecs = 30;

    /// <summary>
    /// The rank prefab is instantiated once per row, and its Initialize receives rank, nickname and
    /// score as strings, in that order. The error container is shown by UnssuccesfullServerRequest
    /// and hidden again by any successful response.
    /// </summary>
    [Header("General")]
    public RankItemController rankItemPrefab;
    public GameObject unsuccessfulServerRequestContainer;
    public Text unsuccessfulServerRequestMessage;

    /// <summary>
    /// The two-column layout shared by the score and single-score boards; DisplayHighMultiplier
    /// hides it.
    /// </summary>
    [Header("HighLowRanks")]
    public GameObject highLowContainer;
    public GameObject highContainer;
    public GameObject lowContainer;

    /// <summary>
    /// Each user container gets one row for the player, built from the response's user object on
    /// every draw.
    /// </summary>
    [Space(10)]
    public GameObject userHighContainer;
    public GameObject userLowContainer;

    /// <summary>
    /// Header texts are rewritten on every draw, because both score boards share these panels but
    /// need different titles.
    /// </summary>
    [Space(10)]
    public Text highScoreHeader;
    public Text lowScoreHeader;

    [Header("SingleRank")]
    public GameObject singleRankContainer;
    public GameObject singleContainer;

    [Space(10)]
    public Text singleScoreHeader;

    [Space(10)]
    public GameObject userSingleContainer;


    /// <summary>
    /// Taken from GameManager in Start; every Get method starts its request through it.
    /// </summary>
    NetworkManager networkManager;
    /// <summary>
    /// 0 = score, 1 = single score, 2 = high multiplier. It is set at the start of each Get call
    /// and checked by the success callbacks, so a reply for a board the user has left is cached but
    /// not drawn.
    /// </summary>
    int lastActiveLeaderboard;
    /// <summary>
    /// Each timestamp is taken when the request starts, not when it answers, so cache age counts
    /// from the request.
    /// </summary>
    DateTime lastRetrievedScoreTime;
    DateTime lastRetrievedSingleScoreTime;
    DateTime lastRetrievedMultiplierTime;

    /// <summary>
    /// Each flag is set true as soon as a request starts, so a repeated Get within the lifetime
    /// redraws instead of sending again. If that redraw happens before the first reply, the board's
    /// key is not yet in savedLeaderboardData: GetObject returns null, the next call throws, and
    /// the Display method's catch logs it.
    /// </summary>
    bool scoreRetrieved;
    bool singleScoreRetrieved;
    bool multiplierRetrieved;

    public void Start()
    {
        // Runs before the first frame; a Get call made earlier would find networkManager unset.
        networkManager = GameManager.instance.networkManager;

    }

    /// <summary>
    /// Reopens whichever board was last requested, refetching it if its cache has expired. The
    /// field starts at 0, so before any board is chosen this opens the score board; values outside
    /// 0 to 2 do nothing.
    /// </summary>
    public void GetLastActiveLeaderboard()
    {
        switch (lastActiveLeaderboard)
        {
            case 0:
                GetHighLowScore();
                break;
            case 1:
                GetHighLowSingleScore();
                break;
            case 2:
                GetHighMultiplier();
                break;
        }
    }

    #region HighLowLeaderboard

    /// <summary>
    /// Cache of server data keyed by board: "score", "singleScore" and "highMultiplier". It starts
    /// as an empty object so Add can store into it, and a later reply for the same board replaces
    /// the earlier entry.
    /// </summary>
    MyJSON savedLeaderboardData = new MyJSON(new Dictionary<string, MyJSON>());

    public void GetHighLowScore()
    {
        // Recorded before the cache check so the success callback knows this board is the one on
        // screen.
        lastActiveLeaderboard = 0;

        // Refetch when the board was never fetched, a previous request failed, or the cache is
        // older than the lifetime; otherwise redraw from savedLeaderboardData.
        if (!scoreRetrieved || (scoreRetrieved && GetElapsedTime(lastRetrievedScoreTime) > leaderboardValidForSecs))
        {
            Debug.Log("refresing score");
            // Timestamp and flag are set before the reply arrives, which marks the board fresh
            // while the request is in flight.
            lastRetrievedScoreTime = DateTime.Now;
            scoreRetrieved = true;
            // The coroutine calls the success method with the parsed response or
            // UnssuccesfullServerRequest with a message.
            StartCoroutine(networkManager.StartPostRequest("api/leaderboards/score", SuccessfullyRetrievedHighLowScore, UnssuccesfullServerRequest));
        }
        else
        {
            DisplayScore();
        }
    }

    /// <summary>
    /// Expects a response shaped as leaderboards.score. If "leaderboards" is absent, GetObject
    /// returns null and the chained call throws, which shows the localized error panel and clears
    /// the retrieved flags. If only "score" is absent, null is stored and the later draw logs the
    /// failure instead.
    /// </summary>
    public void SuccessfullyRetrievedHighLowScore(MyJSON myJSON)
    {
        // The error panel is hidden before parsing, so an unreadable body shows it again
        // immediately.
        HideUnsuccessfulServerRequestContainer();

        try
        {
            savedLeaderboardData.Add("score", myJSON.GetObject("leaderboards").GetObject("score"));
            if (lastActiveLeaderboard == 0)
            {
                DisplayScore();
            }
        }
        catch (Exception exc)
        {
            Debug.Log("Missing fields : " + exc.StackTrace);
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToProcessServerResponse));
        }
    }

    /// <summary>
    /// Rebuilds rows from the cached "score" subtree. List position gives the rank of top and
    /// bottom entries, while the player's rows take highRank and lowRank from the server.
    /// </summary>
    public void DisplayScore()
    {
        // Cleared first so a redraw never stacks new rows onto the previous ones.
        DestroyChildren(highContainer.transform);
        DestroyChildren(lowContainer.transform);
        DestroyChildren(userHighContainer.transform);
        DestroyChildren(userLowContainer.transform);

        // A missing field or malformed entry throws inside this block and stops drawing there;
        // rows already created stay, and the panel is still shown below.
        try
        {
            var high = savedLeaderboardData.GetObject("score").GetObject("high");
            var low = savedLeaderboardData.GetObject("score").GetObject("low");

            var user = savedLeaderboardData.GetObject("score").GetObject("user");

            // Ranks are 1-based positions in the array: the third element is drawn as rank "3".
            for (int i = 0; i < high.GetArray().Count; i++)
            {
                var curr = high.GetArray()[i];
                // GetString turns numeric scores into text, so an int score of 1200 arrives as
                // "1200".
                Instantiate(rankItemPrefab, highContainer.transform).Initialize((i + 1) + "", curr.GetObject("nickname").GetString(), curr.GetObject("highScore").GetString());
            }
            for (int i = 0; i < low.GetArray().Count; i++)
            {
                var curr = low.GetArray()[i];
                Instantiate(rankItemPrefab, lowContainer.transform).Initialize((i + 1) + "", curr.GetObject("nickname").GetString(), curr.GetObject("lowScore").GetString());
            }

            // The player's rows use rank strings from the response rather than a list position.
            Instantiate(rankItemPrefab, userHighContainer.transform).Initialize(user.GetObject("highRank").GetString(), user.GetObject("nickname").GetString(), user.GetObject("highScore").GetString());
            Instantiate(rankItemPrefab, userLowContainer.transform).Initialize(user.GetObject("lowRank").GetString(), user.GetObject("nickname").GetString(), user.GetObject("lowScore").GetString());
        }
        catch (Exception exc)
        {
            Debug.Log("Invalid score values : " + exc.StackTrace);
        }

        // The score boards use the two-column container, so the single-column one is hidden.
        if (singleRankContainer.activeSelf)
        {
            singleRankContainer.SetActive(false);
        }
        if (!highLowContainer.activeSelf)
        {
            highLowContainer.SetActive(true);
        }

        highScoreHeader.text = GameManager.instance.GetLocalizedString(LanguageManager._string.highScore);
        lowScoreHeader.text = GameManager.instance.GetLocalizedString(LanguageManager._string.lowScore);
    }

    #endregion

    #region singleLeaderboards

    /// <summary>
    /// Same flow as GetHighLowScore with its own timestamp and flag, so each board's cache expires
    /// independently.
    /// </summary>
    public void GetHighLowSingleScore()
    {
        lastActiveLeaderboard = 1;

        if (!singleScoreRetrieved || (singleScoreRetrieved && GetElapsedTime(lastRetrievedSingleScoreTime) > leaderboardValidForSecs))
        {
            Debug.Log("refresing score");
            lastRetrievedSingleScoreTime = DateTime.Now;
            singleScoreRetrieved = true;
            StartCoroutine(networkManager.StartPostRequest("api/leaderboards/singleScore", SuccessfullyRetrievedHighLowSingleScore, UnssuccesfullServerRequest));
        }
        else
        {
            DisplaySingleScore();
        }
    }

    /// <summary>
    /// Expects leaderboards.singleScore; failure handling matches
    /// SuccessfullyRetrievedHighLowScore.
    /// </summary>
    public void SuccessfullyRetrievedHighLowSingleScore(MyJSON myJSON)
    {
        HideUnsuccessfulServerRequestContainer();

        try
        {
            savedLeaderboardData.Add("singleScore", myJSON.GetObject("leaderboards").GetObject("singleScore"));
            // If the user has moved to another board, the data only waits in the cache.
            if (lastActiveLeaderboard == 1)
            {
                DisplaySingleScore();
            }
        }
        catch (Exception exc)
        {
            Debug.Log("Missing fields : " + exc.StackTrace);
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToProcessServerResponse));
        }
    }

    /// <summary>
    /// Draws into the same containers as DisplayScore, reading the highSingleScore and
    /// lowSingleScore fields and setting the single-spin headers.
    /// </summary>
    public void DisplaySingleScore()
    {
        DestroyChildren(highContainer.transform);
        DestroyChildren(lowContainer.transform);
        DestroyChildren(userHighContainer.transform);
        DestroyChildren(userLowContainer.transform);

        try
        {
            var high = savedLeaderboardData.GetObject("singleScore").GetObject("high");
            var low = savedLeaderboardData.GetObject("singleScore").GetObject("low");

            var user = savedLeaderboardData.GetObject("singleScore").GetObject("user");

            for (int i = 0; i < high.GetArray().Count; i++)
            {
                var curr = high.GetArray()[i];
                Instantiate(rankItemPrefab, highContainer.transform).Initialize((i + 1) + "", curr.GetObject("nickname").GetString(), curr.GetObject("highSingleScore").GetString());
            }
            for (int i = 0; i < low.GetArray().Count; i++)
            {
                var curr = low.GetArray()[i];
                Instantiate(rankItemPrefab, lowContainer.transform).Initialize((i + 1) + "", curr.GetObject("nickname").GetString(), curr.GetObject("lowSingleScore").GetString());
            }

            Instantiate(rankItemPrefab, userHighContainer.transform).Initialize(user.GetObject("highRank").GetString(), user.GetObject("nickname").GetString(), user.GetObject("highSingleScore").GetString());
            Instantiate(rankItemPrefab, userLowContainer.transform).Initialize(user.GetObject("lowRank").GetString(), user.GetObject("nickname").GetString(), user.GetObject("lowSingleScore").GetString());
        }
        catch (Exception exc)
        {
            Debug.Log("Invalid singleScore values : " + exc.StackTrace);
        }

        if (singleRankContainer.activeSelf)
        {
            singleRankContainer.SetActive(false);
        }
        if (!highLowContainer.activeSelf)
        {
            highLowContainer.SetActive(true);
        }

        highScoreHeader.text = GameManager.instance.GetLocalizedString(LanguageManager._string.highestSingleSpin);
        lowScoreHeader.text = GameManager.instance.GetLocalizedString(LanguageManager._string.lowestSingleSpin);
    }

    #endregion


    #region HighMultiplierLeaderboard

    /// <summary>
    /// Fetches the single-column multiplier board under the same caching rules as the other two.
    /// </summary>
    public void GetHighMultiplier()
    {
        lastActiveLeaderboard = 2;

        if (!multiplierRetrieved || (multiplierRetrieved && GetElapsedTime(lastRetrievedMultiplierTime) > leaderboardValidForSecs))
        {
            Debug.Log("refresing score");
            lastRetrievedMultiplierTime = DateTime.Now;
            multiplierRetrieved = true;
            StartCoroutine(networkManager.StartPostRequest("api/leaderboards/highMultiplier", SuccessfullyRetrievedHighMultiplier, UnssuccesfullServerRequest));
        }
        else
        {
            DisplayHighMultiplier();
        }
    }

    /// <summary>
    /// Expects leaderboards.highMultiplier.
    /// </summary>
    public void SuccessfullyRetrievedHighMultiplier(MyJSON myJSON)
    {
        HideUnsuccessfulServerRequestContainer();

        try
        {
            savedLeaderboardData.Add("highMultiplier", myJSON.GetObject("leaderboards").GetObject("highMultiplier"));
            if (lastActiveLeaderboard == 2)
            {
                DisplayHighMultiplier();
            }
        }
        catch (Exception exc)
        {
            Debug.Log("Missing fields : " + exc.StackTrace);
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToProcessServerResponse));
        }
    }

    /// <summary>
    /// Uses only a high list and the player's highRank row; this board has no low column.
    /// </summary>
    public void DisplayHighMultiplier()
    {
        DestroyChildren(singleContainer.transform);
        DestroyChildren(userSingleContainer.transform);

        try
        {
            var high = savedLeaderboardData.GetObject("highMultiplier").GetObject("high");
            var user = savedLeaderboardData.GetObject("highMultiplier").GetObject("user");

            for (int i = 0; i < high.GetArray().Count; i++)
            {
                var curr = high.GetArray()[i];
                Instantiate(rankItemPrefab, singleContainer.transform).Initialize((i + 1) + "", curr.GetObject("nickname").GetString(), curr.GetObject("highMultiplier").GetString());
            }

            Instantiate(rankItemPrefab, userSingleContainer.transform).Initialize(user.GetObject("highRank").GetString(), user.GetObject("nickname").GetString(), user.GetObject("highMultiplier").GetString());
        }
        catch (Exception exc)
        {
            Debug.Log("Invalid singleScore values : " + exc.StackTrace);
        }

        // Hides the two-column layout, the reverse of what the score Display methods do.
        if (highLowContainer.activeSelf)
        {
            highLowContainer.SetActive(false);
        }
        if (!singleRankContainer.activeSelf)
        {
            singleRankContainer.SetActive(true);
        }

        singleScoreHeader.text = GameManager.instance.GetLocalizedString(LanguageManager._string.highestMultipierReached);
    }

    #endregion

    /// <summary>
    /// Error callback for all three requests and for unreadable responses. Clearing every retrieved
    /// flag, not only the failed board's, makes the next Get of any board refetch even if its data
    /// is within the lifetime.
    /// </summary>
    public void UnssuccesfullServerRequest(string message)
    {
        if (!unsuccessfulServerRequestContainer.activeSelf)
        {
            unsuccessfulServerRequestContainer.SetActive(true);
        }
        unsuccessfulServerRequestMessage.text = message;
        scoreRetrieved = singleScoreRetrieved = multiplierRetrieved = false;
    }

    /// <summary>
    /// Called at the start of each success callback.
    /// </summary>
    public void HideUnsuccessfulServerRequestContainer()
    {
        if (unsuccessfulServerRequestContainer.activeSelf)
        {
            unsuccessfulServerRequestContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Whole seconds since the given time, truncated toward zero: 30.9 s gives 30. It uses the
    /// local clock, so a change to the system time shifts the cache age.
    /// </summary>
    private int GetElapsedTime(DateTime since)
    {
        return (int)(DateTime.Now - since).TotalSeconds;
    }

    /// <summary>
    /// Destroying while iterating works because Unity defers Destroy until after the current Update
    /// loop, so the child list does not change during the loop.
    /// </summary>
    private void DestroyChildren(Transform transform)
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}

/// <summary>
/// One JSON value of a single kind: string, float, int, object or array, or a marker for a number
/// that failed to parse. The kind is whichever field a constructor or Initialize set. The getters
/// return a default instead of converting between kinds, except GetString, which formats numbers.
/// </summary>
public class MyJSON
{
    /// <summary>
    /// The constructors set at most one of these scalar flags.
    /// </summary>
    bool stringSet = false;
    bool floatSet = false;
    bool intSet = false;

    string stringValue;

    /// <summary>
    /// Set when a numeric token fails to parse; Log prints it as null and the getters return their
    /// defaults.
    /// </summary>
    bool isNull;

    float floatValue;

    int intValue;

    Dictionary<string, MyJSON> jsonObject;

    List<MyJSON> jsonArray;

    public MyJSON(string stringValue)
    {
        this.stringValue = stringValue;
        stringSet = true;

    }

    /// <summary>
    /// Parses a raw unquoted token. Floats use the invariant culture so "2.5" reads the same under
    /// any locale, while ints use the current culture. A token that fails either parse, such as
    /// true or false, becomes a null marker and is logged.
    /// </summary>
    public MyJSON(string stringValue, bool isFloat)
    {
        try
        {
            if (isFloat)
            {
                floatValue = float.Parse(stringValue, System.Globalization.CultureInfo.InvariantCulture);
                floatSet = true;
            }
            else
            {
                intValue = int.Parse(stringValue);
                intSet = true;
            }
        }
        catch (Exception)
        {
            Debug.Log("error parsing value " + stringValue);
            isNull = true;
        }
    }

    public MyJSON(Dictionary<string, MyJSON> jsonObject)
    {
        this.jsonObject = jsonObject;
    }

    public MyJSON(List<MyJSON> jsonArray)
    {
        this.jsonArray = jsonArray;
    }

    /// <summary>
    /// A value of no kind; Initialize fills it from text.
    /// </summary>
    public MyJSON()
    {

    }

    /// <summary>
    /// Null unless this value is an object.
    /// </summary>
    public Dictionary<string, MyJSON> GetObject()
    {
        return this.jsonObject;
    }

    /// <summary>
    /// Returns null instead of throwing, both for a missing key and when this value is not an
    /// object, so the next call in a GetObject chain throws a NullReferenceException. A key stored
    /// with a null value also returns null.
    /// </summary>
    public MyJSON GetObject(string key)
    {
        try
        {
            return this.jsonObject[key];
        }
        catch (Exception)
        {
            Debug.Log("key " + key + " does not exist in object " + this.GetString());
        }

        return null;
    }

    /// <summary>
    /// Null unless this value is an array.
    /// </summary>
    public List<MyJSON> GetArray()
    {
        return this.jsonArray;
    }

    /// <summary>
    /// Preference order is string, then float, then int. Floats are formatted with the current
    /// culture, so 2.5 may come back as "2,5". Objects, arrays and null markers return
    /// defaultValue.
    /// </summary>
    public string GetString(string defaultValue)
    {
        if (stringSet)
        {
            return this.stringValue;
        }
        if (floatSet)
        {
            return this.floatValue + "";
        }
        if (intSet)
        {
            return this.intValue + "";
        }

        return defaultValue;
    }

    /// <summary>
    /// Returns null for any non-scalar value.
    /// </summary>
    public string GetString()
    {
        return GetString(null);
    }

    /// <summary>
    /// Only a float qualifies: an int such as 5 returns defaultValue, not 5f.
    /// </summary>
    public float GetFloat(float defaultValue)
    {
        if (floatSet)
        {
            return this.floatValue;
        }

        return defaultValue;
    }

    /// <summary>
    /// Ints only; a float such as 2.5 returns defaultValue.
    /// </summary>
    public int GetInt(int defaultValue)
    {
        if (intSet)
        {
            return this.intValue;
        }

        return defaultValue;
    }

    public int GetInt()
    {
        return GetInt(0);
    }

    /// <summary>
    /// Adds or replaces a key, so the last value stored under a key wins; does nothing when this
    /// value is not an object.
    /// </summary>
    public void Add(string key, MyJSON value)
    {
        if (this.jsonObject != null)
        {
            this.jsonObject[key] = value;
        }
    }

    /// <summary>
    /// Parses text into this value and returns it for chaining. The first non-space character picks
    /// array or object; a bare number or string leaves the value empty. Errors are logged and
    /// swallowed, so entries added before a failure remain, and empty text fails at Trim()[0] and
    /// is logged the same way.
    /// </summary>
    public MyJSON Initialize(string jsonString)
    {
        try
        {

            char beginInitial = jsonString.Trim()[0];

            if (beginInitial == '[')
            {
                this.jsonArray = new List<MyJSON>();
                // The untrimmed text is passed on; the parsers pass over leading characters until
                // the opening bracket.
                this.BreakApartJsonStringArray(this.jsonArray, jsonString);
            }
            else if (beginInitial == '{')
            {
                this.jsonObject = new Dictionary<string, MyJSON>();
                this.BreakApartJsonStringObject(this.jsonObject, jsonString);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Unable to parse JSON string: " + e.Message);
            Debug.Log(e.StackTrace);
        }

        return this;
    }

    /// <summary>
    /// Character scanner for one object starting at its opening brace. Quoted text alternates
    /// between key and value via expectingId. An unquoted value is the raw text from the last ':'
    /// to the next ',' or '}', classed as null, float or int. Nested objects and arrays recurse.
    /// Returns the tail from this object's closing brace, which callers use to resume, or null if
    /// none is found.
    /// </summary>
    public string BreakApartJsonStringObject(Dictionary<string, MyJSON> objects, string jsonStringObject)
    {
        // startIndex is the index after an opening quote while inside a string, -1 otherwise.
        int startIndex = -1;
        int length = -1;
        string id = "";

        // True while the next quoted string is a key; a closing quote toggles it, and ':' forces
        // it false.
        bool expectingId = true;

        // Index of the last ':' or of the object's opening brace; a raw value is the text between
        // it and the next ',' or '}'.
        int beginSpecialCharacter = -1;

        // beginParse is true once the current value was consumed as a string, object or array, so
        // the next ',' or '}' does not read it again as a raw token. specialParsing records that
        // this object's own brace was seen, so later braces are nested objects.
        bool beginParse = false;
        bool specialParsing = false;

        // Example: for {"a":1,"b":"x"} the key a is read and ':' at index 4 marks the value start.
        // The comma at index 6 turns the raw "1" into an int. "x" is then stored as a string with
        // beginParse set, so the final '}' adds nothing and "}" is returned.
        for (int k = 0; k < jsonStringObject.Length; k++)
        {

            //check for start and end of string
            if (startIndex < 0)
            {

                // Structural characters count only outside quoted strings, so ':' or ',' inside a
                // value stay text.
                if (jsonStringObject[k] == ':')
                {
                    expectingId = false;
                    beginSpecialCharacter = k;
                    continue;
                }
                else if (jsonStringObject[k] == ',')
                {
                    // No quoted or nested value was read since the last ':', so the text before
                    // this comma is a raw token.
                    if (!beginParse)
                    {
                        string tempSubString = jsonStringObject.Substring(beginSpecialCharacter + 1, k - beginSpecialCharacter - 1);

                        // Only these three spellings or an empty token become a null entry; words
                        // such as true go to the number parse and become null markers.
                        if (
                            tempSubString.Equals("null") ||
                            tempSubString.Equals("Null") ||
                            tempSubString.Equals("NULL") ||
                            tempSubString.Length == 0
                            )
                        {
                            objects[id] = null;
                        }
                        else
                        {
                            // Any dot selects float: 3.0 becomes a float and 3 an int.
                            if (tempSubString.Contains(".")) //float
                            {
                                objects[id] = new MyJSON(tempSubString, true);
                            }
                            else //int
                            {
                                objects[id] = new MyJSON(tempSubString, false);
                            }
                        }

                        expectingId = true;

                        startIndex = -1;
                        length = -1;

                        continue;
                    }

                    // After a consumed value the comma only resets beginParse, since expectingId
                    // was restored when the value ended.
                    beginParse = false;
                    continue;
                }
                else if (!specialParsing && jsonStringObject[k] == '{')
                {
                    specialParsing = true;
                    beginSpecialCharacter = k;
                    continue;
                }
                else
                {
                    // A brace after the opening one starts a nested object. It is stored under the
                    // current key, then filled by the recursive call on the remaining text.
                    if (specialParsing && jsonStringObject[k] == '{')
                    {
                        //recursive object parse
                        MyJSON newJSON = new MyJSON(new Dictionary<string, MyJSON>());

                        objects[id] = newJSON;

                        string continuationString = BreakApartJsonStringObject(newJSON.jsonObject, jsonStringObject.Substring(k, jsonStringObject.Length - k));

                        if (continuationString == null)
                        {
                            throw (new FormatException("No continuation string : object"));
                        }

                        // The recursive call returns the tail starting at the nested closing
                        // brace; IndexOf locates that tail here, and the loop's k++ moves past the
                        // brace.
                        k = jsonStringObject.IndexOf(continuationString, StringComparison.OrdinalIgnoreCase);

                        beginParse = true;
                        expectingId = true;

                        startIndex = -1;
                        length = -1;

                        continue;
                    }
                    else if (jsonStringObject[k] == '}')
                    {
                        // The closing brace ends this object; a pending raw token, as in {"n":5},
                        // is stored first.
                        if (!beginParse)
                        {
                            string tempSubString = jsonStringObject.Substring(beginSpecialCharacter + 1, k - beginSpecialCharacter - 1);

                            if (
                                tempSubString.Equals("null") ||
                                tempSubString.Equals("Null") ||
                                tempSubString.Equals("NULL") ||
                                tempSubString.Length == 0
                                )
                            {
                                objects[id] = null;
                            }
                            else
                            {
                                if (tempSubString.Contains(".")) //float
                                {
                                    objects[id] = new MyJSON(tempSubString, true);
                                }
                                else //int
                                {
                                    objects[id] = new MyJSON(tempSubString, false);
                                }
                            }


                        }

                        // This tail from the brace onward tells the caller where the object ended.
                        return jsonStringObject.Substring(k, jsonStringObject.Length - k);
                    }
                    else if (jsonStringObject[k] == '[')
                    {

                        // An array value is parsed by BreakApartJsonStringArray and resumed the
                        // same way as a nested object.
                        MyJSON newJSON = new MyJSON(new List<MyJSON>());
                        objects[id] = newJSON;

                        string continuationString = BreakApartJsonStringArray(newJSON.jsonArray, jsonStringObject.Substring(k, jsonStringObject.Length - k));

                        if (continuationString == null)
                        {
                            throw (new FormatException("No continuation string : array"));
                        }

                        k = jsonStringObject.IndexOf(continuationString, StringComparison.OrdinalIgnoreCase);

                        beginParse = true;
                        expectingId = true;

                        startIndex = -1;
                        length = -1;

                        continue;
                    }
                }
            }

            // A quote counts when it is first, unescaped, or preceded by an even run of
            // backslashes, which escape each other rather than the quote. Escapes are not decoded:
            // stored text keeps its backslashes.
            if (jsonStringObject[k] == '\"')
            {
                //check if it should be disregarded
                if (k == 0 || jsonStringObject[k - 1] != '\\' || (jsonStringObject[k - 1] == '\\' && this.DisregardPreDash(jsonStringObject.Substring(0, k))))
                {
                    if (startIndex < 0)
                    {
                        startIndex = k + 1;

                    }
                    else
                    {
                        length = k - startIndex;

                        if (expectingId)
                        {
                            id = jsonStringObject.Substring(startIndex, length);

                            // The key's closing quote must be followed directly by ':'; otherwise
                            // a FormatException reaches Initialize, which logs it.
                            if (jsonStringObject[k + 1] != ':')
                            {
                                throw (new FormatException("NO : after id - " + id));
                            }
                        }
                        else
                        {
                            // A quoted value is stored as a string even if it looks like a number.
                            beginParse = true;
                            objects[id] = new MyJSON(jsonStringObject.Substring(startIndex, length));
                        }

                        expectingId = !expectingId;

                        startIndex = -1;
                        length = -1;
                    }
                }
            }
        }

        // Reached only when the text ends without this object's closing brace; callers treat null
        // as a format error.
        return null;
    }

    /// <summary>
    /// Array counterpart of BreakApartJsonStringObject, appending elements in order. Raw tokens lie
    /// between the opening bracket or last comma and the next separator. Example: [1,2.5] adds the
    /// int 1 at the comma at index 2 and the float 2.5 at the bracket at index 6; [] adds nothing
    /// because the gap is empty.
    /// </summary>
    public string BreakApartJsonStringArray(List<MyJSON> jsonArray, string jsonStringObject)
    {
        int startIndex = -1;
        int length = -1;

        // Starts at 0, the bracket's index when the text begins with '['; the opening-bracket
        // branch also sets it.
        int beginSpecialCharacter = 0;

        bool beginParse = false;
        bool specialParsing = false;

        for (int k = 0; k < jsonStringObject.Length; k++)
        {

            //check for start and end of string
            if (startIndex < 0)
            {
                if (jsonStringObject[k] == ',')
                {
                    if (!beginParse)
                    {
                        string tempSubString = jsonStringObject.Substring(beginSpecialCharacter + 1, k - beginSpecialCharacter - 1);

                        if (
                            tempSubString.Equals("null") ||
                            tempSubString.Equals("Null") ||
                            tempSubString.Equals("NULL") ||
                            tempSubString.Length == 0
                            )
                        {
                            jsonArray.Add(null);
                        }
                        else
                        {
                            if (tempSubString.Contains(".")) //float
                            {
                                jsonArray.Add(new MyJSON(tempSubString, true));
                            }
                            else //int
                            {
                                jsonArray.Add(new MyJSON(tempSubString, false));
                            }
                        }

                        startIndex = -1;
                        length = -1;

                        beginSpecialCharacter = k;

                        continue;
                    }

                    // After a consumed element the comma still moves the start mark, so the next
                    // raw token begins after it.
                    beginParse = false;
                    beginSpecialCharacter = k;
                    continue;

                }
                else if (jsonStringObject[k] == '{')
                {
                    //recursive object parse
                    MyJSON newJSON = new MyJSON(new Dictionary<string, MyJSON>());

                    // Any '{' inside an array is an element object, since the array's own opener
                    // is '['.
                    jsonArray.Add(newJSON);

                    string continuationString = BreakApartJsonStringObject(newJSON.jsonObject, jsonStringObject.Substring(k, jsonStringObject.Length - k));

                    if (continuationString == null)
                    {
                        throw (new FormatException("No continuation string : array object"));
                    }

                    k = jsonStringObject.IndexOf(continuationString, StringComparison.OrdinalIgnoreCase);

                    beginParse = true;

                    startIndex = -1;
                    length = -1;

                    continue;
                }
                else if (!specialParsing && jsonStringObject[k] == '[')
                {
                    specialParsing = true;
                    beginSpecialCharacter = k;
                    continue;
                }
                else
                {
                    // A second '[' is a nested array, parsed recursively and resumed from the
                    // returned tail.
                    if (specialParsing && jsonStringObject[k] == '[')
                    {
                        //recursive array parse
                        MyJSON newJson = new MyJSON(new List<MyJSON>());

                        jsonArray.Add(newJson);

                        string continuationString = BreakApartJsonStringArray(newJson.jsonArray, jsonStringObject.Substring(k, jsonStringObject.Length - k));

                        if (continuationString == null)
                        {
                            throw (new FormatException("No continuation string : array array"));
                        }

                        k = jsonStringObject.IndexOf(continuationString, StringComparison.OrdinalIgnoreCase);

                        beginParse = true;

                        startIndex = -1;
                        length = -1;

                        continue;
                    }
                    else if (jsonStringObject[k] == '}' || jsonStringObject[k] == ']')
                    {
                        // Either '}' or ']' ends the array; a trailing raw token is added only if
                        // there is text after the last separator.
                        if (!beginParse && k > beginSpecialCharacter + 1)
                        {
                            string tempSubString = jsonStringObject.Substring(beginSpecialCharacter + 1, k - beginSpecialCharacter - 1);

                            if (
                                tempSubString.Equals("null") ||
                                tempSubString.Equals("Null") ||
                                tempSubString.Equals("NULL") ||
                                tempSubString.Length == 0
                                )
                            {
                                jsonArray.Add(null);
                            }
                            else
                            {
                                if (tempSubString.Contains(".")) //float
                                {
                                    jsonArray.Add(new MyJSON(tempSubString, true));
                                }
                                else //int
                                {
                                    jsonArray.Add(new MyJSON(tempSubString, false));
                                }
                            }

                        }

                        return jsonStringObject.Substring(k, jsonStringObject.Length - k);
                    }


                }


            }


            if (jsonStringObject[k] == '\"')
            {
                //check if it should be disregarded
                if (k == 0 || jsonStringObject[k - 1] != '\\' || (jsonStringObject[k - 1] == '\\' && this.DisregardPreDash(jsonStringObject.Substring(0, k))))
                {
                    if (startIndex < 0)
                    {
                        startIndex = k + 1;

                    }
                    else
                    {
                        length = k - startIndex;

                        string tempSubstrings = jsonStringObject.Substring(startIndex, length);

                        // Quoted elements are stored as strings; beginParse stops the following
                        // comma from reading them again.
                        jsonArray.Add(new MyJSON(tempSubstrings));

                        beginParse = true;

                        startIndex = -1;
                        length = -1;
                    }
                }
            }


        }

        return null;
    }

    /// <summary>
    /// Receives the text before a quote preceded by a backslash and counts the trailing
    /// backslashes. An even count means they escape each other and the quote is real: text ending
    /// in one backslash returns false, two returns true.
    /// </summary>
    public bool DisregardPreDash(string check)
    {
        int i = check.Length - 1;

        if (check[i] != '\\')
        {
            return true;
        }

        int dashCount = 0;
        for (; i >= 0; i--)
        {
            if (check[i] != '\\')
            {
                break;
            }
            dashCount++;
        }

        if (dashCount % 2 == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Multi-line debug rendering of the whole tree.
    /// </summary>
    public string Log()
    {
        return this.Log(0);
    }

    /// <summary>
    /// Each nesting level adds one "----" to the indent. Object keys start new lines, arrays print
    /// inline with " , " between elements. Null entries and null markers print as null, and strings
    /// print without quotes.
    /// </summary>
    public string Log(int subCount)
    {
        // Incremented first, so the top level already has one "----" and each child passed
        // subCount goes one deeper.
        subCount++;

        string accum = "";
        string special = "----";
        string special2 = " ";
        string special3 = " : ";

        for (int k = 0; k < subCount; k++)
        {
            accum += special;
        }

        string result = "";

        if (this.jsonObject != null)
        {
            result += "\n" + accum + " { ";

            foreach (string key in this.jsonObject.Keys)
            {
                result += "\n" + accum + special2 + key + special3;

                if (this.jsonObject[key] != null)
                {
                    result += this.jsonObject[key].Log(subCount);
                }
                else
                {
                    result += "null";
                }

            }

            result += "\n" + accum + " }";
        }
        else if (this.jsonArray != null)
        {
            result += " [ ";

            for (int k = 0; k < this.jsonArray.Count; k++)
            {
                if (this.jsonArray[k] != null)
                {
                    result += this.jsonArray[k].Log(subCount);
                }
                else
                {
                    result += "null";
                }

                if (k != this.jsonArray.Count - 1)
                {
                    result += " , ";
                }
            }

            result += " ] ";
        }
        else if (this.isNull)
        {
            result += "null";
        }
        else if (this.floatSet)
        {
            result += this.floatValue;
        }
        else if (this.intSet)
        {
            result += this.intValue;
        }
        else if (this.stringSet)
        {
            result += this.stringValue;
        }

        return result;
    }
}
