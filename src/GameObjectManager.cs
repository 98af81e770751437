/*
 * Caches GameObjects loaded from asset bundles, keyed by file path, in a single instance created
 * on first use. Register hands the cached object to the callback, loading it first when absent.
 * Deregister and Refresh only drop entries; they do not destroy objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GameObjectManager
{
	/// <summary>
	/// GameObjectリスト
	/// </summary>
	private Dictionary<string,GameObject> _gameObjectList;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="GameObjectManager"/> class.
	/// </summary>
	public GameObjectManager()
	{
		_gameObjectList = new Dictionary<string, GameObject>();
	}
	
	
	/// <summary>
	/// インスタンス
	/// </summary>
	private static GameObjectManager _gameobjectManager = null;
	public static GameObjectManager GetInstance()
	{
		if( _gameobjectManager == null )
		{
			_gameobjectManager = new GameObjectManager();
		}
		return _gameobjectManager;
	}
	
	
	public void Register(LoadAssetBundle.AssetBundleType type, string filePath, Action<GameObject> func)
	{
		// なかったら、アセットバンドルから読み込む
		if (!_gameObjectList.ContainsKey(filePath))
		{
			// アセットバンドルキャッシュからの読み込み
			SceneBase.loadAssetbundle.loadAsset(type, filePath, (obj) =>
			                                    {
				// When the load yields null, nothing is cached and func is never called.
				if(obj != null){
					// A second Register for the same path can start another load before the first
					// finishes. The re-check keeps the first stored object, and both callbacks
					// receive it.
					if (!_gameObjectList.ContainsKey(filePath))
					{
						_gameObjectList.Add(filePath, (GameObject) obj);
					}

					func(_gameObjectList[filePath]);
				}
			}, true);
		}
		else // あったら、取得して通知
		{
			// On a cache hit the callback runs synchronously, inside Register.
			func(_gameObjectList[filePath]);
		}
	}
	
	public void Deregister(string registerName)
	{
		if (_gameObjectList.ContainsKey(registerName))
		{
			_gameObjectList.Remove(registerName);
		}
	}
	
	public void Deregister(string[] registerNameList)
	{
		foreach (string registerName in registerNameList)
		{
			if (_gameObjectList.ContainsKey(registerName))
			{
				_gameObjectList.Remove(registerName);
			}
		}
	}
	
	public void Refresh()
	{
		_gameObjectList.Clear();
	}
}
