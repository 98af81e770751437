/*
 * Gives the game one shared entry point to the TreasureData wrapper. The singleton is created on
 * first access, but Initialize must then be called once to build the wrapped instance. Until then
 * every logging method dereferences a null field and throws. Initialize applies an optional custom
 * endpoint, creates the native-backed instance, then applies an optional encryption key. AddEvent
 * only queues events, UploadEvents sends them, and SendLogData does both in sequence.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager class of Treasure Data Plugin.
/// </summary>
public class TreasureDataManager{
	/// <summary>
	/// Null until Initialize runs; calling Initialize again replaces it with a new instance.
	/// </summary>
	private TreasureData treasureData;
	
	/// <summary>
	/// singleton Instance.
	/// </summary>
	private static TreasureDataManager treasureDataManager = null;
	public static TreasureDataManager Instance {
		get {
			// Created on first access and reused by every later caller.
			if (treasureDataManager == null) {
				treasureDataManager = new TreasureDataManager();
			}
			return treasureDataManager;
		}
	}
	
	/// <summary>
	/// Initialize Treasure Data plugin.
	/// Call this method once before Treasure Data method call.
	/// </summary>
	/// <param name='apiKey'>
	/// API key.
	/// </param>
	/// /// <param name='encryptionKey'>
	/// Encryption key. You can specify null, if you don't need it.
	/// </param>
	/// /// <param name='apiEndpoint'>
	/// Treasure Dara server endpoint. You can specify when you don't want to use default one.
	/// </param>
    public void Initialize(string apiKey, string encryptionKey = null, string apiEndpoint = null) {
		// The endpoint is applied before the native instance is constructed and the encryption key
		// after it; a null for either leaves that setting untouched.
		if(apiEndpoint != null) {
			TreasureData.InitializeApiEndpoint(apiEndpoint);
		}
		// Throws ArgumentNullException for a null key, or InvalidOperationException if the native
		// instance cannot be created; in both cases treasureData keeps its previous value.
		treasureData = new TreasureData(apiKey);
		if (encryptionKey != null) {
			TreasureData.InitializeEncryptionKey(encryptionKey);
		}
	}
	
	/// <summary>
	/// Add the event.<br/>
	/// <para>Val can be specified type below, string, int, long, float, double, bool.</para><br/>
	/// 
	/// <para> Call the next method to send the event to the server.</para><br/>
	/// AddEventAndUpload(string databaseName, string tableName, Dictionary<string, object> logData, OnSuccess onSuccess, OnError onError)
	/// </summary>
	/// <param name='databaseName'>
	/// Database name.
	/// </param>
	/// <param name='tableName'>
	/// Table name.
	/// </param>
	/// <param name='logData'>
	/// Map object you want to log.
	/// </param>
	/// <param name='onSuccess'>
	/// Action called when send log data successfully.
	/// </param>
	/// <param name='onError'>
	/// Action called when an error occurred while sending log data.
	/// </param>
	public void AddEvent(string databaseName, string tableName, Dictionary<string, object> logData, OnSuccess onSuccess, OnError onError) {
		// Values must be string, int, long, float, double or bool, the only types the wrapper can
		// convert.
		treasureData.AddEvent(databaseName, tableName, logData, onSuccess, onError);
	}

	/// <summary>
	/// Upload event data to the server after AddEvent() calling.
	/// The database and the table object is automatically created in the server if the database and the table doesn't exist.
	/// You are allowed to use alphabets in the database name and the table name. Only alphabets, numbers and underbars (_) are available.
	/// You can't use uppercases in them. They are converted into lowercases inside the method.
	/// Calling this method will run an asynchronous upload,If so, it will return control immediately without waiting for the upload result.
	/// </summary>
	/// <param name='onSuccess'>
	/// Action called when send log data successfully.
	/// </param>
	/// <param name='onError'>
	/// Action called when an error occurred while sending log data.
	/// </param>
	public void UploadEvents(OnSuccess onSuccess, OnError onError) {
		treasureData.UploadEvents(onSuccess, onError);
	}
	
	/// <summary>
	/// Call both AddEvent() and UploadEvent() methods at once.
	/// It is equivalent to calling AddEvent() and then UploadEvent() consecutively.
	/// </summary>
	/// <param name='databaseName'>
	/// Database name.
	/// </param>
	/// <param name='tableName'>
	/// Table name.
	/// </param>
	/// <param name='logData'>
	/// Map object you want to log.
	/// </param>
	/// <param name='onSuccess'>
	/// Action called when send log data successfully.
	/// </param>
	/// <param name='onError'>
	/// Action called when an error occurred while sending log data.
	/// </param>
	public void SendLogData (string databaseName, string tableName, Dictionary<string, object> logData, OnSuccess onSuccess, OnError onError) {
		// The add step gets no callbacks, so a failed add reports nothing; onSuccess and onError
		// here cover only the upload.
		treasureData.AddEvent(databaseName, tableName, logData);
		treasureData.UploadEvents(onSuccess, onError);
	}	
}
