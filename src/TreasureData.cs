/*
 * Wraps the Treasure Data Android SDK through Unity's Java bridge. A static table maps C# value
 * types to Java boxed classes, so keys, settings and event values can be handed over as Java
 * objects. Static initializers set the endpoint, the encryption key and the default key and
 * database. Each instance wraps one native TreasureData object created for the current activity.
 * All AddEvent overloads funnel into one method that copies the dictionary into a
 * java.util.HashMap and passes it along with an AndroidTDCallback; UploadEvents sends queued
 * events the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Local Database を扱うためのクラス
/// </summary>
public class TreasureData {
    // クラスの変数 ---------------------------------------------

    // Androidのクラス変数
    private static AndroidJavaClass tdClassAndroid = null;

    // インスタンスの変数
    private AndroidJavaObject td;

    // クラスの定数 ---------------------------------------------

    // Androidのクラス定数
    private static Dictionary<Type, string> androidClassTable = null;
    /// <summary>
    /// GenerateObjectForAndroid can convert only these six types; any other value type, such as
    /// short or a nested dictionary, makes its table lookup throw KeyNotFoundException.
    /// </summary>
    static TreasureData() {
        // Android用クラステーブルを作成
        androidClassTable = new Dictionary<System.Type, string>();
        androidClassTable.Add(typeof(string), "java.lang.String");
        androidClassTable.Add(typeof(System.Int32), "java.lang.Integer");
        androidClassTable.Add(typeof(System.Int64), "java.lang.Long");
        androidClassTable.Add(typeof(System.Single), "java.lang.Float");
        androidClassTable.Add(typeof(System.Double), "java.lang.Double");
        androidClassTable.Add(typeof(System.Boolean), "java.lang.Boolean");
    }

    // クラス初期化で使用する変数 ----------------------------------

    private static string defaultApiKey = null;             // デフォルトAPIキー (null初期化は必須)
    /// <summary>
    /// Both defaults stay null until the Initialize methods at the end set them. The parameterless
    /// constructor and the overloads without a database argument read them at call time.
    /// </summary>
    private static string defaultDatabase = null;           // デフォルトデータベース名 (null初期化は必須)

    // クラスのメソッド ---------------------------------------------

    public TreasureData() : this(defaultApiKey) {
    }

    /// <summary>
    /// These placeholders stand in when a caller passes no callback, so the Java side always
    /// receives a callback with non-null handlers.
    /// </summary>
    private OnSuccess emptyOnSuccess = delegate {
    };

    private OnError emptyOnError = delegate(string errorCode, string detail) {
    };

    /// <summary>
    /// A null key is rejected before any Java call. The parameterless constructor reaches here with
    /// defaultApiKey, so it throws until InitializeDefaultApiKey has been called.
    /// </summary>
    public TreasureData(string apiKey) {
        // 引数が正しいか検査
        if (apiKey == null) {
            throw new ArgumentNullException("apkKey");
        }

        // 各プラットフォームごとの初期化
        Exception trappedException = null;
        // Any bridge failure is caught and held so the finally block can rethrow it as
        // InvalidOperationException carrying the original message. On success td is set and the
        // finally block does nothing.
        try {
            // Androidの場合
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {

                // 文字列から変換されたAPIキーのJavaオブジェクトを生成
                using (AndroidJavaObject apiKeyObject = GenerateObjectForAndroid(apiKey)) {

                    // Androidで使用するJavaのTreasureDataクラスを初期化
                    td = new AndroidJavaObject("com.treasuredata.android.TreasureData",
                        new object[] { unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"), apiKeyObject }
                    );
                }
            }

        } catch (Exception e) {
            // Throwの代わりに外側のブロックに分離
            trappedException = e;
        } finally {
            // 上の処理が中断された際は内側の処理を行わない
            if (isTDNull()) {
                throw new InvalidOperationException("Failed to construct a native SDK instance: " + trappedException.Message);
            }
        }

    }

    /// <summary>
    /// Throws when no default key has been set.
    /// </summary>
    private static void CheckDefaultApiKey() {
        if (defaultApiKey == null) {
            throw new System.InvalidOperationException("defaultApiKey is null");
        }
    }

    // プロセスのnullチェック用
    private bool isTDNull() {
        return td == null;
    }

    // プロセスのnullチェック例外付き
    private void CheckTDInstance() {
        if (isTDNull()) {
            throw new InvalidOperationException("Native SDK instance isn't constructed");
        }
    }

    // AddEvent()の共通引数チェック
    private void ValidateBeforeAddEvent(string database, string table) {
        if (database == null) {
            throw new ArgumentNullException("database");
        }
        if (table == null) {
            throw new ArgumentNullException("table");
        }

        CheckTDInstance();
    }

    /// <summary>
    /// Boxes a C# value as its Java counterpart by calling the matching Java constructor, e.g. an
    /// int 5 becomes new java.lang.Integer(5). A null value throws when GetType is called.
    /// </summary>
    private static AndroidJavaObject GenerateObjectForAndroid(object v) {
        string className = androidClassTable[v.GetType()];
        return new AndroidJavaObject(className, new object[] { v });
    }

    // KeyとValueから辞書型の生成
    private Dictionary<string, object> CreateObject(string key, object val) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data[key] = val;
        return data;
    }

    /// <summary>
    /// Overloads without a database use defaultDatabase, which is checked only in
    /// ValidateBeforeAddEvent, so an unset default surfaces as ArgumentNullException for database.
    /// The key/val overloads wrap the pair in a one-entry dictionary.
    /// </summary>
    public void AddEvent(string table, string key, object val) {
        AddEvent(defaultDatabase, table, CreateObject(key, val), null, null);
    }

    public void AddEvent(string table, string key, object val, OnSuccess onSuccess, OnError onError) {
        AddEvent(defaultDatabase, table, CreateObject(key, val), onSuccess, onError);
    }

    public void AddEvent(string table, Dictionary<string, object> obj) {
        AddEvent(defaultDatabase, table, obj, null, null);
    }

    public void AddEvent(string table, Dictionary<string, object> obj, OnSuccess onSuccess, OnError onError) {
        AddEvent(defaultDatabase, table, obj, onSuccess, onError);
    }

    public void AddEvent(string database, string table, string key, object val) {
        AddEvent(database, table, CreateObject(key, val), null, null);
    }

    public void AddEvent(string database, string table, string key, object val, OnSuccess onSuccess, OnError onError) {
        AddEvent(database, table, CreateObject(key, val), onSuccess, onError);
    }

    public void AddEvent(string database, string table, Dictionary<string, object> events) {
        AddEvent(database, table, events, null, null);
    }

    // イベント追加用のメソッド
    public void AddEvent(string database, string table, Dictionary<string, object> events, OnSuccess onSuccess, OnError onError) {
        // Validation runs first, so a null database, a null table or a missing native instance
        // throws before any Java object is built.
        ValidateBeforeAddEvent(database, table);

        // callback作成 ----------------------------

        if (onSuccess == null) {
            onSuccess = emptyOnSuccess;
        }

        if (onError == null) {
            onError = emptyOnError;
        }

        // イベント追加 ----------------------------

        using (var eventMap = new AndroidJavaObject("java.util.HashMap")) {
            // The JNI method ID of HashMap.put is looked up once and reused for every entry. The
            // raw JNI call lets put take both AndroidJavaObjects as generic Object arguments.
            System.IntPtr putId = AndroidJNIHelper.GetMethodID(eventMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            // The two-slot argument array is refilled for each entry. Each key and value wrapper
            // is disposed after put, and the map keeps its own reference.
            object[] args = new object[2];
            // Every value must be one of the six table types; a single unsupported value aborts
            // the whole call before addEventWithCallback is reached.
            foreach (KeyValuePair<string, object> obj in events) {
                // C#のstring型からJavaのString型へ変換
                using (var key = new AndroidJavaObject("java.lang.String", obj.Key + "")) {
                    using (var val = GenerateObjectForAndroid(obj.Value)) {
                        args[0] = key;
                        args[1] = val;
                        // 作成したHashMapにデータを格納
                        AndroidJNI.CallObjectMethod(eventMap.GetRawObject(), putId, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }

            AndroidTDCallback callback = new AndroidTDCallback("AddEvent", onSuccess, onError);

            // TreasureData class のaddEventWithCallbackメソッドの呼び出し
            td.Call("addEventWithCallback", new object[] { database, table, eventMap, callback });
        }
    }

    public void UploadEvents() {
        UploadEvents(null, null);
    }

    // イベントアップロード用のメソッド (Statusの指定は行えない)
    public void UploadEvents(OnSuccess onSuccess, OnError onError) {
        // プロセスの確認
        CheckTDInstance();

        // callback作成
        if (onSuccess == null) {
            onSuccess = emptyOnSuccess;
        }

        if (onError == null) {
            onError = emptyOnError;
        }

        // Upload results arrive through the same callback wrapper; the only precondition checked
        // is that the native instance exists.
        AndroidTDCallback callback = new AndroidTDCallback("UploadEvents", onSuccess, onError);

        // TreasureData class のuploadEventsWithCallbackメソッドの呼び出し
        td.Call("uploadEventsWithCallback", new object[] { callback });
    }

    /// <summary>
    /// The Java class handle is created on first use and cached for all static calls.
    /// </summary>
    private static AndroidJavaClass GetAndroidSdkClass() {
        if (tdClassAndroid == null) {
            tdClassAndroid = new AndroidJavaClass("com.treasuredata.android.TreasureData");
        }

        return tdClassAndroid;
    }

    // SDKをロギング可能に設定
    public static void EnableLogging() {
        GetAndroidSdkClass().CallStatic("enableLogging");
    }

    // SDKをロギング不可に設定
    public static void DisableLogging() {
        GetAndroidSdkClass().CallStatic("disableLogging");
    }

    // APIエンドポイントの初期化用のメソッド
    public static void InitializeApiEndpoint(string apiEndpoint) {
        // 引数の検査
        if (apiEndpoint == null) {
            throw new ArgumentNullException("apiEndpoint");
        }

        // The endpoint and the encryption key go to static methods of the Java class rather than
        // to an instance, so they need no constructed TreasureData.
        GetAndroidSdkClass().CallStatic("initializeApiEndpoint", GenerateObjectForAndroid(apiEndpoint));
    }

    // 暗号化キーの初期化用のメソッド
    public static void InitializeEncryptionKey(string encryptionKey) {
        // 引数の検査
        if (encryptionKey == null) {
            throw new ArgumentNullException("encryptionKey");
        }

        GetAndroidSdkClass().CallStatic("initializeEncryptionKey", GenerateObjectForAndroid(encryptionKey));
    }

    // デフォルトAPIキーの初期化用のメソッド
    public static void InitializeDefaultApiKey(string apiKey) {
        // Stored without validation; a null here makes the parameterless constructor throw later.
        defaultApiKey = apiKey;
    }

    // デフォルトデータベースの初期化用のメソッド
    public static void InitializeDefaultDatabase(string database) {
        defaultDatabase = database;
    }
}
