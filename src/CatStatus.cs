/*
 * Holds one cat's deck placement and battle stats as read-only properties, filled once by the
 * constructor from raw integer and string values. The constructor turns integer hundredths into
 * fractions, a comma list into a timing array, 1-or-other integers into flags, and the weapon type
 * into the isFront flag. Afterwards only position, hp, the two left-time counters and the
 * atkPlusPer, speedPlusValue, goroPlusValue and barrierPer modifiers change, through setters;
 * three of the modifiers are clamped to fixed ranges and hp is held between 0 and maxHp, which
 * also drives isSurvive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///<summary>
/// 猫情報クラス
///</summary>
public class CatStatus
{
    private int _deckNo;
    public int deckNo
    {
        get
        {
            return _deckNo;
        }
    }
    
    private int _deckOrder;
    public int deckOrder
    {
        get
        {
            return _deckOrder;
        }
    }

    private Vector3 _pos;
    public Vector3 pos
    {
        get
        {
            return _pos;
        }
    }

    private int _userCatid;
    public int userCatID
    {
        get
        {
            return _userCatid;
        }
    }
    private int _catID;
    public int catID
    {
        get
        {
            return _catID;
        }
    }
    private int _charaID;
    public int charaID
    {
        get
        {
            return _charaID;
        }
    }
    private String _name;
    public String name
    {
        get
        {
            return _name;
        }
    }
    private int _lv;
    public int lv
    {
        get
        {
            return _lv;
        }
    }
    private int _exp;
    public int exp
    {
        get
        {
            return _exp;
        }
    }
    private int _nextExp;
    public int nextExp
    {
        get
        {
            return _nextExp;
        }
    }
    private int _maxHp;
    public int maxHp
    {
        get
        {
            return _maxHp;
        }
    }
    private int _hp;
    public int hp
    {
        get
        {
            return _hp;
        }
    }
    /// <summary>
    /// Starts at 1.0, not 0, until setAtkPlusPer replaces it; the setter keeps it within 0 to
    /// ATK_PLUS_MAX.
    /// </summary>
    private float _atkPlusPer = 1.0f;
    public float atkPlusPer
    {
        get
        {
            return _atkPlusPer;
        }
    }
    private int _atk;
    public int atk
    {
        get
        {
            return _atk;
        }
    }
    /// <summary>
    /// Starts at 0 and, once set, stays within SPEED_PLUS_MIN to SPEED_PLUS_MAX, that is -5 to 5.
    /// </summary>
    private int _speedPlusValue = 0;
    public int speedPlusValue
    {
        get
        {
            return _speedPlusValue;
        }
    }
    private int _speed;
    public int speed
    {
        get
        {
            return _speed;
        }
    }
    private float _goroPlusValue = 0;
    public float goroPlusValue
    {
        get
        {
            return _goroPlusValue;
        }
    }
    /// <summary>
    /// Holds the constructor's integer divided by 100, so a raw 150 is read back as 1.5.
    /// </summary>
    private float _goroSpeed;
    public float goroSpeed
    {
        get
        {
            return _goroSpeed;
        }
    }
    private int _evolutionStep;
    public int evolutionStep
    {
        get
        {
            return _evolutionStep;
        }
    }
    private ElementConst _element;
    public ElementConst element
    {
        get
        {
            return _element;
        }
    }
    private RarityConst _rarity;
    public RarityConst rarity
    {
        get
        {
            return _rarity;
        }
    }
    private CatWeaponConst _weaponType;
    public CatWeaponConst weaponType
    {
        get
        {
            return _weaponType;
        }
    }
    private CatColorConst _escapeType;
    public CatColorConst escapeType
    {
        get
        {
            return _escapeType;
        }
    }
    private int _comboNum;
    public int comboNum
    {
        get
        {
            return _comboNum;
        }
    }
    /// <summary>
    /// Filled from the comma-separated comboTiming string; the getter returns this array itself, so
    /// a caller writing to an element changes this status.
    /// </summary>
    private float[] _comboTimingTable;
    public float[] comboTimingTable
    {
        get
        {
            return _comboTimingTable;
        }
    }
    private float _comboAtkPer;
    public float comboAtkPer
    {
        get
        {
            return _comboAtkPer;
        }
    }
    /// <summary>
    /// Starts at 1, and setBarrierPer stores any value without bounds, unlike the other three
    /// modifiers.
    /// </summary>
    private float _barrierPer = 1f;
    public float barrierPer
    {
        get
        {
            return _barrierPer;
        }
    }
    private float _def;
    public float def
    {
        get
        {
            return _def;
        }
    }
    private LeaderSkillStatus _leaderSkillStatus;
    public LeaderSkillStatus leaderSkillStatus
    {
        get
        {
            return _leaderSkillStatus;
        }
    }
    private SkillStatus _skillStatus;
    public SkillStatus skillStatus
    {
        get
        {
            return _skillStatus;
        }
    }
    private int _hpLeftTime;
    public int hpLeftTime
    {
        get
        {
            return _hpLeftTime;
        }
    }
    private int _nadeLeftTime;
    public int nadeLeftTime
    {
        get
        {
            return _nadeLeftTime;
        }
    }
    private int _rebirthLeftTime;
    public int rebirthLeftTime
    {
        get
        {
            return _rebirthLeftTime;
        }
    }
    private int _cancelVal;
    public int cancelVal
    {
        get
        {
            return _cancelVal;
        }
    }
    private int _starType;
    public int starType
    {
        get
        {
            return _starType;
        }
    }
    /// <summary>
    /// Both guard flags come from integers and are true only for exactly 1; 0, 2 or -1 all read as
    /// false.
    /// </summary>
    private bool _isSkillDisableGuard;
    public bool isSkillDisableGuard
    {
        get
        {
            return _isSkillDisableGuard;
        }
    }
    private bool _isTradeDisableGuard;
    public bool isTradeDisableGuard
    {
        get
        {
            return _isTradeDisableGuard;
        }
    }
    /// <summary>
    /// Derived from hp on every read rather than stored; because setHp floors hp at 0, a cat set to
    /// negative hp reads as not surviving with hp 0.
    /// </summary>
    public bool isSurvive
    {
        get
        {
            return _hp > 0;
        }
    }
    /// <summary>
    /// Set only by the weapon-type switch in the constructor; a weapon type outside the four listed
    /// cases leaves it at false.
    /// </summary>
    private bool _isFront;
    public bool isFront
    {
        get
        {
            return _isFront;
        }
    }
    private int _guestSts;
    public int guestSts
    {
        get
        {
            return _guestSts;
        }
    }

    ///<summary>
    /// コンストラクタ
    ///</summary>
    public CatStatus(int deckNo, int deckOrder, int userCatid, int catID, int charaID, String name, int lv, int exp, int nextExp, int maxhp, int hp, int atk, int speed, int evolutionStep, ElementConst element, RarityConst rarity, CatWeaponConst weaponType, CatColorConst escapeType, LeaderSkillStatus leaderSkillSts, SkillStatus skillSts, int hpLeftTime, int nadeLeftTime, int rebirthLeftTime, int cancelVal,int goroSpeed, int starType, int comboNum, String comboTiming, int comboAtkPer, int def, int isSkillDisableGuard, int isTradeDisableGuard, int guestSts)
    {
        _deckNo = deckNo;
        _deckOrder = deckOrder;
        // Position is not a constructor argument; it stays Vector3.zero until setPos is called.
        _pos = Vector3.zero;
        _userCatid = userCatid;
        _catID = catID;
        _charaID = charaID;
        _name = name;
        _lv = lv;
        _exp = exp;
        _nextExp = nextExp;
        _maxHp = maxhp;
        _hp = hp;
        _atk = atk;
        _speed = speed;
        _evolutionStep = evolutionStep;
        _element = element;
        _rarity = rarity;
        _weaponType = weaponType;
        _escapeType = escapeType;
        _leaderSkillStatus = leaderSkillSts;
        _skillStatus = skillSts;
        _hpLeftTime = hpLeftTime;
        _nadeLeftTime = nadeLeftTime;
        _rebirthLeftTime = rebirthLeftTime;
        _cancelVal = cancelVal;
        _goroSpeed = goroSpeed / 100.0f;
        _starType = starType;
        _comboNum = comboNum;
        // comboTiming must be non-null; each comma-separated piece goes through float.Parse and is
        // divided by 100, so "50,120" becomes {0.5, 1.2}. A piece float.Parse cannot read throws a
        // FormatException out of the constructor.
        String[] comboTimingArr = comboTiming.Split(',');
        List<float> tmpList = new List<float>();
        foreach (String comboTimingStr in comboTimingArr)
        {
            tmpList.Add(float.Parse(comboTimingStr) / 100.0f);
        }
        _comboTimingTable = tmpList.ToArray();
        // comboAtkPer and def arrive as integer hundredths and are divided by 100.0f, so 25
        // becomes 0.25; the float literal keeps the fraction that integer division would drop.
        _comboAtkPer = comboAtkPer / 100.0f;
        _def = def / 100.0f;
        _isSkillDisableGuard = (isSkillDisableGuard == 1 ) ? true : false;
        _isTradeDisableGuard = (isTradeDisableGuard == 1 ) ? true : false;
        _guestSts = guestSts;

        // Slash and strike weapons set isFront to true, shoot and magic set it to false.
        switch (_weaponType)
        {
            case CatWeaponConst.CAT_WEAPON_TYPE_SLASH:
            case CatWeaponConst.CAT_WEAPON_TYPE_STRIKE:
                _isFront = true;
                break;
            case CatWeaponConst.CAT_WEAPON_TYPE_SHOOT:
            case CatWeaponConst.CAT_WEAPON_TYPE_MAGIC:
                _isFront = false;
                break;
        }
    }


    /// <summary>
    /// Bounds used by the clamping setters below; atk has only an upper constant because its lower
    /// bound is the literal 0.
    /// </summary>
    const  float  ATK_PLUS_MAX  =    3.0f;  
    const  int    SPEED_PLUS_MAX=    5   ;  
    const  int    SPEED_PLUS_MIN=-   5   ;  
    const  float  GORO_SPEED_PLUS_MAX = 300.0f;  
    const  float  GORO_SPEED_PLUS_MIN =-   1.0f;  

    /// <summary>
    /// Stores the value, then caps it at 3.0 and floors it at 0: 4.2 becomes 3.0 and -0.5 becomes
    /// 0.
    /// </summary>
    public void setAtkPlusPer( float atkPlusPer )
    {
        _atkPlusPer = atkPlusPer;
        if( _atkPlusPer > ATK_PLUS_MAX ) _atkPlusPer = ATK_PLUS_MAX;
        if( _atkPlusPer < 0            ) _atkPlusPer = 0;

    }

    /// <summary>
    /// Clamps into -5 to 5 the same way, so -8 is stored as -5.
    /// </summary>
    public void setSpeedPlusValue( int speedPlusValue )
    {
        _speedPlusValue = speedPlusValue;
        if( _speedPlusValue > SPEED_PLUS_MAX ) _speedPlusValue = SPEED_PLUS_MAX;
        if( _speedPlusValue < SPEED_PLUS_MIN ) _speedPlusValue = SPEED_PLUS_MIN;
    }

    /// <summary>
    /// Clamps into -1 to 300, so 500 is stored as 300 and -2 as -1.
    /// </summary>
    public void setGoroPlusValue( float goroPlusValue )
    {
        _goroPlusValue = goroPlusValue;
        if( _goroPlusValue > GORO_SPEED_PLUS_MAX ) _goroPlusValue = GORO_SPEED_PLUS_MAX;
        if( _goroPlusValue < GORO_SPEED_PLUS_MIN ) _goroPlusValue = GORO_SPEED_PLUS_MIN;
    }

    public void setBarrierPer( float barrierPer )
    {
        _barrierPer = barrierPer;
    }

    public void setPos(Vector3 pos)
    {
        _pos = pos;
    }

    /// <summary>
    /// Caps at maxHp first and then floors at 0, so with maxHp 100, setHp(130) stores 100 and
    /// setHp(-20) stores 0; with a non-negative maxHp the result lies in 0 to maxHp.
    /// </summary>
    public void setHp(int hp)
    {
        _hp = hp;
        if (_hp > _maxHp)
        {
            _hp = _maxHp;
        }
        if (_hp < 0)
        {
            _hp = 0;
        }
    }

    /// <summary>
    /// Both left-time setters store the value as given, with no clamping.
    /// </summary>
    public void setNadeLeftTime(int nadeLeftTime)
    {
        _nadeLeftTime = nadeLeftTime;
    }

    public void setRebirthLeftTime(int rebirthLeftTime)
    {
        _rebirthLeftTime = rebirthLeftTime;
    }
}
