/*
 * Caches asset-bundle textures by file path behind one lazily created shared instance. A Register
 * call on a cached path hands the texture to the callback at once; otherwise it asks
 * SceneBase.loadAssetbundle to load it, stores the result and then calls back. Deregister and
 * Refresh only remove entries, so a later Register for the same path loads it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager
{
    /// <summary>
    /// Key：登録名、Value：Texture2D
    /// </summary>
    private Dictionary<string, Texture2D> _textureList;

    // コンストラクタ
    public SpriteManager()
    {
        _textureList = new Dictionary<string, Texture2D>();
    }

    #region シングルトン化
    private static SpriteManager _spriteManager = null;
    /// <summary>
    /// Creates the instance on first call and returns that same one on every later call.
    /// </summary>
    public static SpriteManager GetInstance()
    {
        if (_spriteManager == null)
        {
            _spriteManager = new SpriteManager();
        }
        return _spriteManager;
    }
    #endregion

    /// <summary>
    /// Texture2Dを登録する
    /// </summary>
    /// <param name="type"></param>
    /// <param name="filePath"></param>
    /// <param name="func"></param>
    public void Register(LoadAssetBundle.AssetBundleType type, string filePath, System.Action<Texture2D> func)
    {
        if (_textureList.ContainsKey(filePath) == false)
        {
            // When the loader passes back null, nothing is stored and the callback is never
            // invoked, so the caller receives no texture and no notice.
            SceneBase.loadAssetbundle.loadAsset(type, filePath, (obj) =>
            {
                if (obj != null)
                {
                    // Checked again because two Register calls for one path can both start a load
                    // before either finishes; the later completion then reuses the stored texture
                    // instead of Add throwing on a duplicate key.
                    if (_textureList.ContainsKey(filePath) == false)
                    {
                        _textureList.Add(filePath, (Texture2D)obj);
                    }
                    func(_textureList[filePath]);
                }
            }, true);
        }
        else
        {
            func(_textureList[filePath]);
        }
    }


    /// <summary>
    /// Texture2Dを登録する_キャッシュ更新版(セーブデータ上書き前)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="filePath"></param>
    /// <param name="func"></param>
    public void RegisterNoCache(LoadAssetBundle.AssetBundleType type, string filePath, System.Action<Texture2D> func)
    {
        if (_textureList.ContainsKey(filePath) == false)
        {
            // Same flow as Register, differing only in calling loadAssetNoCache on the loader.
            SceneBase.loadAssetbundle.loadAssetNoCache(type, filePath, (obj) =>
            {
                if (obj != null)
                {
                    if (_textureList.ContainsKey(filePath) == false)
                    {
                        _textureList.Add(filePath, (Texture2D)obj);
                    }
                    func(_textureList[filePath]);
                }
            }, true);
        }
        else
        {
            func(_textureList[filePath]);
        }
    }

    /// <summary>
    /// 登録解除処理
    /// </summary>
    /// <param name="registerName"></param>
    public void Deregister(string registerName)
    {
        // Only the dictionary entry is removed; the Texture2D object itself is not destroyed here,
        // and unknown names are ignored.
        if (_textureList.ContainsKey(registerName))
        {
            _textureList.Remove(registerName);
        }
    }
    
    /// <summary>
    /// 登録解除処理(複数)
    /// </summary>
    /// <param name="registerNameList"></param>
    public void Deregister(string[] registerNameList)
    {
        foreach (string registerName in registerNameList)
        {

            if (_textureList.ContainsKey(registerName))
            {
                _textureList.Remove(registerName);
            }
        }
    }

    /// <summary>
    /// データ更新処理
    /// </summary>
    public void Refresh()
    {
        _textureList.Clear();
    }
}
