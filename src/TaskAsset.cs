/*
 * Runs queued callbacks one at a time: exec starts the head, and delete drops it and starts the
 * next. Load tasks call delete themselves, while plain add tasks must call it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskAsset
{

	List<VoidCallback> taskList = new List<VoidCallback> ();

	public void add (VoidCallback func)
	{
		taskList.Add (func);
	}

	public void addLoadTask (LoadAssetBundle.AssetBundleType type, string assetName, System.Action<Object> func)
	{
		// The loaded object is passed to func before the queue advances.
		VoidCallback callback = delegate() {
			SceneBase.loadAssetbundle.loadAsset (type, assetName, delegate(Object obj) {
				Debug.Log (obj);
				func (obj);
				this.delete ();
			}, true);
		};

		taskList.Add (callback);
	}

	public void delete ()
	{
		Debug.Log ("task:delete:" + taskList.Count);
		if (taskList.Count > 0) {
			taskList.RemoveAt (0);
			if (taskList.Count > 0) {
				taskList [0] ();
			}
		}
	}

	public void exec ()
	{
		if (taskList.Count > 0) {
			taskList [0] ();
		}
	}
}
