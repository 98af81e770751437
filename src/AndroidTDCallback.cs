/*
 * Lets the Java SDK call back into C#. It proxies the TDCallback interface, and the Java side
 * invokes onSuccess and onError by name, so those names must stay as they are. Each call is
 * forwarded to the stored delegates when they are set.
 */
using UnityEngine;

/// <summary>
/// Androidにおいて、TDCallbackをOverrrideするクラス
/// AddEvent()とUploadEvent()においてコールバックとして動作する
/// </summary>
public class AndroidTDCallback : AndroidJavaProxy {
    private OnSuccess cbOnSuccess;
    private OnError cbOnError;

    public AndroidTDCallback(string label, OnSuccess onSuccess, OnError onError) : base("com.treasuredata.android.TDCallback") {
        cbOnSuccess = onSuccess;
        cbOnError = onError;
    }

    private void onSuccess() {
        // OnSuccessが指定されていたら該当処理を行う
        if (cbOnSuccess != null) {
            cbOnSuccess();
        }
    }

    private void onError(string errorCode, AndroidJavaObject ex) {
        // OnErrorが指定されていたら該当処理を行う
        if (cbOnError != null) {
            // The Java exception is reduced to its getMessage string before it reaches the C#
            // handler.
            cbOnError(errorCode, ex.Call<string>("getMessage"));
        }
    }
}
