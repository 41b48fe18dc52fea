/*
 * Tracks the player's regular and bonus energy as the server reports it and drives the countdown
 * to the next regenerated point. Each server reply goes into UpdateEnergy, which refreshes the
 * labels, toggles the out-of-energy button and dialog, and, below the cap, schedules
 * CheckEnergyTime with Invoke for when the next point is due. CheckEnergyTime posts to the check
 * endpoint, and its success callback loops back into UpdateEnergy. The invoking flag keeps a
 * single scheduled check, and focus changes shift both the countdown and that check by the time
 * spent away. A second path handles rewarded-ad bonus energy: a panel shows loading, reward or
 * failure states before closing itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnergyController : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// Regular energy from the last server reply; PreUpdateEnergy spends bonus energy before this.
    /// </summary>
    public int availableEnergy = 0;
    public int availbleBonusEnergy = 0;
    [HideInInspector]
    public static int maxPlayerEnergy = 50;
    /// <summary>
    /// Regeneration period in milliseconds; UpdateEnergy divides by 1000, so 90000 gives 90 seconds
    /// per point.
    /// </summary>
    [HideInInspector]
    public static int energyRegenMilli = 90000;
    [HideInInspector]
    public static int maxBonuseEnergy = 100;
    [HideInInspector]
    public static int adRewardBonusAmount = 10;
    public int checkEnergyProductionSecs = 10;
    // 5 sec  invoke buffer because sometimes the invoke doesn't get called right at the :00 second
    public int invokeBuffer = 5;
    /// <summary>
    /// Regular plus bonus energy; zero or less brings up the out-of-energy button.
    /// </summary>
    private int totalAvailableEnergy = 0;

    public Text energyText;
    public Text bonusEnergyText;
    public Text energyTimerText;
    public GameObject bonusEnergyContainer;
    public GameObject secondaryEnergyButton;
    public RectTransform energyIconRectT;
    private ScoreController scoreController;
    private NetworkManager networkManager;
    /// <summary>
    /// True while Update counts the on-screen timer down.
    /// </summary>
    private bool timerIsRunning = false;
    /// <summary>
    /// Seconds until the next regenerated point; Update counts it down and can let it go below
    /// zero.
    /// </summary>
    private float timeLeft = 0.0f;
    /// <summary>
    /// True while a CheckEnergyTime call is scheduled; every server callback clears it so the next
    /// UpdateEnergy may schedule again.
    /// </summary>
    private bool invoking = false;

    // Pause or minimize game handlers
    private DateTime lastLostFocusTime;
    private bool lostFocus = false;

    // Bonus Loading UI
    [Header("BonusEnergyUI")]
    public GameObject bonusEnergyPanel;
    public GameObject bonusEnergyLoadIcon;
    public Text bonusEnergyMessage;
    public GameObject bonusEnergyRewardIcon;
    public GameObject bonusFailedIcon;
    public EnergyAnimation energyAnimationPrefab;
    public GameObject bonusEnergyClosePanelBtn;

    /// <summary>
    /// Acts only while below the energy cap. Losing focus stores the time and freezes the
    /// countdown; regaining it subtracts the seconds away from timeLeft and, if a check is pending,
    /// reschedules it with the shorter delay. Example: 50 s left and 20 s away gives 30 s, while 60
    /// s away clamps to 0.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (availableEnergy < maxPlayerEnergy)
        {
            if (!focus)
            {
                // Set time timer and resume when focus is given
                lastLostFocusTime = DateTime.Now;
                lostFocus = true;

                timerIsRunning = false;
            }
            else
            {
                if (lostFocus)
                {
                    // Start timer and take away energy timer 
                    timerIsRunning = true;
                    // Measured with the system clock, independent of frame time.
                    int elapsedTimeSinceFocusLost = (int)(DateTime.Now - lastLostFocusTime).TotalSeconds;
                    Debug.Log("elapsed time since lost focus " + elapsedTimeSinceFocusLost);

                    // Setting energy timer and floor clamping, will floor it next update;
                    timeLeft = (timeLeft - elapsedTimeSinceFocusLost) < 0.0f ? 0.0f : (timeLeft - elapsedTimeSinceFocusLost);
                    if (invoking)
                    {
                        // Cancelled first so the old schedule and the new one cannot both fire.
                        CancelInvoke("CheckEnergyTime");
                        Invoke("CheckEnergyTime", timeLeft);
                    }

                    lostFocus = false;
                }
            }
        }
    }

    public void Start()
    {
        scoreController = GameManager.instance.scoreController;
        networkManager = GameManager.instance.networkManager;
    }

    // Gets called when energy time comes to an end
    public void CheckEnergyTime()
    {
        // The reply reaches SuccessfullServerRequest or UnssuccesfullServerRequest, both of which
        // clear invoking.
        StartCoroutine(networkManager.StartPostRequest("api/users/check",
            SuccessfullServerRequest, UnssuccesfullServerRequest));
    }

    // Temporarily updating the Energy on ui with minormal latency unless we verify the server data
    public void PreUpdateEnergy()
    {
        // Use bonus first
        if (availbleBonusEnergy > 0)
        {
            // Display only: the stored counts stay unchanged until UpdateEnergy applies the
            // server's values, e.g. 3 bonus shows 2 here.
            bonusEnergyText.text = "" + (availbleBonusEnergy - 1);
            // The animator stays enabled until ResetSettings turns it off.
            animator.enabled = true;
        }
        else if (availableEnergy > 0) // Else pre update the normal energy
        {
            energyText.text = "" + (availableEnergy - 1);
            animator.enabled = true;
        }
    }

    /// <summary>
    /// An ok status with energy, bonusEnergy and an optional energyTimeCheck goes to UpdateEnergy;
    /// an exception while reading the fields is only logged, leaving the previous values on screen.
    /// </summary>
    public void SuccessfullServerRequest(MyJSON returnedUserInfo)
    {
        // Cleared first so the UpdateEnergy call below may schedule the next check.
        invoking = false;
        if (returnedUserInfo.GetObject("status").GetString().Equals("ok"))
        {
            returnedUserInfo.Log();

            try
            {
                MyJSON userInfo = returnedUserInfo.GetObject("userInfo");

                int energy = userInfo.GetObject("energy").GetInt();
                int bonus = userInfo.GetObject("bonusEnergy").GetInt();
                string timeCheck = "";
                // Without energyTimeCheck the empty string fails DateTime.TryParse, so
                // UpdateEnergy schedules no check.
                if (userInfo.GetObject("energyTimeCheck") != null)
                {
                    timeCheck = userInfo.GetObject("energyTimeCheck").GetString();
                }
                UpdateEnergy(energy, bonus, timeCheck);
            }
            catch (Exception e)
            {
                Debug.Log("Missing fields : " + e.StackTrace);
            }
        }
        else
        {
            // User has disabled energy timer production and is unable to retrieve more energy
            if (returnedUserInfo.GetObject("status").GetString().Equals("bonusEnergyFull"))
            {
                scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.maxBonusEnergyReached));
            }
            else
            {
                scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.badServerRequest));
            }
        }
    }

    /// <summary>
    /// Besides showing the message it marks the game offline; no further check is scheduled until
    /// UpdateEnergy runs again.
    /// </summary>
    public void UnssuccesfullServerRequest(string message)
    {
        invoking = false;
        scoreController.ShowUnsuccessfullRequestDialog(message);
        GameManager.instance.SetOnlineStatus(false);

    }

    public void UpdateEnergy(int energy, int bonus, string timeCheck)
    {
        availableEnergy = energy;
        availbleBonusEnergy = bonus;
        totalAvailableEnergy = energy + bonus;


        // Toggle to second energy button automatically
        if (totalAvailableEnergy <= 0)
        {
            // Enable when available energy reaches zero
            if (!secondaryEnergyButton.activeSelf)
            {
                secondaryEnergyButton.SetActive(true);
            }
            // The no-energy dialog is shown on every update while the total is zero or less, not
            // only when it first reaches zero.
            scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.noMoreEnergy));
        }
        else
        {
            // Disable when energy regens
            if (secondaryEnergyButton.activeSelf)
            {
                // The dialog is hidden only when the button was showing, so a dialog raised for
                // another reason stays up while energy remains available.
                secondaryEnergyButton.SetActive(false);
                scoreController.HideUnsuccessfullRequestDialog();
            }
        }

        energyText.text = "" + availableEnergy;
        // The bonus container shows only for a positive bonus and hides only at exactly zero; a
        // negative value leaves it as it is.
        if (availbleBonusEnergy > 0)
        {
            bonusEnergyText.text = "" + availbleBonusEnergy;
            if (!bonusEnergyContainer.activeSelf)
            {
                bonusEnergyContainer.SetActive(true);
            }
        }
        else if (availbleBonusEnergy == 0)
        {
            if (bonusEnergyContainer.activeSelf)
            {
                bonusEnergyContainer.SetActive(false);
            }
        }

        // Check for timer and set invoke
        if (energy < maxPlayerEnergy)
        {
            DateTime updatedDateTime;

            // Scheduling needs a parseable timestamp of the last regeneration; without one the
            // timer state is left as it was.
            if (DateTime.TryParse(timeCheck, out updatedDateTime))
            {
                DateTime dateTimeNow = DateTime.Now;

                // Example: 90000 ms is 90 s, so a timestamp 35 s ago leaves 55 s; a timestamp
                // older than 90 s gives a negative value.
                int secsToNextEnergy = energyRegenMilli / 1000 - (int)(dateTimeNow - updatedDateTime).TotalSeconds;

                if (!timerIsRunning)
                {
                    timerIsRunning = true;
                    energyTimerText.gameObject.SetActive(true);
                }
                // timeLeft is resynced on every update, even when a check is already pending.
                timeLeft = secsToNextEnergy;
                // A later update while a check is pending does not move that check.
                if (!invoking)
                {
                    Invoke("CheckEnergyTime", secsToNextEnergy);
                    invoking = true;
                }
            }
        }
        else // Turning off timer at max energy
        {
            // At or above the cap the countdown stops and its label hides.
            if (timerIsRunning)
            {
                timerIsRunning = false;
                energyTimerText.gameObject.SetActive(false);
            }
        }
    }

    public int GetTotalAvailableEnergy()
    {
        return totalAvailableEnergy;
    }

    public void ResetSettings()
    {
        animator.enabled = false;
    }

    /// <summary>
    /// Counts timeLeft down each frame and redraws the label. Once it is below zero the label stops
    /// changing; the timer turns off only if energy has reached the cap, otherwise it waits for
    /// UpdateEnergy to reset timeLeft.
    /// </summary>
    public void Update()
    {
        if (timerIsRunning)
        {
            if (timeLeft < 0)
            {
                if (availableEnergy >= maxPlayerEnergy)
                {
                    // Turn off timer at max energy
                    timerIsRunning = false;
                }
            }
            else
            {
                timeLeft -= Time.deltaTime;
                UpdateLevelTimer(timeLeft);
            }
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss. Rounding can yield 60, which carries into minutes: 119.6 gives 1
    /// minute and round(59.6) = 60, shown as 02:00. Negative input shows 00:00, e.g. -3 gives
    /// minutes -1 and seconds -3, both clamped to 0.
    /// </summary>
    public void UpdateLevelTimer(float totalSeconds)
    {
        int minutes = Mathf.FloorToInt(totalSeconds / 60f);
        int seconds = Mathf.RoundToInt(totalSeconds % 60f);

        if (seconds == 60)
        {
            seconds = 0;
            minutes += 1;
        }

        //if the minutes is lesser than 0, it is set to 0.
        if (minutes < 0)
        {
            minutes = 0;
        }
        //if the seconds is lesser than 0, it is set to 0.
        if (seconds < 0)
        {
            seconds = 0;
        }

        //it is converted to string in order to be displayed.
        energyTimerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    // Bonus Energy Video Ad Reward
    public class BonusEnergyRequest : ServerRequestBody
    {
        /// <summary>
        /// Local send time with its UTC offset (format K), set when the request is constructed.
        /// </summary>
        public string date;

        public BonusEnergyRequest()
        {
            date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssK");
        }
        // Override the JSON body for request
        public override string GetJsonRequestBody()
        {
            return JsonUtility.ToJson(this);
        }
    }

    /// <summary>
    /// Below maxBonuseEnergy it posts the bonus claim with a body packaged by
    /// PackageAesRequestBody; at or above it, it shows the limit dialog and puts the ad panel into
    /// its failure state.
    /// </summary>
    public void RequestBonusEnergy(int bonusAmount)
    {
        if (availbleBonusEnergy < maxBonuseEnergy)
        {
            bonusEnergyMessage.text = "Retrieving Bonus";
            StartCoroutine(networkManager.StartPostRequest("api/users/bonusEnergy",
                networkManager.PackageAesRequestBody(new BonusEnergyRequest()),
                BonusRequestSuccessful, UnssuccesfullServerRequest));
        }
        else
        {
            scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.maxBonusEnergyReached));
            CanceledReward("Exhausted Bonus Energy");
        }
    }

    /// <summary>
    /// Below the bonus cap it opens the ad panel in its loading state and requests a rewarded ad;
    /// the close button is hidden now and shown after 3 seconds.
    /// </summary>
    public void AddBonusEnergy(int bonusAmount)
    {
        if (availbleBonusEnergy < maxBonuseEnergy)
        {
            bonusEnergyPanel.SetActive(true);
            bonusEnergyLoadIcon.SetActive(true);
            bonusEnergyRewardIcon.SetActive(false);
            bonusFailedIcon.SetActive(false);
            bonusEnergyClosePanelBtn.SetActive(false);
            bonusEnergyMessage.text = "Loading Ad";
            Invoke("DisplayBonuseEnergyCloseBtn", 3); // 3 secs before allowing closing of ad panel
            AdsManager.instance.RequestRewardsAd();
        }
        else
        {
            scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.maxBonusEnergyReached));
        }
    }

    /// <summary>
    /// Reads the fields the way SuccessfullServerRequest does, then puts the panel in its reward
    /// state, flies 10 energy icons from the reward icon to the energy counter and closes the panel
    /// after 3 seconds. A field error or any status other than ok leads to CanceledReward instead.
    /// </summary>
    public void BonusRequestSuccessful(MyJSON returnedUserInfo)
    {
        // Also cleared here, so the UpdateEnergy call below may schedule a check.
        invoking = false;
        if (returnedUserInfo.GetObject("status").GetString().Equals("ok"))
        {
            returnedUserInfo.Log();

            try
            {
                MyJSON userInfo = returnedUserInfo.GetObject("userInfo");

                int energy = userInfo.GetObject("energy").GetInt();
                int bonus = userInfo.GetObject("bonusEnergy").GetInt();
                string timeCheck = "";
                if (userInfo.GetObject("energyTimeCheck") != null)
                {
                    timeCheck = userInfo.GetObject("energyTimeCheck").GetString();
                }
                UpdateEnergy(energy, bonus, timeCheck);
                bonusEnergyLoadIcon.SetActive(false);
                bonusEnergyRewardIcon.SetActive(true);
                bonusFailedIcon.SetActive(false);
                bonusEnergyClosePanelBtn.SetActive(true);
                bonusEnergyMessage.text = "Reward Received";
                SpawnRewardAnimation(10, bonusEnergyRewardIcon.transform.position);
                Invoke("CloseRewardAdPanel", 3.0f);
            }
            catch (Exception e)
            {
                Debug.Log("Missing fields : " + e.StackTrace);
                CanceledReward("Request Error");
            }
        }
        else
        {
            // User has disabled energy timer production and is unable to retrieve more energy
            if (returnedUserInfo.GetObject("status").GetString().Equals("bonusEnergyFull"))
            {
                CanceledReward("Exhausted Bonus Energy");
                scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.maxBonusEnergyReached));

            }
            else
            {
                scoreController.ShowUnsuccessfullRequestDialog(GameManager.instance.GetLocalizedString(LanguageManager._string.badServerRequest));
                CanceledReward("Server Error");
            }
        }
    }

    public void CanceledReward(string message)
    {
        // Called when user doesn't watch whole ad
        // Show failed ad check icon
        Debug.Log("Cancel Called");
        bonusEnergyLoadIcon.SetActive(false);
        bonusEnergyRewardIcon.SetActive(false);
        bonusFailedIcon.SetActive(true);
        bonusEnergyClosePanelBtn.SetActive(true);
        bonusEnergyMessage.text = message;
        // CloseRewardAdPanel does nothing if the panel is already closed.
        Invoke("CloseRewardAdPanel", 5.0f);
    }

    public void CloseRewardAdPanel()
    {
        if (bonusEnergyPanel.activeSelf)
        {
            bonusEnergyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns count energy animations, each starting at spawnPosition offset by an integer in
    /// [-100, 100) on x and y and heading for a random point within two thirds of the energy icon's
    /// width and height from its position.
    /// </summary>
    public void SpawnRewardAnimation(int count, Vector3 spawnPosition)
    {
        // Create the amount of animated energy objects
        for (int i = 0; i < count; i++)
        {
            // Offsetting the spawn and end location
            Vector3 sourcePosition = new Vector3(
                spawnPosition.x + UnityEngine.Random.Range(-100, 100),
                spawnPosition.y + UnityEngine.Random.Range(-100, 100),
                spawnPosition.z
                );

            Vector3 desiredPosition = new Vector3(
                energyIconRectT.position.x + UnityEngine.Random.Range(energyIconRectT.rect.width / -1.5f, energyIconRectT.rect.width / 1.5f),
                energyIconRectT.position.y + UnityEngine.Random.Range(energyIconRectT.rect.height / -1.5f, energyIconRectT.rect.height / 1.5f),
                energyIconRectT.position.z
                );

            // Parented to ScoreController's canvas.
            EnergyAnimation currentAnim = Instantiate(energyAnimationPrefab, scoreController.canvas.transform);
            currentAnim.transform.position = sourcePosition;
            currentAnim.targetPosition = desiredPosition;
        }
    }

    private void DisplayBonuseEnergyCloseBtn()
    {
        bonusEnergyClosePanelBtn.SetActive(true);
    }

}
