/*
 * Keeps pending server requests in order, with the head being the one sent, plus a list of failed
 * requests. A sender reads front, sets use while sending and calls pop when done. push places
 * PUSH_FRONT requests right after an in-flight head or at the very start; all others go to the
 * end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
//リクエストキュー
public class RequestQueue
{
	//キューステータス
	private	 List<Hashtable> requestQueue;
	private	 List<Hashtable> errorRequest;
	//送信可能クエリが存在するか
    private bool usingFlag = false;
    
    public RequestQueue()
	{
		//unityインスペクタにてリスト項目表示するため初期化要り
		requestQueue = new List<Hashtable>();
		errorRequest = new List<Hashtable>();
	}

    //キューが空かどうか
    public bool empty
    {
        get { return requestQueue.Count == 0; }
    }
    
    //エラーキューが存在するか
    public int errorCount
    {
        get { return errorRequest.Count; }
    }
    
    //送信可能クエリが存在するか
    public bool use
    {
        get { return usingFlag; }
        // Setting true on an empty queue stores false.
        set { usingFlag = value && !empty; }
    }
    
    //クエリの先頭要素
    public Hashtable front
    {
        get
        {
            if (requestQueue.Count == 0) { return null; }
            return requestQueue[0];
        }
    }
    
    //クエリの追加
    public void push(Hashtable request)
    {
        bool runFlag = false;
        if (request.ContainsKey("PUSH_FRONT"))
        {
            runFlag = (bool)request["PUSH_FRONT"];
        }
        
        //runFlagがtrueかつ、送信中であれば先頭の次に入れる
        //runFlagがfalseなら末尾に追加
        if (runFlag)
        {
            if (usingFlag)
            {
            	// Index 1 keeps the request being sent at the head.
            	requestQueue.Insert(1, request);
            }
            else
            {
            	requestQueue.Insert(0, request);
            }
        }
        else
        {
        	requestQueue.Add(request);
        }
    }
    
    //退避用
    public void reset()
    {
        // Failed requests are kept.
        usingFlag = false;
        requestQueue.Clear();
    }
    
    //クエリの削除
    public void pop()
    {
        if (requestQueue.Count > 0)
        {
        	requestQueue.RemoveAt(0);
        }
    }
    
    //エラーキュー用の追加
    public void setRequestError(Hashtable request)
    {
   	 	errorRequest.Add(request);
    }
    
    //エラーキュー用の再送
    public void retry()
    {
        // The oldest failed request is pushed again but stays in the error list, so errorCount is
        // unchanged.
        if (errorRequest.Count > 0)
        {
            Hashtable request = errorRequest[0];
            push(request);
        }
    }
    
    //クエリ検索
    public Hashtable find(string hashKey, object param)
    {
    	if (empty == true) { return null; }
    	
    	foreach(Hashtable h in requestQueue)
    	{
    		// Returns the first request whose value under hashKey Equals param.
    		if ((h.ContainsKey(hashKey) == true) && (h[hashKey].Equals(param) == true))
    		{
    			return h;
    		}
    	}
    	
    	return null;
    }
}
