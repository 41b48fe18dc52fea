/*
 * Keeps the player's nickname, music and effects switches and language choice in static fields,
 * loads them from PlayerPrefs, pushes them into the settings UI and the audio and language
 * services, and writes each change back to PlayerPrefs. Start copies whatever LoadUserData last
 * put in the statics into the controls, so LoadUserData is expected to run first. Nickname changes
 * come from the settings screen or the first-run screen and go through a length-checked POST to
 * api/users/nickname. Its callbacks store the new nickname, or show an error dialog through
 * GameManager's score controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;

public class SettingsManager : MonoBehaviour
{   
    [Header("setting sUI")]
    public InputField nicknameInput;
    public Toggle musicToggle;
    public Toggle effectsToggle;
    public Dropdown languesDropdown;

    [Header("new user UI")]
    public InputField newUserNameInput;
    public Dropdown newUserLanguesDropdown;

    [Space]
    public Button closeSettingsBtn;
    public Button nicknameSubmiteBtn;
    public GameObject successNicknameChange;

    //setting info
    static string nickname;
    /// <summary>
    /// These statics are shared by every SettingsManager instance. They stay false until
    /// LoadUserData reads PlayerPrefs.
    /// </summary>
    static bool musicEnabled;
    static bool effectsEnabled;
    /// <summary>
    /// Fallback language index, used by LoadUserData when no language has been saved.
    /// </summary>
    static int languageId = 1;
    /// <summary>
    /// Delay in seconds before AllowUserNicknameChange unlocks the nickname controls after a
    /// successful change.
    /// </summary>
    int nicknameChangeBufferTimeSecs = 1800; //30 min

    /// <summary>
    /// PlayerPrefs keys; renaming one makes the game lose the value already saved under the old
    /// key.
    /// </summary>
    readonly string PLAYPREFS_NICKNAME = "nickname";
    readonly string PLAYPREFS_LANGUAGE = "language";
    readonly string PLAYPREFS_MUSIC = "music_enabled";
    readonly string PLAYPREFS_EFFECTS = "effects_enabled";
    
    AudioController audioController;
    LanguageManager languageManager;
    NetworkManager networkManager;
    
    public void LoadUserData()
    {
        nickname = PlayerPrefs.GetString(PLAYPREFS_NICKNAME, "");
        // Booleans are saved as 1 or 0. The default of 1 means music and effects start enabled
        // when nothing has been saved.
        effectsEnabled = PlayerPrefs.GetInt(PLAYPREFS_EFFECTS, 1) == 1;
        musicEnabled = PlayerPrefs.GetInt(PLAYPREFS_MUSIC, 1) == 1;      
        languageId = PlayerPrefs.GetInt(PLAYPREFS_LANGUAGE, languageId);
    }

    private void Start() {
        // Takes every service from GameManager.instance, so that singleton must exist before this
        // Start runs.
        audioController = GameManager.instance.audioController;
        languageManager = GameManager.instance.languageManager;
        networkManager = GameManager.instance.networkManager;

        nicknameInput.text = nickname;
        musicToggle.isOn = musicEnabled;
        effectsToggle.isOn = effectsEnabled;
        languesDropdown.value = languageId;

        // The audio controller is initialized here only if nothing else did it, and always before
        // RestoreAudioSettings calls its mute methods.
        if(!audioController.initilized)
        {
            audioController.Initialize();
        }

        RestoreAudioSettings();
        UpdateLanguagesList();
    }

    public void DisplaySettings()
    {
        if(successNicknameChange.activeSelf)
        {
            successNicknameChange.SetActive(false);
        }
    }

    public void HideSettings()
    {
    }

    public int GetLanguageId()
    {
        return languageId;
    }

    public void LanguageWasChanged()
    {
        // The dropdown index is stored directly as the language id, so the option order and the
        // language ids share one numbering.
        int langValue = languesDropdown.value;
        PlayerPrefs.SetInt(PLAYPREFS_LANGUAGE, langValue);
        languageManager.ChangeLanguage(langValue);
        // Relabels the language options in the newly chosen language.
        UpdateLanguagesList();
    }

    public void MusicEnabledWasChanged()
    {
        bool isOn = musicToggle.isOn;
        PlayerPrefs.SetInt(PLAYPREFS_MUSIC, isOn ? 1 : 0);
        // The toggle means enabled, so its value is inverted to get the mute flag.
        audioController.MuteLevelAudio(!isOn);
    }

    public void EffectEnabledWasChanged()
    {
        bool isOn = effectsToggle.isOn;
        PlayerPrefs.SetInt(PLAYPREFS_EFFECTS, isOn ? 1 : 0);
        audioController.MuteSoundEffects(!isOn);
    }

    public void UpdateLanguagesList()
    {
        //in the event its not settings screen language dropdown, but hte initial bounty page
        if(languesDropdown != null)
        {
            // Counts up from the integer value of _string.chinese, one step per option. Option i
            // therefore gets the text GetLocalizedString returns for chinese + i; for example,
            // option 2 reads the value two above chinese.
            int languageStringsInitialIndex = (int)LanguageManager._string.chinese;
            for(int i = 0; i < languesDropdown.options.Count; i++)
            {
                languesDropdown.options[i].text = languageManager.GetLocalizedString(languageStringsInitialIndex);
                languageStringsInitialIndex++;
            }
        }              
    }

    public void UpdateUserNickname()
    {
        // Accepts 1 to 20 characters that differ from the current nickname. For example, an empty
        // name, 21 characters or an unchanged name all take the red-flash branch.
        if(nicknameInput.text.Length > 0 
        && nicknameInput.text.Length <= 20 
        && nicknameInput.text != nickname)
        {
            // The request runs as a coroutine on this object, and its result arrives later through
            // one of the two callbacks.
            StartCoroutine(networkManager.StartPostRequest(
                "api/users/nickname", 
                networkManager.PackageAesRequestBody(new NicknameRequest(nicknameInput.text)),
                SuccessfullServerRequest,
                UnssuccesfullServerRequest));
        }
        else
        {
            nicknameInput.textComponent.color = Color.white;
            nicknameInput.GetComponent<Image>().color = Color.red;
            // The method is named by a string, so renaming RevertTextColor breaks this call
            // without a compile error.
            Invoke("RevertTextColor", 2f);
        }
    }

    public void SuccessfullServerRequest(MyJSON returnedUserInfo)
    {
        MyJSON status = returnedUserInfo.GetObject("status");

        // Any status other than "ok" goes down the failure path with the bad-request text.
        if(status.GetString().Equals("ok"))
        {
            nicknameSubmiteBtn.interactable = false;
            nicknameInput.interactable = false;

            successNicknameChange.SetActive(true);

            // The stored nickname changes only after the server accepts it, so after a failure the
            // next comparison is still against the old name.
            nickname = nicknameInput.text;
            PlayerPrefs.SetString(PLAYPREFS_NICKNAME, nicknameInput.text);

            // Locks the nickname controls for nicknameChangeBufferTimeSecs, which is 1800 seconds.
            Invoke("AllowUserNicknameChange", nicknameChangeBufferTimeSecs);
        }
        else
        {
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.badServerRequest));
        }
    }

    public void UnssuccesfullServerRequest(string message)
    {
        // Closes settings by firing the close button's click handlers, so whatever is wired to
        // that button also runs.
        closeSettingsBtn.onClick.Invoke();
        // Matches on the localized text, so this only works if the network layer reports the
        // request limit with exactly that string in the current language.
        if(message.Equals(GameManager.instance.GetLocalizedString(LanguageManager._string.reachedServerRequestLimit)))
        {
            GameManager.instance.scoreController.ShowUnsuccessfullRequestDialog(languageManager.GetLocalizedString(LanguageManager._string.maxNumberOfNicknameChanges));
        }
        else
        {
            GameManager.instance.scoreController.ShowUnsuccessfullRequestDialog(message);
        }
    }

    void AllowUserNicknameChange()
    {
        nicknameSubmiteBtn.interactable = true;
        nicknameInput.interactable = true;
    }

    void RevertTextColor()
    {
        // Resets both input fields, whichever one was flashed red.
        nicknameInput.textComponent.color = Color.black;
        nicknameInput.GetComponent<Image>().color = Color.white;

        newUserNameInput.textComponent.color = Color.black;
        newUserNameInput.GetComponent<Image>().color = Color.white;
    }

    public bool IsNewUser()
    {
        return nickname.Length == 0 || nickname.Trim().Equals("") ||  nickname == null;
    }

    public void NewUserLanguageWasChanged()
    {
        int langValue = newUserLanguesDropdown.value;
        // Mirrors the choice into the settings dropdown so both screens show the same language.
        languesDropdown.value = langValue;
        PlayerPrefs.SetInt(PLAYPREFS_LANGUAGE, langValue);
        languageManager.ChangeLanguage(langValue);
        UpdateLanguagesList();
    }

    public void CreateNewUser()
    {
        // Uses the same 1 to 20 character rule as the settings screen.
        if(newUserNameInput.text.Length > 0 
        && newUserNameInput.text.Length <= 20 
        && newUserNameInput.text != nickname)
        {
            StartCoroutine(networkManager.StartPostRequest(
                "api/users/nickname", 
                networkManager.PackageAesRequestBody(new NicknameRequest(newUserNameInput.text)),
                NewUserSuccessfullServerRequest,
                NewUserUnssuccesfullServerRequest));
        }
        else
        {
            newUserNameInput.textComponent.color = Color.white;
            newUserNameInput.GetComponent<Image>().color = Color.red;
            Invoke("RevertTextColor", 2f);
        }
    }

    public void NewUserSuccessfullServerRequest(MyJSON returnedUserInfo)
    {
        MyJSON status = returnedUserInfo.GetObject("status");

        if(status.GetString().Equals("ok"))
        {            
            PlayerPrefs.SetString(PLAYPREFS_NICKNAME, newUserNameInput.text);
            nickname = newUserNameInput.text;
            // Copies the new name into the settings field so the settings screen shows it.
            nicknameInput.text = nickname;
            GameManager.instance.DisplayIntilialHud();
        }
        else
        {
            NewUserUnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.badServerRequest));
        }
    }

    public void NewUserUnssuccesfullServerRequest(string message)
    {
        // The HUD is shown even when the request fails, so the game continues without a saved
        // nickname.
        GameManager.instance.DisplayIntilialHud();
        if(message.Equals(GameManager.instance.GetLocalizedString(LanguageManager._string.reachedServerRequestLimit)))
        {
            GameManager.instance.scoreController.ShowUnsuccessfullRequestDialog(languageManager.GetLocalizedString(LanguageManager._string.maxNumberOfNicknameChanges));
        }
        else
        {
            GameManager.instance.scoreController.ShowUnsuccessfullRequestDialog(message);
        }
    }

    public void RestoreAudioSettings()
    {
        audioController.MuteLevelAudio(!musicEnabled);
        audioController.MuteSoundEffects(!effectsEnabled);
    }

    /// <summary>
    /// JsonUtility serializes public fields, so the body is a JSON object with one nickname
    /// property.
    /// </summary>
    public class NicknameRequest : ServerRequestBody
    {
        public string nickname;

        public NicknameRequest(string nickname)
        {
            this.nickname = nickname;
        }

        public override string GetJsonRequestBody()
        {
            return JsonUtility.ToJson(this);
        }
    }
}
