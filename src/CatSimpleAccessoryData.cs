/*
 * Bundles a user accessory id, an accessory id and a GameObject, all set once by the constructor,
 * into public fields.
 */
using UnityEngine;

/// <summary>
///   ネコの個体に設定されたアクセサリ情報を保持する為のClass
/// </summary>
public class CatSimpleAccessoryData
{
	public CatSimpleAccessoryData(int userAccId,int accId, GameObject go)
	{
		userAccessoryId = userAccId;
		accessoryId = accId;
		gameObj = go;
	}
	public int userAccessoryId;
	public int accessoryId;
	public GameObject gameObj;
}
