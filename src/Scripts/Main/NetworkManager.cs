/*
 * Posts JSON requests to the game server as coroutines and reports each outcome through exactly
 * one callback: onSuccess with the parsed reply, or onFailure with a localized message.
 * IdentifyToServer posts a device id kept in PlayerPrefs together with the app version. Once
 * SetPublicToken has stored a token, every later request carries it in a header. Bodies come from
 * ServerRequestBody subclasses, and PackageAesRequestBody wraps one in an encrypted Base64 data
 * field.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkManager : MonoBehaviour
{
    [Header("Server")]
    public string serverUrl;
    public string aesKey;

    /// <summary>
    /// Stays null until SetPublicToken runs, and while it is null no token header is sent.
    /// </summary>
    string publicToken;

    readonly string PLAYPREFS_DEVICE_ID = "device_id";

    public void IdentifyToServer(Action<MyJSON> onSuccess, Action<string> onFailure)
    {
        StartCoroutine(StartPostRequest("api/users/identify",
            new IdentifyRequest(GetDeviceId(), GameManager.instance.appVersion).GetJsonRequestBody(),
            onSuccess, onFailure));
    }

    public void SetPublicToken(string token)
    {
        publicToken = token;
    }

    /// <summary>
    /// The id is made once and stored in PlayerPrefs, so later calls and later runs get the same
    /// value; the N format gives 32 hex digits without hyphens.
    /// </summary>
    string GetDeviceId()
    {
        string deviceId = PlayerPrefs.GetString(PLAYPREFS_DEVICE_ID, "");
        if (deviceId.Length == 0)
        {
            deviceId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(PLAYPREFS_DEVICE_ID, deviceId);
        }
        return deviceId;
    }

    /// <summary>
    /// This is not a coroutine itself: it returns the other overload's enumerator with an empty
    /// JSON object as the body, which runs only under StartCoroutine.
    /// </summary>
    public IEnumerator StartPostRequest(string path, Action<MyJSON> onSuccess, Action<string> onFailure)
    {
        return StartPostRequest(path, "{}", onSuccess, onFailure);
    }

    public IEnumerator StartPostRequest(string path, string body, Action<MyJSON> onSuccess, Action<string> onFailure)
    {
        // The path is appended as given, so serverUrl has to end with the separator.
        using (UnityWebRequest request = UnityWebRequest.Post(serverUrl + path, body, "application/json"))
        {
            if (publicToken != null)
            {
                request.SetRequestHeader("token", publicToken);
            }

            yield return request.SendWebRequest();

            // These three codes are tested before result so that each gets its own message; any
            // other error code or connection failure falls through to the generic message.
            if (request.responseCode == 400)
            {
                onFailure(GameManager.instance.GetLocalizedString(LanguageManager._string.badServerRequest));
            }
            else if (request.responseCode == 426)
            {
                onFailure(GameManager.instance.GetLocalizedString(LanguageManager._string.pleaseUpdateApp));
            }
            else if (request.responseCode == 429)
            {
                onFailure(GameManager.instance.GetLocalizedString(LanguageManager._string.reachedServerRequestLimit));
            }
            else if (request.result != UnityWebRequest.Result.Success)
            {
                onFailure(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToContactServer));
            }
            else
            {
                MyJSON response = new MyJSON().Initialize(request.downloadHandler.text);
                // A successful reply whose parsed object is null is reported as a failure and
                // never reaches onSuccess.
                if (response.GetObject() == null)
                {
                    onFailure(GameManager.instance.GetLocalizedString(LanguageManager._string.unableToProcessServerResponse));
                }
                else
                {
                    onSuccess(response);
                }
            }
        }
    }

    // AES-256-CBC with the key shared with the server, the random IV before the cipher text
    public string PackageAesRequestBody(ServerRequestBody requestBody)
    {
        // SHA-256 turns an aesKey of any length into the 32-byte key, and each read of aes.IV
        // returns this instance's one random IV, so the prefix matches what the encryptor used.
        // Example: a 20-byte body pads to 32 cipher bytes, packaged as 16 + 32 = 48 bytes, which
        // is 64 Base64 characters.
        using (Aes aes = Aes.Create())
        using (SHA256 sha256 = SHA256.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(sha256.ComputeHash(Encoding.UTF8.GetBytes(aesKey)), aes.IV))
        {
            byte[] plain = Encoding.UTF8.GetBytes(requestBody.GetJsonRequestBody());
            byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);

            byte[] packaged = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(packaged, 0);
            cipher.CopyTo(packaged, aes.IV.Length);
            return new AesRequest(Convert.ToBase64String(packaged)).GetJsonRequestBody();
        }
    }

    public class IdentifyRequest : ServerRequestBody
    {
        public string deviceId;
        public int appVersion;

        public IdentifyRequest(string deviceId, int appVersion)
        {
            this.deviceId = deviceId;
            this.appVersion = appVersion;
        }

        public override string GetJsonRequestBody()
        {
            return JsonUtility.ToJson(this);
        }
    }

    public class AesRequest : ServerRequestBody
    {
        public string data;

        public AesRequest(string data)
        {
            this.data = data;
        }

        public override string GetJsonRequestBody()
        {
            return JsonUtility.ToJson(this);
        }
    }
}

public abstract class ServerRequestBody
{
    public abstract string GetJsonRequestBody();
}
