/*
 * Sends encrypted API calls to the game server and hands the results to callbacks. loadStart and
 * loadStartNoSSL queue a request description, and Update starts the webRequest coroutine for the
 * front of the queue. It does so only while nothing is loading and no error dialog is pending; the
 * loadDirect variants bypass the queue. webRequest packs the fields with MessagePack, encrypts
 * them, posts them, then either calls the callback and pops the queue, shows a retry or quit
 * dialog, or retries itself. loadingCount, continueSts and the queue decide which request runs
 * next.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using MiniMessagePack;

public class DBAccessor : MonoBehaviour
{
    public delegate void OnComplete(DBResult res);

    /// <summary>
    /// NONE lets Update start the next queued request. DIALOG holds the queue until reconnect
    /// resets it.
    /// </summary>
    private ContinueStatus continueSts;
    private RequestQueue dbRequest;
    /// <summary>
    /// Counts running webRequest coroutines. A retried direct request runs nested inside the first,
    /// so the count can exceed one.
    /// </summary>
    private int loadingCount;
    private DialogPopup dialog;
    private GameObject dialogPrefab;
    private OnComplete func;

    private bool loadingFlag
    {
        get
        {
            return (loadingCount > 0);
        }
        // Setting true adds one and setting false subtracts one instead of storing the value, so
        // every true must be matched by exactly one false. The queue's use flag follows whether
        // the count is positive.
        set
        {
            loadingCount += (value) ? 1 : -1;
            dbRequest.use = (loadingCount > 0);
            Debug.Log("loadingFlag:" + value);
        }
    }

    public RequestQueue request
    {
        get
        {
            return dbRequest;
        }
    }

    public bool nowLoading
    {
        get
        {
            // Callers can poll this to wait for both the running request and every queued one.
            return loadingFlag || !request.empty;
        }
    }

    public int errorCount
    {
        get
        {
            return dbRequest.errorCount;
        }
    }

    /// <summary>
    /// Stops every running coroutine, webRequest included, and zeroes the count directly. A stopped
    /// request's callback never runs.
    /// </summary>
    public void reset()
    {
        base.StopAllCoroutines();
        loadingCount = 0;
        request.reset();
    }

    /// <summary>
    /// Returns false and queues nothing when a request with the same API name is already queued,
    /// whatever its class name. For example, an "init" call for "Home" is refused while one for
    /// "CameraGacha" waits, and the refused request's callback is never called.
    /// </summary>
    public bool loadStart(string apiName, string className, Hashtable post, OnComplete callback, bool reconnect = true, bool isPushFront = false)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("API_NAME", apiName);
        hashtable.Add("CLASS_NAME", className);
        hashtable.Add("POST", post);
        hashtable.Add("CALLBACK", callback);
        hashtable.Add("PUSH_FRONT", isPushFront);
        hashtable.Add("SSL", true);
        hashtable.Add("DIRECT", false);
        hashtable.Add("RECONNECT", reconnect);

        if (dbRequest.find("API_NAME", apiName) == null)
        {
            Debug.Log("loadStart:" + apiName);
            dbRequest.push(hashtable);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as loadStart, but posts to the non-SSL server URL.
    /// </summary>
    public bool loadStartNoSSL(string apiName, string className, Hashtable post, OnComplete callback, bool reconnect = true, bool isPushFront = false)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("API_NAME", apiName);
        hashtable.Add("CLASS_NAME", className);
        hashtable.Add("POST", post);
        hashtable.Add("CALLBACK", callback);
        hashtable.Add("PUSH_FRONT", isPushFront);
        hashtable.Add("SSL", false);
        hashtable.Add("DIRECT", false);
        hashtable.Add("RECONNECT", reconnect);

        if (dbRequest.find("API_NAME", apiName) == null)
        {
            Debug.Log("loadStartSSL:" + apiName);
            dbRequest.push(hashtable);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the coroutine at once, with no queueing or deduplication. With no RECONNECT entry,
    /// any failure takes the retry path, and the request restarts itself without a dialog.
    /// </summary>
    public void loadDirect(string apiName, string className, Hashtable post, OnComplete callback)
    {
        Hashtable request = new Hashtable();
        request.Add("API_NAME", apiName);
        request.Add("CLASS_NAME", className);
        request.Add("POST", post);
        request.Add("CALLBACK", callback);
        request.Add("SSL", true);
        request.Add("DIRECT", true);
        
        Debug.Log("loadDirect:" + apiName);
        base.StartCoroutine("webRequest", request);
    }

    public void loadDirectNoSSL(string apiName, string className, Hashtable post, OnComplete callback)
    {
        Hashtable request = new Hashtable();
        request.Add("API_NAME", apiName);
        request.Add("CLASS_NAME", className);
        request.Add("POST", post);
        request.Add("CALLBACK", callback);
        request.Add("SSL", false);
        request.Add("DIRECT", true);

        Debug.Log("loadDirectSSL:" + apiName);
        base.StartCoroutine("webRequest", request);
    }

    public void retry()
    {
        dbRequest.retry();
    }

    private void Awake()
    {
        // The dialog prefab comes from the SceneBase on the same GameObject, so this component
        // needs one beside it.
        dbRequest = new RequestQueue();
        dialogPrefab = base.transform.GetComponent<SceneBase>().confirmPopupPrefab;
    }

    private void Start()
    {
        loadingCount = 0;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Debug.Log("request queue - " + dbRequest.empty + "/loading - " + loadingFlag);
        }
        // Only the front request is started, and it stays queued until success pops it. A failed
        // request is therefore rerun from the front once continueSts returns to NONE.
        if (!loadingFlag && !dbRequest.empty)
        {
            Hashtable param = (Hashtable)dbRequest.front;
            if (param != null && continueSts == ContinueStatus.NONE)
            {
                base.StartCoroutine("webRequest", param);
            }
        }
    }

    private IEnumerator webRequest(Hashtable request)
    {
        this.loadingFlag = true;
        float startTime = Time.realtimeSinceStartup;
        string api = (string)request["API_NAME"];
        string className = (string)request["CLASS_NAME"];
        Hashtable post = (Hashtable)request["POST"];
        bool isSSL = (bool)request["SSL"];
        bool isDirect = (bool)request["DIRECT"];
        // Requests without a RECONNECT entry, such as those from loadDirect, count as
        // reconnectable.
        bool defaultReconnect = !request.ContainsKey("RECONNECT") || (bool)request["RECONNECT"];
        // The timeout is ten seconds per request and thirty for "order_coin_confirmed". It is
        // measured from when the request is created and checked each frame.
        float timeoutSeconds = 10f;
        if (api.Equals("order_coin_confirmed"))
        {
            timeoutSeconds = 30f;
        }
        Debug.Log("web request start. op=" + api);
        if (post != null)
        {
            foreach (DictionaryEntry obj in post)
            {
                Debug.Log(obj.Key + "/" + ("uniqueID".Equals(obj.Key) ? "***" : obj.Value));
            }
        }
        string url = string.Empty;
        if (isSSL)
        {
            url = Environment.SERVER_API_URL_SSL;
        }
        else
        {
            url = Environment.SERVER_API_URL;
        }
        // With no server URL configured, the coroutine ends after lowering the count. It neither
        // calls the callback nor pops the queue, so the request stays at the front.
        if (string.IsNullOrEmpty(url))
        {
            this.loadingFlag = false;
            yield break;
        }
        WWWForm form = new WWWForm();
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields["c"] = className;
        fields["f"] = api;
        fields["version"] = "177";
        fields["region"] = Environment.REGION;
        fields["device"] = Environment.DEVICE_NAME;
        fields["resource_version"] = Environment.RESOURCE_VERSION.ToString();
        Dictionary<string, string> dictionary = fields;
        string key = "store";
        int store_TYPE = Environment.STORE_TYPE;
        dictionary[key] = store_TYPE.ToString();
        // Post entries are added after the fixed fields, so a post key with the same name
        // overrides one of them. Every value is sent as its ToString text.
        if (post != null)
        {
            foreach (DictionaryEntry obj in post)
            {
                fields[obj.Key.ToString()] = obj.Value.ToString();
            }
        }
        MiniMessagePacker packer = new MiniMessagePacker();
        byte[] packed = packer.Pack(fields);
        // The field dictionary becomes MessagePack bytes, then EncryptRJ128 ciphertext, then
        // Base64 text in the single form field "p".
        string encripted = Convert.ToBase64String(this.EncryptRJ128(packed));
        form.AddField("p", encripted);
        WWW www = new WWW(url, form);
        bool isError = false;
        bool isTimeout = false;
        bool isReconnect = defaultReconnect;
        float connectionStart = Time.realtimeSinceStartup;
        // Polls once per frame. A timeout or a non-empty error ends the wait early and leaves the
        // request unfinished.
        while (!www.isDone)
        {
            float diff = Time.realtimeSinceStartup - connectionStart;
            if (diff >= timeoutSeconds)
            {
                isTimeout = true;
                break;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                isError = true;
                break;
            }
            yield return 0;
        }
        float responseTime = Time.realtimeSinceStartup;
        Debug.Log("web request finish. op=" + api + " / elapsed=" + (responseTime - startTime));
        DBResult result = null;
        int resultCode = 0;
        bool responseNotEmpty = false;
        byte[] response = new byte[1];
        // Lost network reachability overrides everything else: the code becomes 100 and the
        // request takes the reconnect path, whatever it returned.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            resultCode = 100;
            isReconnect = true;
        }
        else if (!isTimeout && !isError)
        {
            response = www.bytes;
            responseNotEmpty = (response.Length > 0);
            Debug.Log(response);
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("DBAccess failed. <" + www.error + ">");
                isError = true;
            }
            else if (responseNotEmpty)
            {
                result = new DBResult(response, api, className, post);
                // A response without result_code yields 0.
                resultCode = result.getValue<int>("result_code", 0);
            }
        }
        else if (isTimeout)
        {
            isReconnect = true;
            Debug.LogWarning("DBAccess timeout. op=" + api + " / elapsed=" + (responseTime - startTime));
        }
        else if (isError)
        {
            Debug.LogError("DBAccess failed. <" + www.error + ">");
        }
        // Any path without a response body forces the retry route, even for a request queued with
        // reconnect set to false.
        if (!responseNotEmpty)
        {
            isReconnect = true;
        }
        www.Dispose();
        // Codes 503 and 504, 505 and 502 show a dialog whose button quits the app. These branches
        // end the coroutine without lowering the loading count, so Update starts nothing further.
        // Other codes of 500 or above continue below.
        if (resultCode >= 500)
        {
            if (resultCode == 503 || resultCode == 504)
            {
                openDialog("お待ちくださいなのにゃ！", "メンテナンス中にゃ！", delegate()
                {
                    Application.OpenURL("https://info.example/?category_name=info");
                    quit();
                }, null);
                yield break;
            }
            else if (resultCode == 505)
            {
                openDialog("バージョンアップするにゃ！", "新しいバージョンにゃ！", delegate()
                {
                    Application.OpenURL(Environment.GOOGLE_PLAY_URL);
                    quit();
                }, null);
                yield break;
            }
            else if (resultCode == 502)
            {
                openDialog("素材の更新があるにゃ\nお手数ですが、再度起動して\nほしいにゃ～", "素材の更新", delegate()
                {
                    quit();
                }, null);
                yield break;
            }
        }
        // Here only a non-reconnecting request with code 0 ends in the quit dialog. Other non-200
        // codes fall through to the callback below along with their result.
        if (resultCode != 200 && !isReconnect)
        {
            Debug.LogWarning(this.getErrorMessage(resultCode));
            if (resultCode == 0)
            {
                continueSts = ContinueStatus.DIALOG;
                openDialog("ごめんなさいにゃ、時間を置いてアクセスしてほしいにゃ\nアプリを終了するにゃ", "通信エラー", new VoidCallback(this.quit), null);
                yield break;
            }
        }
        // The retry count lives in the request hashtable itself and is read before it is raised.
        // Failures one to five store RETRY values 1 to 5. The sixth failure reads 5 and shows the
        // quit dialog, as does any code 201.
        if (isReconnect && resultCode != 200)
        {
            bool isResetApplication = resultCode == 201;
            int retryCount = 0;
            if (request.ContainsKey("RETRY"))
            {
                retryCount = (int)request["RETRY"];
            }
            if (isResetApplication || retryCount >= 5)
            {
                continueSts = ContinueStatus.DIALOG;
                openDialog("ごめんなさいにゃ、時間を置いてアクセスしてほしいにゃ\nアプリを終了するにゃ", "通信エラー", new VoidCallback(this.quit), null);
                yield break;
            }
            // Queued requests wait for the user: the dialog's button calls reconnect, and Update
            // then reruns the same front request. Direct requests skip the dialog and restart at
            // once, nested inside this coroutine.
            if (!isDirect)
            {
                continueSts = ContinueStatus.DIALOG;
                openDialog(getErrorMessage(resultCode), "通信エラーにゃ！", new VoidCallback(reconnect), null);
            }
            if (request.ContainsKey("RETRY"))
            {
                request["RETRY"] = (int)request["RETRY"] + 1;
            }
            else
            {
                request.Add("RETRY", 1);
            }
            Debug.LogWarning("web request retry<" + request["RETRY"].ToString() + ">. op=" + api);
            if (isDirect)
            {
                yield return base.StartCoroutine("webRequest", request);
            }
        }
        else
        {
            // The callback runs before the pop. A queued request's callback therefore cannot queue
            // a new request under the same API name, because loadStart still finds the current
            // one.
            func = (OnComplete)request["CALLBACK"];
            if (func != null)
            {
                func(result);
            }
            if (!isDirect)
            {
                dbRequest.pop();
            }
        }
        // Lowers the count, letting Update start the next request on a later frame.
        this.loadingFlag = false;
        yield break;
    }

    /// <summary>
    /// Dialog callback: clearing continueSts lets Update resume the queue, starting with the
    /// request that failed.
    /// </summary>
    private void reconnect()
    {
        continueSts = DBAccessor.ContinueStatus.NONE;
    }

    private void quit()
    {
        Application.Quit();
    }

    private string getErrorMessage(int resultCode)
    {
        // Code 0 replaces the whole text, and each listed code appends a line to the error-code
        // prefix. An unlisted code such as 999 gives only the prefix followed by 999.
        string strErrMessage = "エラーコード:" + resultCode.ToString();

        switch (resultCode)
        {
            case 0:
                strErrMessage = "ネットワーク接続できないにゃ！ネットワーク接続できる場所で試すにゃ！";
                break;
            case 100:
                strErrMessage = strErrMessage + "ネットワーク接続がされてないにゃ！";
                break;
            case 201:
                strErrMessage = strErrMessage + "<The review server.>";
                break;
            case 400:
                strErrMessage = strErrMessage + "<The abnormalities of a request parameter.>";
                break;
            case 401:
                strErrMessage = strErrMessage + "<Session ID is invalid. >";
                break;
            case 403:
                strErrMessage = strErrMessage + "<Processing is refused.>";
                break;
            case 404:
                strErrMessage = strErrMessage + "<The strange API command was specified.>";
                break;
            case 500:
                strErrMessage = strErrMessage + "\nサーバが混み合っているにゃ";
                break;
            case 501:
                strErrMessage = strErrMessage + "\n送信情報が不正だにゃ";
                break;
            case 506:
                strErrMessage = strErrMessage + "\nサーバが混み合っているにゃ";
                break;
            case 510:
                strErrMessage = strErrMessage + "\n猫缶が足りないにゃ";
                break;
            case 511:
                strErrMessage = strErrMessage + "\nおさかなが足りないにゃ";
                break;
            case 512:
                strErrMessage = strErrMessage + "\nかつおぶしが足りないにゃ";
                break;
            case 513:
                strErrMessage = strErrMessage + "\n金の鈴が足りないにゃ";
                break;
            case 514:
                strErrMessage = strErrMessage + "\nレベルの上限だにゃ";
                break;
            case 550:
                strErrMessage = strErrMessage + "\nすでにこの商品は購入済みだにゃ";
                break;
            case 551:
                strErrMessage = strErrMessage + "\n商品情報が見つからないにゃ";
                break;
            default:
                break;
        }

        return strErrMessage;
    }

    private void openDialog(string message, string title = "タイトル", VoidCallback yesCallback = null, VoidCallback noCallback = null)
    {
        DialogPopup.popup(dialogPrefab, message, title, yesCallback, noCallback, DialogPopup.Type.OK);
    }

    /// <summary>
    /// A 128-bit block, 128-bit key cipher in CBC mode, with the key and IV read from Environment
    /// as Base64. Padding is added by hand first, so the Zeros mode adds nothing more. A 20-byte
    /// message gets 12 bytes of value 12 to reach 32, and a 16-byte message gets a full extra block
    /// of 16s.
    /// </summary>
    public byte[] EncryptRJ128(byte[] message)
    {
        RijndaelManaged rmCrypt = new RijndaelManaged();
        rmCrypt.Padding = PaddingMode.Zeros;
        rmCrypt.Mode = CipherMode.CBC;
        rmCrypt.KeySize = 128;
        rmCrypt.BlockSize = 128;


        byte[] key = Convert.FromBase64String(Environment.POST_DESCRYPT_KEY);
        byte[] iv = Convert.FromBase64String(Environment.POST_DESCRYPT_IV);

        ICryptoTransform encryptor = rmCrypt.CreateEncryptor(key, iv);

        MemoryStream msEncrypt = new MemoryStream();
        CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

        //Pkcs#5でパディングされたメッセージを生成する 
        int paddingLength = (rmCrypt.BlockSize / 8) - (message.Length % (rmCrypt.BlockSize / 8));
        byte[] padding = new byte[paddingLength];
        for (int i = 0; i < paddingLength; i++)
        {
            padding[i] = (byte)paddingLength;
        }
        int messageLength = message.Length;
        // Array.Resize makes a new array, so the caller's buffer is left unchanged.
        Array.Resize(ref message, messageLength + paddingLength);
        Array.Copy(padding, 0, message, messageLength, paddingLength);


        //Write all data to the crypto stream.
        csEncrypt.Write(message, 0, message.Length);
        csEncrypt.FlushFinalBlock();

        //暗号化されたバイト列を取得する
        var encriptMessage = msEncrypt.ToArray();
        csEncrypt.Close();
        encryptor.Dispose();
        rmCrypt.Clear();
        return encriptMessage;
    }

    /// <summary>
    /// Writes each byte as lowercase hex without zero padding, with a space after every second
    /// byte. For example, the bytes 0x0A, 0xFF, 0x05 print as "aff 5".
    /// </summary>
    protected void DebugBinary(byte[] data, string prefix = "")
    {
        string bin = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            bin += data[i].ToString("x");
            if (i % 2 == 1)
            {
                bin += " ";
            }
        }
        Debug.Log(prefix + bin);
    }

    private enum ContinueStatus
    {
        NONE,
        DIALOG,
        CONTINUE
    }
}
