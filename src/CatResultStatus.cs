
/// <summary>
/// Immutable snapshot of one cat's growth across a result: the ids and evolution step, then the
/// level, exp and exp bounds before (pre) and after (now). Every value is fixed by the constructor
/// and read back through getter-only properties, so a consumer can compare both states from one
/// object without either side changing.
/// </summary>
public class CatResultStatus
{
    private int _catID;
    public int catID
    {
        get {
            return _catID;
        }
    }

    private int _charaID;
    public int charaID
    {
        get {
            return _charaID;
        }
    }

    private int _evoStep;
    public int evoStep
    {
        get {
            return _evoStep;
        }
    }

    private int _preLv;
    public int preLv
    {
        get {
            return _preLv;
        }
    }

    private int _preExp;
    public int preExp
    {
        get {
            return _preExp;
        }
    }
    private int _preMinExp;
    public int preMinExp
    {
        get {
            return _preMinExp;
        }
    }
    private int _preMaxExp;
    public int preMaxExp
    {
        get {
            return _preMaxExp;
        }
    }

    private int _nowLv;
    public int nowLv
    {
        get {
            return _nowLv;
        }
    }

    private int _nowExp;
    public int nowExp
    {
        get {
            return _nowExp;
        }
    }
    private int _nowMinExp;
    public int nowMinExp
    {
        get {
            return _nowMinExp;
        }
    }
    private int _nowMaxExp;
    public int nowMaxExp
    {
        get {
            return _nowMaxExp;
        }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CatResultStatus(int catID, int charaID, int evoStep, int preLv,int preExp, int preMinExp, int preMaxExp, int nowLv, int nowExp, int nowMinExp, int nowMaxExp)
    {
        // Arguments are stored exactly as passed, with no range checks, so nothing here enforces
        // minExp <= exp <= maxExp or that nowLv is at least preLv.
        _catID = catID;
        _charaID = charaID;
        _evoStep = evoStep;

        _preLv = preLv;
        _preExp = preExp;
        _preMinExp = preMinExp;
        _preMaxExp = preMaxExp;

        _nowLv = nowLv;
        _nowExp = nowExp;
        _nowMinExp = nowMinExp;
        _nowMaxExp = nowMaxExp;
    }
}
