/*
 * Wraps one server response as a string-keyed dictionary and offers typed lookups that fall back
 * to a default value. Three constructors fill it: from JSON text via MiniJSON, from an encrypted
 * byte payload that is decrypted with RijndaelManaged and then unpacked with MiniMessagePack, or
 * from a ready dictionary. Each reader checks for a missing dictionary and then answers as if the
 * result were empty. getNestResult hands nested dictionaries back as new DBResult objects that
 * carry the same API name, controller name and post table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// DBからの結果等を表すclass。
/// </summary>
public class DBResult : System.Collections.IEnumerable
{
    /// <summary>
    /// 結果を格納するのディクショナリ型。
    /// </summary>
	private IDictionary<string,object> dbResult;
    /// <summary>
    /// API名。
    /// </summary>
	private string apiName;
    /// <summary>
    /// コントローラー名。
    /// </summary>
	private string className;
    /// <summary>
    /// !< 解析するときの送信パラメータ等に使用＋エラー時のパラメータ保持。
    /// </summary>
	private Hashtable postTable;
	
    /// <summary>
	/// Initializes a new instance of the <see cref="DBResult"/> class.
	/// </summary>
	/// <param name='result'>Result.</param>
	public DBResult(string result, string apiName, string className, Hashtable post)
	{
		// Null or empty text leaves every field unset, so the object reads as empty and api,
		// ctrler and post return null.
		if (string.IsNullOrEmpty(result))
		{
			return;
		}
		// The cast expects the JSON top level to be an object; a null from Deserialize is caught
		// by the next check, which also leaves the names and post table unset.
		this.dbResult = (IDictionary<string, object>)MiniJSON.Json.Deserialize (result);
		if(this.dbResult == null)
		{
			return;
		}
        this.apiName = apiName;
		this.className = className;
		this.postTable = post;
	}

    /// <summary>
    /// Initializes a new instance of the <see cref="DBResult"/> class.
    /// </summary>
    /// <param name="result">Result.</param>
    /// <param name="apiName">API名。</param>
    /// <param name="className">コントローラー名。</param>
    /// <param name="post">送信したパラメータのハッシュテーブル。</param>
    public DBResult(byte[] result, string apiName, string className, Hashtable post)
    {
        // A zero-length payload leaves dbResult null, so empty is true and no result_code is set.
        if (result.Length == 0)
        {
            return;
        }

        byte[] decryptres = null;

        // Decryption and unpacking each have their own catch, so either failure ends in the same
        // parse-error state instead of an exception for the caller.
        try
        {
            decryptres = DecryptRJ128(result);
        }
        catch (System.Security.Cryptography.CryptographicException e)
        {
            // On each of the three failure paths setParseError runs and the constructor returns
            // before the names and post table are stored, so api, ctrler and post stay null while
            // result_code reads 506.
            setParseError(apiName, post);
            return;
        }

        object unpackObj;
        try
        {
            MiniMessagePack.MiniMessagePacker unpacker = new MiniMessagePack.MiniMessagePacker();
            unpackObj = unpacker.Unpack(decryptres);
        }
        catch (System.FormatException e)
        {
            setParseError(apiName, post);
            return;
        }
        
        this.dbResult = (IDictionary<string, object>)unpackObj;
        
        if (this.dbResult == null)
        {
            setParseError(apiName, post);
            return;
        }


        this.apiName = apiName;
        this.className = className;
        this.postTable = post;
    }

    /// <summary>
    /// Unity外でのコールでテスト時のディクショナリ渡し用（SQLはjsonのシリアライズ・デシリアライズを挟むためコールできない）
    /// </summary>
    public DBResult(IDictionary<string, object> dict, string apiName = "", string className = "", Hashtable post = null)
    {
        // The dictionary is stored as passed, not copied, and a null dict gives an empty result.
        this.dbResult = dict;
        this.apiName = apiName;
        this.className = className;
        this.postTable = post;
    }
	
    /// <summary>
    /// 空判定。
    /// </summary>
    public bool empty
    {
        // True both for a missing dictionary and for one with zero entries.
        get{ return (this.dbResult == null) || !(this.dbResult.Count > 0);}
    }

    /// <summary>
    /// データ数。
    /// </summary>
    public int count
    {
        get{ return this.dbResult == null ? 0 : this.dbResult.Count;}
    }

    /// <summary>
    /// キーのリスト。
    /// </summary>
    public ICollection<string> keys
    {
        // Without a dictionary a new empty list is returned on each call; otherwise the
        // dictionary's own Keys collection.
        get{ return this.dbResult == null ? new List<string>() : this.dbResult.Keys;}
    }
    
    /// <summary>
    /// 値のリスト。
    /// </summary>
    public ICollection<object> values
    {
        get{ return this.dbResult == null ? new List<object>() : this.dbResult.Values;}
    }

    /// <summary>
    /// keyから値を取得するインデクサ。
    /// </summary>
    public object this[string key]
    {
        // Same as getValue<object>(key): a missing key or missing dictionary yields null instead
        // of a KeyNotFoundException.
        get{ return getValue<object>(key); }
    }

    /// <summary>
    /// API名。
    /// </summary>
    public string api
    {
        get { return this.apiName;}
    }

    /// <summary>
    /// コントローラー名。
    /// </summary>
    public string ctrler
    {
        get { return this.className;}
    }

    /// <summary>
    /// 送信データの格納されたハッシュテーブル。
    /// </summary>
    public Hashtable post
    {
        get { return this.postTable;}
    }

    /// <summary>
    /// Gets the enumerator.
    /// foreach用。
    /// </summary>
    /// <returns>The enumerator.</returns>
	public System.Collections.IEnumerator GetEnumerator()
	{
		// Enumerating a missing result yields nothing; with data, the items are
		// KeyValuePair<string, object> entries.
		if (this.dbResult == null)
		{
			return new Dictionary<string, object>().GetEnumerator();
		}
		return this.dbResult.GetEnumerator();
	}
    
    /// <summary>
    /// 指定のキーを含むか。
    /// </summary>
    /// <returns><c>true</c>, if the key is contained, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
	public bool containsKey(string key)
	{
        if (this.dbResult == null)
        {
            return false;
        }


        return this.dbResult.ContainsKey(key);

    }

    /// <summary>
    /// 指定の型に変換してkeyから値を取得。
    /// </summary>
    /// <param name="key">キー。</param>
    /// <param name="defaultValue">取得できないときのデフォルト値。</param>
    public TYPE getValue<TYPE>(string key, TYPE defaultValue = default(TYPE))
    {
        if (this.dbResult == null)
        {
            return defaultValue;
        }

        // The initial 0 is overwritten by TryGetValue, which sets value to null when the key is
        // absent.
        object value = 0;
        bool succese = this.dbResult.TryGetValue(key, out value);

        if (succese)
        {
            // Every successful lookup is written to the Unity log with its key and value.
            Debug.Log(key + ":" + value);
            TYPE result = default(TYPE);

            // An exact type match is cast directly; otherwise Convert.ChangeType is tried, so a
            // boxed long 5 requested as int becomes 5 and the string "3" requested as int becomes
            // 3.
            if (value is TYPE)
            {
                result = (TYPE)value;
            }
            else
            {
                try
                {
                    result = (TYPE)System.Convert.ChangeType(value, typeof(TYPE));
                }
                catch (System.Exception exception) when (exception is System.InvalidCastException || exception is System.FormatException || exception is System.OverflowException)
                {
                    // Only cast, format and overflow failures fall back to defaultValue; for
                    // example "abc" as int, or a stored null as int, ends here after a warning
                    // naming the key and the stored type.
                    Debug.LogWarning("<key=" + key + ",type=" + (value == null ? "null" : value.GetType().ToString()) + ">\n" + exception.ToString());
                    result = defaultValue;
                }
            }

            return result;
        }

        return defaultValue;
    }

    /// <summary>
    /// 指定のEnum型に変換してkeyから値を取得。
    /// </summary>
    /// <typeparam name="TYPE">Enumの使用型。</typeparam>
    /// <param name="key">キー。</param>
    /// <param name="defaultValue">取得できないときのデフォルト値。</param>
    public TYPE getEnumValue<TYPE>(string key, TYPE defaultValue = default(TYPE))
    {
        // int.MinValue marks a missing or unconvertible value, so a stored int.MinValue is treated
        // as missing too and returns defaultValue.
        int setValue = getValue(key, int.MinValue);
        if (setValue == int.MinValue)
        {
            return defaultValue;
        }

        // Only values defined in the enum are accepted: with a stored 2 and a member equal to 2,
        // Enum.Parse("2") returns that member; a stored 9 with no such member returns
        // defaultValue.
        if (Enum.IsDefined(typeof(TYPE), setValue))
        {
            return (TYPE)Enum.Parse(typeof(TYPE), setValue.ToString());
        }
                
        return defaultValue;
    }
	
    /// <summary>
    /// ネストしているパラメータを取得
    /// 配列のケースの場合に使用
    /// </summary>
    /// <returns>値</returns>
    /// <param name="key">引き出したいキー</param>
    public DBResult getNestResult(string key)
    {
        // A nested value that is not an IDictionary<string, object> converts to null through
        // getValue's fallback, so arrays and scalars also give null here.
        IDictionary<string, object> map = getValue<IDictionary<string, object>>(key);
        if (map != null)
        {
            return new DBResult(map, this.apiName, this.className, this.postTable);
        }
        
        // エラーの観点からnullを返す
        return null;
    }

    /// <summary>
    /// MessagePackの例外発生時にdbResultをクリアする
    /// </summary>
    protected void setParseError(string apiName, Hashtable post)
    {
        // Any partial result is dropped and replaced by a single entry, so empty becomes false,
        // count becomes 1 and getValue<int>("result_code") returns 506.
        this.dbResult = new Dictionary<string, object>();
        this.dbResult["result_code"] = 506;
    }

    /// <summary>
    /// MessagePack（http://msgpack.org/）をRJ128アルゴリズムで暗号化された文字列を複合する
    /// </summary>
    /// <returns>復号したバイト列。</returns>
    /// <param name="message">Message.</param>
    public byte[] DecryptRJ128(byte[] message)
    {
        // A 128-bit block in CBC mode with zero padding; the IV decoded from base64 in Environment
        // must be 16 bytes to match that block size.
        using (var cipher = new RijndaelManaged())
        {
            cipher.Padding = PaddingMode.Zeros;
            cipher.Mode = CipherMode.CBC;
            cipher.KeySize = 128;
            cipher.BlockSize = 128;

            byte[] key = Convert.FromBase64String(Environment.DESCRYPT_KEY);
            byte[] iv = Convert.FromBase64String(Environment.DESCRYPT_IV);

            using (var decryptor = cipher.CreateDecryptor(key, iv))
            {
                // The output buffer is sized to the ciphertext and zero padding is not removed
                // when reading, so the returned bytes can end with zero bytes past the plaintext.
                byte[] data = new byte[message.Length];

                using (var stream = new System.IO.MemoryStream(message))
                using (var cs = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
                {
                    cs.Read(data, 0, data.Length);
                }

                return data;
            }
        }
    }
}
