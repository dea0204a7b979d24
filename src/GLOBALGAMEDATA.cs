/*
 * Game-wide enums and serializable structs that other scripts share: per-car data (names, stats,
 * palette colors, unlock options and prices), vehicle categories and types, menu states, store
 * packs and instructor sprites. The structs are value types, so they are copied on assignment, and
 * an edit to a copy does not reach the stored original. Several enums set explicit numbers, and
 * those numbers matter wherever an int is cast to or from them.
 */
using System.Collections.Generic;
using UnityEngine;



public enum ParkingType {
    ENTER,
    EXIT,
    NONE
}
public enum ControlType {
    STEERING, TOUCHBUTTONS, TILTACCELEROMETER
}
public enum ControlMode {
    /// <summary>
    /// Numbering starts at 1, so default(ControlMode), which is 0, matches no named member.
    /// </summary>
    simple = 1, touch = 2
}
/// <summary>
/// Unity serializes this struct when it is a field of a serialized object. The _UnlockBy flags are
/// independent bools, so more than one can be true at once.
/// </summary>
[System.SerializableAttribute]
public struct _DynamicCarProperties {

    [SerializeField]
    public string _CarName;
    [SerializeField]
    public string _CarAssetName;
    [SerializeField]
    public int _CarNumbInGarage;
    [SerializeField]
    public int _Health;
    [SerializeField]
    public int _Speed;
    [SerializeField]
    public float _GarageCamMargin;
    [SerializeField]
    public float _heightOffset;
    [SerializeField]
    public VehicleTypes _CarType;
    [SerializeField]
    public VehicleColorTypes _ColorOption;
    
    /// <summary>
    /// Color32 holds one byte per channel, from 0 to 255.
    /// </summary>
    [SerializeField]
    public Color32 _PalleteColor_1;
    [SerializeField]
    public Color32 _PalleteColor_2;
    [SerializeField]
    public Color32 _PalleteColor_3;
    [SerializeField]
    public Color32 _PalleteColor_4;
    [SerializeField]
    public int _SelectedColor;

    [SerializeField]
    public bool _IsCarUnlocked;
    [SerializeField]
    public bool _UnlockByCoin;
    [SerializeField]
    public bool _UnlockByIAP;
    [SerializeField]
    public bool _UnlockByXP;
    [SerializeField]
    public bool _UnlockByBluePrints;
    [SerializeField]
    public bool _UnlockByKeys;
    [SerializeField]
    public bool _UnlockByAds;
    [SerializeField]
    public string _IAP_id;
    [SerializeField]
    public string _IAPValue;
    [SerializeField]
    public int _CoinValue;
    [SerializeField]
    public int _LoanCoinValue;
    [SerializeField]
    public int _XPValue;
    [SerializeField]
    public int _BluePrintsValue;
    [SerializeField]
    public int _KeysValue;
    [SerializeField]
    public int _AdsValue;
    [SerializeField]
    public bool _IsAssetBundle;
    [SerializeField]
    public VehicleCategory _CarCategory;


}



public enum FreeDriveModes
{
    Day, Night
}

public enum VehicleCategory
{
	SUV = 0,
	SPORTS = 1,
	/// <summary>
	/// The leading underscore is needed because a C# identifier cannot start with a digit.
	/// </summary>
	_911 = 2,
	SAVAGE = 3,
	HATCHBACK = 4,
	CONCEPT = 5,
	TRUCKS = 6,
	MUSCLE = 7,
	SEDAN = 8,
	VINTAGE = 9,
	BUS = 10,
	HOTROD = 11
}

public enum VehicleColorTypes
{
    ALL_COLOR,
    COLOR_SLIDER,
    NO_COLOR,
    OTHER
}

public enum VehicleTypes
{
    CAR,
    SUV,
    BUS,
    MINI_BUS,
    NEW_CAR,
    NEW_SUV,
    NEW_BUS,
    NEW_MINI_BUS,
    SMALL_BUS,
    MEGA_BUS,
    MONSTER_CAR,
    VAN,
    OTHER
}

public enum DrivingType
{
    LEFTHAND, RIGHTHAND
}

public enum StorePreference
{
    CARPACKS, COINS, KEYS, BLUEPRINTS
}

public enum VehicleSide {
    LEFT, RIGHT
}

public enum ACADEMYDIFFICULTY
{
    NOVICE,
    SKILLED,
    SEASONED,
    PROFICIENT,
    ADVANCED,
    EXPERT
}

public enum CharacterFaceType
{
    HAPPY, SAD, ANGRY
}

public enum GameMode
{
    Academy, Extreme, Open_World
}

public enum IAP_StorePacks
{
    ALL_CARS_CHAPTERS_NOADS,
    ALL_CARS_NOADS,
    COIN_PACK_1,
    COIN_PACK_2,
    COIN_PACK_3,
    BLUEPRINT_PACK_1,
    BLUEPRINT_PACK_2,
    BLUEPRINT_PACK_3,
    KEY_PACK_1,
    KEY_PACK_2,
    KEY_PACK_3,
    NO_ADS
}

[System.SerializableAttribute]
public struct Instructor {
    public string Name;
    public Sprite Happy;
    public Sprite Stern;
}

[System.SerializableAttribute]
public struct InstructorGroup {
    public string GroupName;
    /// <summary>
    /// Copying the struct copies only the list reference, so both copies share one list; in a new
    /// InstructorGroup() the list is null until it is assigned.
    /// </summary>
    public List<Instructor> _Instructors;
}

public enum IronSourceBannerPosition
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a named position.
    /// </summary>
    TOP = 1,
    BOTTOM = 2
}

/// <summary>
/// The values are listed out of numeric order, and casting an int picks by number, so 1 is
/// Extreme_Menu and not FreeDrive_Menu.
/// </summary>
public enum MENUSTATE
{
    Academy_Menu = 0,
    FreeDrive_Menu = 2,
    MoreGames_Menu = 5,
    Extreme_Menu = 1,
    Rewards = 3,
    Shop_Menu = 4
}

public enum SignalLight
{
    RED, YELLOW, GREEN
}

/// <summary>
/// Values rise in steps of 5, so an int such as 7 casts to an unnamed SkillLevel rather than to the
/// nearest level.
/// </summary>
public enum SkillLevel
{
    ROOKIE = 0,
    TALENTED = 5,
    SKILLED = 10,
    SENIOR = 15,
    EXPERIENCED = 20
}
