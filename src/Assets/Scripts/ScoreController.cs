/*
 * Sends each spin result to the server and shows the score, high score, spin count and multiplier
 * that come back. ApplyScore tints the score, spawns reward particles for good and medium results,
 * and posts the result value and multiplier. The reply goes to SuccessfullServerRequest, which
 * also passes energy to EnergyController and the server multiplier to MultiplierController. Both
 * reply paths call GameManager.SpinComplete and set the online status, and failures use the same
 * dialog that EnergyController opens and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    public Animator animator;
    public long currentScore;
    public long highScore;
    public int totalSpins; 
    public Text textValue;
    public Text highScoreTextValue;
    public Text totalSpinsTextValue;
    public GameObject spinUnsuccessfullMessageContainer; // The dialog container
    public Text unsuccesfullMessage;

    private Color defaultColor;
    /// <summary>
    /// Spinner width in UI units; reward particles start within half of it from the spinner's
    /// position.
    /// </summary>
    public int spinnerSize = 180;
    /// <summary>
    /// Cap on particles per SpawnRewardAnimation call.
    /// </summary>
    public int maxAnimationItems = 100;
    public GoodMedSelectedAnimation goodMedSelectedAnimationPrefab;
    public Canvas canvas;
    private RectTransform rectTransform;
    private NetworkManager networkManager;
    private MultiplierController multiplierController;
    private EnergyController energyController; 


    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        defaultColor = textValue.color;
        networkManager = GameManager.instance.networkManager;
        multiplierController = GameManager.instance.multiplierController;
        energyController = GameManager.instance.energyController;
    }

    /// <summary>
    /// Colour and particle count follow the spinner type: GOOD spawns 5 per multiplier unit, so x3
    /// gives 15; MED spawns 2 per unit only when its value is positive; BAD spawns none.
    /// </summary>
    public void ApplyScore(SpinnerController selectedSpinner, float multiplier)
    {
        switch (selectedSpinner.spinnerType)
        {
            case SpinnerController.SpinnerType.GOOD:
                textValue.color = GameManager.instance.goodColor;
                SpawnRewardAnimation((int)(5.0f*multiplier), textValue.color, selectedSpinner.transform.position);
                break;
            case SpinnerController.SpinnerType.MED:
                textValue.color = GameManager.instance.medColor;
                if (selectedSpinner.GetValue() > 0)
                {
                    SpawnRewardAnimation((int)(2.0f*multiplier), textValue.color, selectedSpinner.transform.position);
                }
                break;
            case SpinnerController.SpinnerType.BAD:
                textValue.color = GameManager.instance.badColor;
                break;
        }

        animator.enabled = true;
        SpinRequest request = new SpinRequest();
        // The value sent is the rounded product and the multiplier is truncated, e.g. value 30 at
        // x2.5 sends 75 and 2.
        request.Initialize(selectedSpinner.spinnerType,
                            (int)Mathf.Round(selectedSpinner.GetValue() * multiplier),
                            (int)multiplier);
        // The reply arrives later; SpinComplete fires from either callback, not here.
        StartCoroutine(networkManager.StartPostRequest("api/users/update",
                                            networkManager.PackageAesRequestBody(request),
                                            SuccessfullServerRequest, UnssuccesfullServerRequest));
    }

    /// <summary>
    /// Body posted to api/users/update; JsonUtility writes its public fields, with type as the
    /// enum's integer value.
    /// </summary>
    public class SpinRequest : ServerRequestBody
    {
        public SpinnerController.SpinnerType type;
        public int value;
        public int multiplier;

        public void Initialize(SpinnerController.SpinnerType type, int value, int multiplier)
        {
            this.type = type;
            this.value = value;
            this.multiplier = multiplier;
        }

        public override string GetJsonRequestBody()
        {
            return JsonUtility.ToJson(this);
        }
    }

    // Same as Unsuccessfull, but essentially just removes it without changing the message.
    // Used in regards to Energy receiving Callbacks in order to resolve shut the dialog for everyone.
    public void HideUnsuccessfullRequestDialog()
    {
        if (spinUnsuccessfullMessageContainer.activeSelf)
        {
            spinUnsuccessfullMessageContainer.SetActive(false);
        }
    }

    public void ShowUnsuccessfullRequestDialog(string message)
    {
        if(!spinUnsuccessfullMessageContainer.activeSelf)
        {
            spinUnsuccessfullMessageContainer.SetActive(true);
        }
        unsuccesfullMessage.text = message;
    }

    /// <summary>
    /// Ok replies update energy first, then spins, score, high score and multiplier. If reading a
    /// field throws, values already set stay and the rest keep their old display, yet the spin is
    /// still completed and the game marked online. A status of "no energy", or any other status,
    /// goes to UnssuccesfullServerRequest with a localized message.
    /// </summary>
    public void SuccessfullServerRequest(MyJSON returnedUserInfo)
    {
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
                energyController.UpdateEnergy(energy, bonus, timeCheck);

                totalSpins = userInfo.GetObject("totalSpins").GetInt();
                totalSpinsTextValue.text = totalSpins.ToString("n0"); // Format number with commas

                // Read as int and widened to long.
                currentScore = userInfo.GetObject("currentScore").GetInt();
                textValue.text = "$ " + currentScore.ToString("n0"); // Format number with commas

                highScore = userInfo.GetObject("highScore").GetInt();
                highScoreTextValue.text = "$ " + highScore.ToString("n0");

                // The server's multiplier goes through the integer overload, which also handles
                // the star particles.
                multiplierController.UpdateMultiplier(userInfo.GetObject("currentMultiplier").GetInt());
            }
            catch (System.Exception e)
            {
                Debug.Log("Missing fields : " + e.StackTrace);
            }

            // Calls Callback for the Spinners to update spin time out
            GameManager.instance.SpinComplete();

            // Reset warning as soon as user server contact is successful
            // Can't remove timer because we need it so that we can display it after contact is restored
            GameManager.instance.SetOnlineStatus(true);
            // Keeps the failure path below from running.
            return;
        }
        if (returnedUserInfo.GetObject("status").GetString().Equals("no energy"))
        {
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.noMoreEnergy));
        } else
        {
            UnssuccesfullServerRequest(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToProcessServerResponse));
        }
    }


    /// <summary>
    /// Returns to the callback that a successful unsuccessful request has been called
    /// message is the information we are trying to convey about the unsuccesuul request
    /// </summary>
    /// <param name="message"></param>
    public void UnssuccesfullServerRequest(string message)
    {
        // Unlike ShowUnsuccessfullRequestDialog, which EnergyController uses for its own errors,
        // this also completes the spin and marks the game offline.
        unsuccesfullMessage.text = message;
        spinUnsuccessfullMessageContainer.SetActive(true);

        // Calls Callback event for the Spinners
        GameManager.instance.SpinComplete();

        // Visually warns user that connection to server is down
        GameManager.instance.SetOnlineStatus(false);
    }

    /// <summary>
    /// Restores the colour captured in Start and stops the score animation.
    /// </summary>
    public void ResetSettings()
    {
        textValue.color = defaultColor;
        animator.enabled = false;
    }

    

    // Reward pop up animation
    public void SpawnRewardAnimation(int count, Color color, Vector3 spawnPosition)
    {
        // Create the amount of animated objects
        for (int i = 0; i < count && i < maxAnimationItems; i++)
        {
            // Offsetting the spawn and end location
            Vector3 sourcePosition = new Vector3(
                spawnPosition.x + Random.Range(spinnerSize / -2, spinnerSize / 2),
                spawnPosition.y + Random.Range(spinnerSize / -2, spinnerSize / 2),
                spawnPosition.z
                );
            
            // Start offsets come from integer Random.Range, so with spinnerSize 180 they fall in
            // [-90, 90); targets land within two thirds of this object's width and height around
            // its position.
            Vector3 desiredPosition = new Vector3(
                rectTransform.position.x + Random.Range(rectTransform.rect.width/-1.5f, rectTransform.rect.width/1.5f),
                rectTransform.position.y + Random.Range(rectTransform.rect.height/-1.5f, rectTransform.rect.height/1.5f),
                rectTransform.position.z
                );

            GoodMedSelectedAnimation currentAnim = Instantiate(goodMedSelectedAnimationPrefab, canvas.transform);
            currentAnim.transform.position = sourcePosition;
            currentAnim.targetPosition = desiredPosition;
            // The score text's tint set in ApplyScore, so particles match the spinner type.
            currentAnim.currentColor = color;
        }
    }
}
