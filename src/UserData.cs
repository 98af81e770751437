using UnityEngine;

/// <summary>
/// ユーザー情報クラス
/// </summary>
public class UserData : LoadDataBase<UserData>
{
	/// <summary>
	/// ユーザーデータ
	/// </summary>
	public DBResult userData = null;
}
