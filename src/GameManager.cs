/*
 * Holds the shared state for a MonoBehaviour-based trading and caravan game as one partial class.
 * It has purchase flags, Inspector-wired UI references, size constants, economy, travel, party,
 * quest and date state, and a cache of localized strings. The only method shown resets the global
 * time scale after a scene load. Fields without initializers start at their C# defaults (null, 0,
 * false) until other code assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Public auto-properties, so other classes can read and set these purchase flags. Each starts
    /// as false.
    /// </summary>
    public bool ProductBought_MercenariesBooster50     { get; set; }
    public bool ProductBought_ChanceToFlee100          { get; set; }
    public bool ProductBought_ChanceToFindNormalItem   { get; set; }
    public bool ProductBought_DoubleIncome             { get; set; }
    /// <summary>
    /// Many references below come in pairs, one name with a Banner suffix and one without. Each
    /// pair is two separate serialized references that must both be assigned in the Inspector.
    /// </summary>
    public bool ShowingBanner { get; set; }

    /// <summary>
    /// SerializeField lets Unity serialize these private fields and show them in the Inspector.
    /// Each stays null unless a scene or prefab assigns it.
    /// </summary>
    [SerializeField]
    private GameObject  achievementsPanel;
    [SerializeField]
    private GameObject  mapPanel;
    [SerializeField]
    private GameObject  caravanPanel;
    [SerializeField]
    private GameObject  marketplacePanel;
    [SerializeField]
    private GameObject  mercenariesPanel;
    [SerializeField]
    private GameObject  tavernPanel;
    /// <summary>
    /// This panel is public, unlike its neighbours, so other scripts can reach it directly through
    /// the field.
    /// </summary>
    [SerializeField]
    public GameObject travelPanel;
    [SerializeField]
    private Button  achievementsButton;
    [SerializeField]
    private Button  caravanButton;
    [SerializeField]
    private Button  marketplaceButton;
    [SerializeField]
    private Button  mercenariesButton;
    [SerializeField]
    private Button  tavernButton;
    [SerializeField]
    private Button  achievementsButtonBanner;
    [SerializeField]
    private Button  caravanButtonBanner;
    [SerializeField]
    private Button  marketplaceButtonBanner;
    [SerializeField]
    private Button  mercenariesButtonBanner;
    [SerializeField]
    private Button  tavernButtonBanner;
    /// <summary>
    /// The lengths of these serialized arrays come from the Inspector, not from the constants
    /// below. Code that indexes them together with a constant relies on the scene matching that
    /// constant.
    /// </summary>
    [SerializeField]
    private GameObject[]    townPanels;
    [SerializeField]
    private GameObject[]    townPanelsBanner;
    [SerializeField]
    private GameObject[]    mercenariesToHire;
    [SerializeField]
    private GameObject[]    merchandises;
    [SerializeField]
    private GameObject[]    merchandisesBanner;
    [SerializeField]
    private Text actualCaravanName;
    [SerializeField]
    private Image actualCaravanImage;
    [SerializeField]
    private Image caravanTravelImage;
    [SerializeField]
    private Text    goldText;
    [SerializeField]
    private Text    cargoText;
    [SerializeField]
    private GameObject  console;
    [SerializeField]
    private Text    dateText;
    [SerializeField]
    private GameObject  robbedStrangerPanel;
    [SerializeField]
    private GameObject[]    UIItemsSlots;
    [SerializeField]
    private GameObject[]    UIItemsSlotsBanner;
    [SerializeField]
    private GameObject  achievementsScrollView;
    [SerializeField]
    private GameObject  achievementsScrollViewBanner;
    [SerializeField]
    private Button items;
    [SerializeField]
    private Button enchantedItems;
    [SerializeField]
    private GameObject  itemsPanel;
    [SerializeField]
    private GameObject  enchantedItemsPanel;
    [SerializeField]
    private GameObject  itemsPanelBanner;
    [SerializeField]
    private GameObject  enchantedItemsPanelBanner;
    [SerializeField]
    private GameObject  thankyouScreen;
    [SerializeField]
    private GameObject  goldShopPanel;
    [SerializeField]
    private Transform   tabsNoBanner;
    [SerializeField]
    private Transform   tabsBanner;
    [SerializeField]
    private GameObject adQuestPanel;
    [SerializeField]
    private GameObject ratePanel;
    [SerializeField]
    private GameObject dailyBonusPanel;
    /// <summary>
    /// Sprites assigned in the Inspector, kept so code can swap images at runtime without loading
    /// assets.
    /// </summary>
    [SerializeField]
    private Sprite moneyBagSprite;
    [SerializeField]
    private Sprite cargoCrateSprite;

    /// <summary>
    /// References for the Santa bonus UI. They are null until assigned in the Inspector.
    /// </summary>
    [SerializeField]
    private Animator santaAnimator;
    [SerializeField]
    private GameObject santaTapPanel;
    [SerializeField]
    private GameObject santaBonusTime;
    [SerializeField]
    private Text santaBonusTimeText;
    [SerializeField]
    private Image santaHat;

    /// <summary>
    /// Each array sized by one of these constants has valid indices from 0 to constant minus 1.
    /// WARES_FOREACH (14) sizes goodsRespectivelyToUser, and 14 STRING_GOODS fields are declared.
    /// ACCIDENT_TYPES (6) sizes itemNames, matching the six STRING_ITEM_NAME fields.
    /// ACCIDENTS_NUMBER (10) sizes accidents and accidentFlags.
    /// </summary>
    private const int WARES_FOREACH = 14;
    private const int ACCIDENT_TYPES = 6;
    private const int ACCIDENTS_NUMBER = 10;    
    /// <summary>
    /// There are eleven townNGoods arrays declared below, the same number as this constant.
    /// </summary>
    private const int TOWNS_NUMBER = 11;

	private Stats stats;
    /// <summary>
    /// Null until assigned, so code that localizes strings through it needs it set first.
    /// </summary>
    private SmartLocalization.LanguageManager   languageManager;
    /// <summary>
    /// False by default. It is a plain field, so nothing marks the game as initialized until code
    /// sets it.
    /// </summary>
    private bool    gameInitialized;
    private GameObject  activePanel;
    private Button      activeButton;
	private string      actualTown;
	private string      actualTownToUser;
    private Transform   actualTownTransform;
    /// <summary>
    /// Fixed lengths of 5 and 4. Writing past index 4 or 3 throws IndexOutOfRangeException. The
    /// elements start at the default value of Mercenary until filled.
    /// </summary>
    private Mercenary[] mercenaries = new Mercenary[5];
    private Mercenary[] ownedMercenaries = new Mercenary[4];
    /// <summary>
    /// Unlike the two arrays above, this one has no initializer and stays null until assigned.
    /// </summary>
    private Mercenary[] enemies;
	private int         gold;
	private int         cargo;
	private int         cargoLimit;      
	private int         oneTimeProfit;
	private int         unlockedMerchandises;
	private Sprite      oldSprite;
	/// <summary>
	/// Room for 10 items, indices 0 to 9.
	/// </summary>
	private Item[]      ownedItems = new Item[10];
    private string[]    townNames;
    private GameObject[] townsGameObjects; 
    private float       travellingDistance;
	private int         accident;
	private int         maxAccidentsChosenValue;
	private bool        robbedStranger;
	private bool        helpedStranger;
	private int         travelCosts;     
	private int         crewLimit;      
	private bool        showAchNotification;
    private bool        foundQuestEnemy;
    /// <summary>
    /// Vector3 is a struct, so this starts at (0, 0, 0) rather than null.
    /// </summary>
    private Vector3     to;
    /// <summary>
    /// DateTime is a struct and starts at DateTime.MinValue until set. dayChangePoints and
    /// dayChangeFlags stay null until allocated.
    /// </summary>
    private DateTime    date;
    private double      dateStep;
    private double[]    dayChangePoints;
    private bool[]      dayChangeFlags;
	private string      season;
	private float       travelSpeed;
	private float       overallTravelling;
	private float       partyAttack;
	private float       partyDefense;
	private float       chanceToFlee;      
	/// <summary>
	/// Unity's Color takes floats from 0 to 1, so the byte-style values are divided by 255. For
	/// example, 50f / 255f is about 0.196 and 200f / 255f is about 0.784. The three-argument
	/// constructor sets alpha to 1.
	/// </summary>
	private Color       pGreen = new Color(50f / 255f, 200f / 255f, 50f / 255f);
    private Color       pRed = new Color(1f, 100f / 255f, 100f / 255f);
    private Color       pGrey = new Color(50f / 255f, 50f / 255f, 50f / 255f);
    /// <summary>
    /// Parallel arrays of length ACCIDENTS_NUMBER (10). Index i in accidents and index i in
    /// accidentFlags belong to the same slot.
    /// </summary>
    private float[]     accidents = new float[ACCIDENTS_NUMBER];
    private bool[]      accidentFlags = new bool[ACCIDENTS_NUMBER];
    private Image       mapImage;
    private float       mapAlphaColor;
    private string      appstoreLink = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    private int         maxRumors;
    private string      safeRoute;
    private ScrollRect mapScrollRect;
    /// <summary>
    /// These three fields hold one quest reference per quest type. They are null until a quest of
    /// that type is assigned.
    /// </summary>
    private TransportQuest  activeTransportQuest;
    private SearchingQuest  activeSearchingQuest;
    private DefeatQuest activeDefeatQuest;
    /// <summary>
    /// A second set of references of the same three quest types, held apart from the active ones
    /// above.
    /// </summary>
    private TransportQuest qt;
    private SearchingQuest qs;
    private DefeatQuest qd;
    private float timeSinceLastAd;
	private bool questAd;
    private string  dateSystemLanguage;
    /// <summary>
    /// 16 entries, so a random pick must use an index from 0 to 15. For example, Random.Range(0,
    /// names.Length) yields 0 to 15 because its int upper bound is exclusive.
    /// </summary>
    private string[]    names = {"Drogo", "Sandro", "Beringer", "Thomlin", 
                                 "Nostrid", "Stir", "Nauld", "Vostmaur", 
                                 "Braum", "Jaden", "Lytton", "Geffery", 
                                 "Ivan", "Cassius", "Hubard", "Serlo"};
    /// <summary>
    /// The array lengths match the string fields declared for them: 14 goods names, 5 STRING_LOST
    /// fields, 6 item names and 4 STRING_TOMODIFY fields. Each slot is null until filled.
    /// </summary>
    private string[]    goodsRespectivelyToUser = new string[WARES_FOREACH];
    private string[]    lost = new string[5];
    private string[]    itemNames = new string[ACCIDENT_TYPES];
    private string[]    whatToModifyLocalized = new string[4];
    private int         caravanNumber;
    /// <summary>
    /// HideInInspector keeps this public field out of the Inspector while other scripts can still
    /// read and write it.
    /// </summary>
    [HideInInspector]   
    public bool         dailyGiftMoneyBag;
    private GameObject mapHandPointer;
    private GameObject buyHandPointer;
    private GameObject sellHandPointer;
    private GameObject travelHandPointer;
    private GameObject townInfoHandPointer;
    /// <summary>
    /// Public but hidden from the Inspector, so other scripts can set it. It starts as false.
    /// </summary>
    [HideInInspector]
    public bool overWater;
    private bool    santaBonus;
    private bool    santaBonusAvailable;
    /// <summary>
    /// Both times start at DateTime.MinValue. Any comparison against DateTime.Now made before they
    /// are assigned treats them as far in the past.
    /// </summary>
    private DateTime    santaBonusEnd;
    private DateTime    santaBonusAvailableTime;
    /// <summary>
    /// Doubles default to 0. A price multiplied by an unassigned multiplier would come out as 0.
    /// </summary>
    private double      priceMultiplier;
    private bool        simulatedWin;

    /// <summary>
    /// One goods array per town, eleven in all, each null until allocated. actualTownGoods is a
    /// separate reference field and also starts as null.
    /// </summary>
    private Merchandise[]   town1Goods;
    private Merchandise[]   town2Goods;
    private Merchandise[]   town3Goods;
    private Merchandise[]   town4Goods;
    private Merchandise[]   town5Goods;
    private Merchandise[]   town6Goods;
    private Merchandise[]   town7Goods;
    private Merchandise[]   town8Goods;
    private Merchandise[]   town9Goods;
    private Merchandise[]   town10Goods;
    private Merchandise[]   town11Goods;
    private Merchandise[]   actualTownGoods;

    /// <summary>
    /// These three arrays have no initializer and stay null until allocated. Indexing them earlier
    /// throws NullReferenceException.
    /// </summary>
    private int[]   ownedGoods;
    private int[]   purchasePrices;     
    private int[]   purchaseStock;  

    /// <summary>
    /// Localized text is cached in plain string fields. Each is null until assigned, and
    /// concatenating a null string yields empty text rather than an error.
    /// </summary>
    private string    STRING_TUTORIAL_ACHIEVEMENTS;
    private string    STRING_TUTORIAL_CARAVAN;    
    private string    STRING_TUTORIAL_MAINMENU;
    private string    STRING_TUTORIAL_MAP;
    private string    STRING_TUTORIAL_MARKETPLACE;
    private string    STRING_TUTORIAL_MERCENARIES;
    private string    STRING_TUTORIAL_TAVERN;
    private string    STRING_TUTORIAL_MAP2;
    private string    STRING_ADQUEST_QUESTION;
    private string    STRING_ROBBED_INFO;
    private string    STRING_SEASON_AUTUMN;
    private string    STRING_SEASON_WINTER;
    private string    STRING_SEASON_SPRING;
    private string    STRING_SEASON_SUMMER;
    private string    STRING_QUEST_COMPLETED;
    private string    STRING_IAP_ALREADYBOUGHT;
    private string    STRING_NOTIFICATION_NOTENOUGHGOLD;
    private string    STRING_NOTIFICATION_NOTENOUGHSTOCK;
    private string    STRING_NOTIFICATION_NOTENOUGHCARGO;
    private string    STRING_NOTOFICATION_NOTENOUGHGOLDORCARGO;
    private string    STRING_NOTIFICATION_LOWERCARAVANLVL;
    private string    STRING_NOTIFICATION_PARTYSIZELIMIT;
    private string    STRING_NOTIFICATION_TAVERNTHANKS;
    private string    STRING_TAVERN_C1A1;
    private string    STRING_TAVERN_C1A2;
    private string    STRING_TAVERN_C2A1;
    private string    STRING_TAVERN_C2A2;
    private string    STRING_TAVERN_C2A3;
    private string    STRING_TAVERN_ROUTE;
    private string    STRING_TAVERN_FINISHORABORT;
    private string    STRING_TAVERN_SEARCHMILESTONE;
    private string    STRING_AD_NOTREADY;
    private string    STRING_AD_THANKS;
    private string    STRING_CARAVAN_NAME1;
    private string    STRING_CARAVAN_NAME2;
    private string    STRING_CARAVAN_NAME3;
    private string    STRING_CARAVAN_NAME4;
    private string    STRING_CARAVAN_NAME5;
    private string    STRING_CARAVAN_CREWLIMIT1;
    private string    STRING_CARAVAN_CREWLIMIT2;
    private string    STRING_CARAVAN_CREWLIMIT3;
    private string    STRING_CARAVAN_CREWLIMIT4;
    private string    STRING_CARAVAN_CREWLIMIT5;
    private string    STRING_CARAVAN_BUYQUESTION;
    private string    STRING_MERCENARIES_ATTACK;
    private string    STRING_MERCENARIES_DEFENSE;
    private string    STRING_MERCENARIES_TRAVELLING;
    private string    STRING_MERCHANDISE_UNLOCKGOAL;    
    private string    STRING_MERCHANDISE_UNAVAILABLE;    
    private string    STRING_TOWNPANEL_COSTS;
    private string    STRING_TOWNPANEL_DISTANCE;
    private string    STRING_TRAVEL_ORDERTROOPS;
    private string    STRING_TRAVEL_SAVAGES;
    private string    STRING_TRAVEL_GOODS_CARGOFULL;
    private string    STRING_TRAVEL_GOODS_EMPTY;
    private string    STRING_TRAVEL_GOODS_FOUND;
    private string    STRING_TRAVEL_ITEM_FOUND;
    private string    STRING_TRAVEL_ITEM_FOUND_FULL;
    private string    STRING_TRAVEL_MAP_FOUND;
    private string    STRING_TRAVEL_IGNORECRATES;
    private string    STRING_TRAVEL_STRANGER_HELP_JOIN;
    private string    STRING_TRAVEL_STRANGER_HELP_NOSPACE;
    private string    STRING_TRAVEL_STRANGER_HELP_THANKED;
    private string    STRING_TRAVEL_STRANGER_ROB_NOGOLD;
    private string    STRING_TRAVEL_STRANGER_ROB_REVENGE;
    private string    STRING_TRAVEL_STRANGER_ROB_ROB;
    private string    STRING_TRAVEL_STRANGER_LEAVE;
    private string    STRING_TRAVEL_FLEE_FALSE;
    private string    STRING_TRAVEL_FLEE_TRUE;
    private string    STRING_TRAVEL_FIGHT_HEALTH;
    private string    STRING_TRAVEL_SAVAGES_WIN;
    private string    STRING_TRAVEL_SAVAGES_LOSE;
    private string    STRING_TRAVEL_GUARDS_WIN;
    private string    STRING_TRAVEL_GUARDS_LOSE;
    private string    STRING_TRAVEL_SAVAGES_SURRENDER_HIDGOLD;
    private string    STRING_TRAVEL_SAVAGES_SURRENDER;
    private string    STRING_TRAVEL_THIEF_RAN;
    private string    STRING_TRAVEL_THIEF_STOLE;
    private string    STRING_TRAVEL_GUARDS_FOUNDILLEGAL;
    private string    STRING_TRAVEL_GUARDS_NOILLEGAL;
    private string    STRING_QUEST_ACCEPTED;
    private string    STRING_QUEST_MILESTONE;
    private string    STRING_TRAVEL_STRANGER_PUNISHMENT;
    private string    STRING_TRAVEL_STRANGER_REWARD;
    private string    STRING_QUEST_QS_NAME;
    private string    STRING_QUEST_QS_TARGET;
    private string    STRING_QUEST_QTQS_REWARD;
    private string    STRING_QUEST_QT_TARGET;
    private string    STRING_QUEST_QT_NAME;
    private string    STRING_QUEST_QT_TARGET_SHORT;

    private string    STRING_GOODS_GRAIN;
    private string    STRING_GOODS_COAL;
    private string    STRING_GOODS_FRUITS;
    private string    STRING_GOODS_FISHES;
    private string    STRING_GOODS_SALT;
    private string    STRING_GOODS_WINE;
    private string    STRING_GOODS_SPICES;
    private string    STRING_GOODS_MEDICINES;
    private string    STRING_GOODS_IRON;
    private string    STRING_GOODS_NARCOTICS;
    private string    STRING_GOODS_POISON;
    private string    STRING_GOODS_BRONZE;
    private string    STRING_GOODS_RUBIES;
    private string    STRING_GOODS_WEAPON;

    private string    STRING_LOST1;
    private string    STRING_LOST2;
    private string    STRING_LOST3;
    private string    STRING_LOST4;
    private string    STRING_LOST5;

    private string    STRING_ITEM_NAME1;
    private string    STRING_ITEM_NAME2;
    private string    STRING_ITEM_NAME3;
    private string    STRING_ITEM_NAME4;
    private string    STRING_ITEM_NAME5;
    private string    STRING_ITEM_NAME6;

    private string    STRING_TOMODIFY_CARAVANSPEED;
    private string    STRING_TOMODIFY_CHANCETOFLEE;
    private string    STRING_TOMODIFY_PARTYATTACK;
    private string    STRING_TOMODIFY_PARTYDEFENSE;

    private string    STRING_RATE_TEXT;

    private string    EDITOR_QUEST_ACCEPT;
    private string    STRING_SANTA_BONUSRECEIVED;
    private string    STRING_SANTANOTIF_TITLE;
    private string    STRING_SANTANOTIF_BODY;
    private string    STRING_SANTA_BONUS_NOTAVAILABLE;
    private string    STRING_SANTA_BONUS_ALREADYON;

    private string STRING_TUTORIAL_ENDED;
    private string STRING_QUEST_QD_NAME;
    private string STRING_QUEST_QD_TARGET;
    private string STRING_QUEST_QD_MILESTONE;
    private string STRING_TRAVEL_QUESTENEMY;

    /// <summary>
    /// Public so other classes can read these strings, and hidden from the Inspector so the
    /// serialized values are not edited by hand.
    /// </summary>
    [HideInInspector]
    public string STRING_NOTIF_TITLE;
    [HideInInspector]
    public string STRING_NOTIF_BODY;

    /// <summary>
    /// The statistics strings come in groups of four levels per category: income, travels, quests,
    /// fights won and fights lost. Each group has matching title and info strings below.
    /// </summary>
    [HideInInspector]
    public string STRING_STATS_OVERALLINCOME;
    [HideInInspector]
    public string STRING_STATS_INCOMELVL1;
    [HideInInspector]
    public string STRING_STATS_INCOMELVL2;
    [HideInInspector]
    public string STRING_STATS_INCOMELVL3;
    [HideInInspector]
    public string STRING_STATS_INCOMELVL4;

    [HideInInspector]
    public string STRING_STATS_TRAVELSLVL1;
    [HideInInspector]
    public string STRING_STATS_TRAVELSLVL2;
    [HideInInspector]
    public string STRING_STATS_TRAVELSLVL3;
    [HideInInspector]
    public string STRING_STATS_TRAVELSLVL4;

    [HideInInspector]
    public string STRING_STATS_QUESTSLVL1;
    [HideInInspector]
    public string STRING_STATS_QUESTSLVL2;
    [HideInInspector]
    public string STRING_STATS_QUESTSLVL3;
    [HideInInspector]
    public string STRING_STATS_QUESTSLVL4;

    [HideInInspector]
    public string STRING_STATS_FIGHTSWONLVL1;
    [HideInInspector]
    public string STRING_STATS_FIGHTSWONLVL2;
    [HideInInspector]
    public string STRING_STATS_FIGHTSWONLVL3;
    [HideInInspector]
    public string STRING_STATS_FIGHTSWONLVL4;

    [HideInInspector]
    public string STRING_STATS_FIGHTSLOSTLVL1;
    [HideInInspector]
    public string STRING_STATS_FIGHTSLOSTLVL2;
    [HideInInspector]
    public string STRING_STATS_FIGHTSLOSTLVL3;
    [HideInInspector]
    public string STRING_STATS_FIGHTSLOSTLVL4;

    [HideInInspector]
    public string STRING_STATS_INCOME;
    [HideInInspector]
    public string STRING_STATS_TRAVELS;
    [HideInInspector]
    public string STRING_STATS_QUESTS;
    [HideInInspector]
    public string STRING_STATS_FIGHTSWON;
    [HideInInspector]
    public string STRING_STATS_FIGHTSLOST;

    [HideInInspector]
    public string STRING_STATS_INFO_INCOME;
    [HideInInspector]
    public string STRING_STATS_INFO_TRAVELS;
    [HideInInspector]
    public string STRING_STATS_INFO_QUESTS;
    [HideInInspector]
    public string STRING_STATS_INFO_FIGHTSWON;
    [HideInInspector]
    public string STRING_STATS_INFO_FIGHTSLOST;

    /// <summary>
    /// Strings for the daily bonus. There are separate info variants for the crate reward and the
    /// money bag reward, alongside the public dailyGiftMoneyBag flag.
    /// </summary>
    [HideInInspector]
    public string STRING_DAILY_GOLD;
    [HideInInspector]
    public string STRING_DAILY_CRATE;
    [HideInInspector]
    public string STRING_DAILY_INFO;
    [HideInInspector]
    public string STRING_DAILY_INFO2_CRATE;
    [HideInInspector]
    public string STRING_DAILY_INFO2_MONEYBAG;

    /// <summary>
    /// Unity calls this message on the component after a new scene finishes loading. Time.timeScale
    /// is global and survives scene changes. If a previous scene left it at 0, Time.deltaTime stays
    /// 0 and WaitForSeconds never completes, so it is set back to 1 here.
    /// </summary>
    void OnLevelWasLoaded()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Keeping the IEnumerator in a field lets code pass the same instance to StopCoroutine later.
    /// It stays null until a tutorial coroutine is created.
    /// </summary>
    private IEnumerator tutorialCoroutine;
}
