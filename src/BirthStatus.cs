/*
 * Pairs a drop status with a finish callback; both are fixed in the constructor and have no
 * setters afterwards.
 */
using UnityEngine;

public class BirthStatus
{
    private DropStatus _dropStatus;
    private OnFinish _callback;

    /// <summary>
    /// Values are stored as given, a null callback included, and this class never invokes the
    /// callback itself.
    /// </summary>
    public BirthStatus(ref DropStatus dropStatus, OnFinish callback)
    {
        _dropStatus = dropStatus;
        _callback = callback;
    }

    #region delegates

    public delegate void OnFinish();

    #endregion delegates

    #region properties

    public DropStatus dropStatus
    {
        get { return _dropStatus; }
    }

    public OnFinish callback
    {
        get { return _callback; }
    }

    #endregion properties
}
