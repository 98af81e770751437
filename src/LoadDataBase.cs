/*
 * Gives each subclass one shared instance, created eagerly, plus a load flag.
 */
using UnityEngine;

public class LoadDataBase<T> where T : class, new()
{
    public static readonly T Instance = new T();
	public bool loadFlg;
}
