/*
 * Copies localized text from a SmartLocalization LanguageManager into string fields of
 * GameManager, one lookup per field. SetupLocalizedText reads only the manager it is given and
 * assigns each field once, using the field's own name as the lookup key, so key and field stay in
 * step. The fields keep the strings returned during the call, so text read from them later follows
 * the language active at that moment, and a later call overwrites every field. No assignment reads
 * another field, so the lines can be reordered or regrouped freely.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// The caller passes the manager in, so the caller decides which instance and language are
    /// used. The first statement dereferences languageManager, so a null argument throws before any
    /// field changes. If a lookup throws partway through, the fields before it are already updated
    /// and the fields after it keep their previous values. To add a string, declare a field and add
    /// one line here with the matching key.
    /// </summary>
    private void SetupLocalizedText(LanguageManager languageManager) {

		// The eight tutorial keys come first. STRING_TUTORIAL_ENDED shares the prefix but is
		// assigned much further down, so a search for every tutorial string must cover both
		// places.
		STRING_TUTORIAL_ACHIEVEMENTS = languageManager.GetTextValue("STRING_TUTORIAL_ACHIEVEMENTS");
		STRING_TUTORIAL_CARAVAN = languageManager.GetTextValue("STRING_TUTORIAL_CARAVAN");
		STRING_TUTORIAL_MAINMENU = languageManager.GetTextValue("STRING_TUTORIAL_MAINMENU");
		STRING_TUTORIAL_MAP = languageManager.GetTextValue("STRING_TUTORIAL_MAP");
		STRING_TUTORIAL_MAP2 = languageManager.GetTextValue("STRING_TUTORIAL_MAP2");
		STRING_TUTORIAL_MARKETPLACE = languageManager.GetTextValue("STRING_TUTORIAL_MARKETPLACE");
		STRING_TUTORIAL_MERCENARIES = languageManager.GetTextValue("STRING_TUTORIAL_MERCENARIES");
		STRING_TUTORIAL_TAVERN = languageManager.GetTextValue("STRING_TUTORIAL_TAVERN");
		STRING_ADQUEST_QUESTION = languageManager.GetTextValue("STRING_ADQUEST_QUESTION");
		STRING_ROBBED_INFO = languageManager.GetTextValue("STRING_ROBBED_INFO");
		// The four season names are held in four separate fields, not in a collection, so there is
		// no index here to look one up by. Each one has to be named directly.
		STRING_SEASON_SPRING = languageManager.GetTextValue("STRING_SEASON_SPRING");
		STRING_SEASON_SUMMER = languageManager.GetTextValue("STRING_SEASON_SUMMER");
		STRING_SEASON_AUTUMN = languageManager.GetTextValue("STRING_SEASON_AUTUMN");
		STRING_SEASON_WINTER = languageManager.GetTextValue("STRING_SEASON_WINTER");
		STRING_QUEST_COMPLETED = languageManager.GetTextValue("STRING_QUEST_COMPLETED");	

		// From here the lookups run without a break up to the Christmas group. The blank line
		// above only separates the earlier block and has no effect on the code.
		STRING_IAP_ALREADYBOUGHT = languageManager.GetTextValue("STRING_IAP_ALREADYBOUGHT");
		STRING_NOTIFICATION_NOTENOUGHGOLD = languageManager.GetTextValue("STRING_NOTIFICATION_NOTENOUGHGOLD");
		STRING_NOTIFICATION_NOTENOUGHSTOCK = languageManager.GetTextValue("STRING_NOTIFICATION_NOTENOUGHSTOCK");
		STRING_NOTIFICATION_NOTENOUGHCARGO = languageManager.GetTextValue("STRING_NOTIFICATION_NOTENOUGHCARGO");
		// Field and key both use the spelling NOTOFICATION. Any search or rename has to use that
		// exact spelling, since the key string must match the entry the manager looks up.
		STRING_NOTOFICATION_NOTENOUGHGOLDORCARGO = languageManager.GetTextValue("STRING_NOTOFICATION_NOTENOUGHGOLDORCARGO");
		STRING_NOTIFICATION_TAVERNTHANKS = languageManager.GetTextValue("STRING_NOTIFICATION_TAVERNTHANKS");
		STRING_NOTIFICATION_LOWERCARAVANLVL = languageManager.GetTextValue("STRING_NOTIFICATION_LOWERCARAVANLVL");
		STRING_NOTIFICATION_PARTYSIZELIMIT = languageManager.GetTextValue("STRING_NOTIFICATION_PARTYSIZELIMIT");
		// Five tavern keys form two sets by their C1/C2 part. C1 pairs with A1 and A2, and C2 runs
		// from A1 to A3, so the two sets differ in size.
		STRING_TAVERN_C1A1 = languageManager.GetTextValue("STRING_TAVERN_C1A1");
		STRING_TAVERN_C1A2 = languageManager.GetTextValue("STRING_TAVERN_C1A2");
		STRING_TAVERN_C2A1 = languageManager.GetTextValue("STRING_TAVERN_C2A1");
		STRING_TAVERN_C2A2 = languageManager.GetTextValue("STRING_TAVERN_C2A2");
		STRING_TAVERN_C2A3 = languageManager.GetTextValue("STRING_TAVERN_C2A3");
		STRING_TAVERN_ROUTE = languageManager.GetTextValue("STRING_TAVERN_ROUTE");
		STRING_TAVERN_FINISHORABORT = languageManager.GetTextValue("STRING_TAVERN_FINISHORABORT");
		STRING_AD_NOTREADY = languageManager.GetTextValue("STRING_AD_NOTREADY");
		STRING_AD_THANKS = languageManager.GetTextValue("STRING_AD_THANKS");
		// Caravan names and crew limits both run from 1 to 5, with one field per number. A sixth
		// entry in either run would need its own field and its own line here.
		STRING_CARAVAN_NAME1 = languageManager.GetTextValue("STRING_CARAVAN_NAME1");
		STRING_CARAVAN_NAME2 = languageManager.GetTextValue("STRING_CARAVAN_NAME2");
		STRING_CARAVAN_NAME3 = languageManager.GetTextValue("STRING_CARAVAN_NAME3");
		STRING_CARAVAN_NAME4 = languageManager.GetTextValue("STRING_CARAVAN_NAME4");
		STRING_CARAVAN_NAME5 = languageManager.GetTextValue("STRING_CARAVAN_NAME5");
		STRING_CARAVAN_CREWLIMIT1 = languageManager.GetTextValue("STRING_CARAVAN_CREWLIMIT1");
		STRING_CARAVAN_CREWLIMIT2 = languageManager.GetTextValue("STRING_CARAVAN_CREWLIMIT2");
		STRING_CARAVAN_CREWLIMIT3 = languageManager.GetTextValue("STRING_CARAVAN_CREWLIMIT3");
		STRING_CARAVAN_CREWLIMIT4 = languageManager.GetTextValue("STRING_CARAVAN_CREWLIMIT4");
		STRING_CARAVAN_CREWLIMIT5 = languageManager.GetTextValue("STRING_CARAVAN_CREWLIMIT5");
		STRING_MERCENARIES_ATTACK = languageManager.GetTextValue("STRING_MERCENARIES_ATTACK");
		STRING_MERCENARIES_DEFENSE = languageManager.GetTextValue("STRING_MERCENARIES_DEFENSE");
		STRING_MERCENARIES_TRAVELLING = languageManager.GetTextValue("STRING_MERCENARIES_TRAVELLING");
		STRING_MERCHANDISE_UNLOCKGOAL = languageManager.GetTextValue("STRING_MERCHANDISE_UNLOCKGOAL");
		STRING_MERCHANDISE_UNAVAILABLE = languageManager.GetTextValue("STRING_MERCHANDISE_UNAVAILABLE");
		STRING_TAVERN_SEARCHMILESTONE = languageManager.GetTextValue("STRING_TAVERN_SEARCHMILESTONE");
		STRING_TOWNPANEL_COSTS = languageManager.GetTextValue("STRING_TOWNPANEL_COSTS");
		STRING_TOWNPANEL_DISTANCE = languageManager.GetTextValue("STRING_TOWNPANEL_DISTANCE");
		STRING_CARAVAN_BUYQUESTION = languageManager.GetTextValue("STRING_CARAVAN_BUYQUESTION");
		STRING_TRAVEL_ORDERTROOPS = languageManager.GetTextValue("STRING_TRAVEL_ORDERTROOPS");
		STRING_TRAVEL_SAVAGES = languageManager.GetTextValue("STRING_TRAVEL_SAVAGES");
		// The stats keys form a grid: five categories (income, travels, quests, fights won, fights
		// lost) each get four numbered LVL keys, so 5 × 4 = 20 lookups. Each category then gets a
		// plain key and an INFO key, and only income also has an OVERALL key.
		STRING_STATS_OVERALLINCOME = languageManager.GetTextValue("STRING_STATS_OVERALLINCOME");
		STRING_STATS_INCOMELVL1 = languageManager.GetTextValue("STRING_STATS_INCOMELVL1");
		STRING_STATS_INCOMELVL2 = languageManager.GetTextValue("STRING_STATS_INCOMELVL2");
		STRING_STATS_INCOMELVL3 = languageManager.GetTextValue("STRING_STATS_INCOMELVL3");
		STRING_STATS_INCOMELVL4 = languageManager.GetTextValue("STRING_STATS_INCOMELVL4");
		STRING_STATS_TRAVELSLVL1 = languageManager.GetTextValue("STRING_STATS_TRAVELSLVL1");
		STRING_STATS_TRAVELSLVL2 = languageManager.GetTextValue("STRING_STATS_TRAVELSLVL2");
		STRING_STATS_TRAVELSLVL3 = languageManager.GetTextValue("STRING_STATS_TRAVELSLVL3");
		STRING_STATS_TRAVELSLVL4 = languageManager.GetTextValue("STRING_STATS_TRAVELSLVL4");
		STRING_STATS_QUESTSLVL1 = languageManager.GetTextValue("STRING_STATS_QUESTSLVL1");
		STRING_STATS_QUESTSLVL2 = languageManager.GetTextValue("STRING_STATS_QUESTSLVL2");
		STRING_STATS_QUESTSLVL3 = languageManager.GetTextValue("STRING_STATS_QUESTSLVL3");
		STRING_STATS_QUESTSLVL4 = languageManager.GetTextValue("STRING_STATS_QUESTSLVL4");
		STRING_STATS_FIGHTSWONLVL1 = languageManager.GetTextValue("STRING_STATS_FIGHTSWONLVL1");
		STRING_STATS_FIGHTSWONLVL2 = languageManager.GetTextValue("STRING_STATS_FIGHTSWONLVL2");
		STRING_STATS_FIGHTSWONLVL3 = languageManager.GetTextValue("STRING_STATS_FIGHTSWONLVL3");
		STRING_STATS_FIGHTSWONLVL4 = languageManager.GetTextValue("STRING_STATS_FIGHTSWONLVL4");
		STRING_STATS_FIGHTSLOSTLVL1 = languageManager.GetTextValue("STRING_STATS_FIGHTSLOSTLVL1");
		STRING_STATS_FIGHTSLOSTLVL2 = languageManager.GetTextValue("STRING_STATS_FIGHTSLOSTLVL2");
		STRING_STATS_FIGHTSLOSTLVL3 = languageManager.GetTextValue("STRING_STATS_FIGHTSLOSTLVL3");
		STRING_STATS_FIGHTSLOSTLVL4 = languageManager.GetTextValue("STRING_STATS_FIGHTSLOSTLVL4");
		// The plain stats keys repeat the five categories in the same order as the LVL runs above
		// and the INFO keys below, so a missing category is easy to spot.
		STRING_STATS_INCOME = languageManager.GetTextValue("STRING_STATS_INCOME");
		STRING_STATS_TRAVELS = languageManager.GetTextValue("STRING_STATS_TRAVELS");
		STRING_STATS_QUESTS = languageManager.GetTextValue("STRING_STATS_QUESTS");
		STRING_STATS_FIGHTSWON = languageManager.GetTextValue("STRING_STATS_FIGHTSWON");
		STRING_STATS_FIGHTSLOST = languageManager.GetTextValue("STRING_STATS_FIGHTSLOST");
		STRING_STATS_INFO_INCOME = languageManager.GetTextValue("STRING_STATS_INFO_INCOME");
		STRING_STATS_INFO_TRAVELS = languageManager.GetTextValue("STRING_STATS_INFO_TRAVELS");
		STRING_STATS_INFO_QUESTS = languageManager.GetTextValue("STRING_STATS_INFO_QUESTS");
		STRING_STATS_INFO_FIGHTSWON = languageManager.GetTextValue("STRING_STATS_INFO_FIGHTSWON");
		STRING_STATS_INFO_FIGHTSLOST = languageManager.GetTextValue("STRING_STATS_INFO_FIGHTSLOST");
		// Travel event text follows, grouped by prefix: GOODS, ITEM, MAP, STRANGER, FLEE, FIGHT,
		// SAVAGES, GUARDS and THIEF. The GUARDS keys are split: WIN and LOSE sit before the
		// SAVAGES surrender pair, and FOUNDILLEGAL and NOILLEGAL come after the THIEF pair.
		STRING_TRAVEL_GOODS_CARGOFULL = languageManager.GetTextValue("STRING_TRAVEL_GOODS_CARGOFULL");
		STRING_TRAVEL_GOODS_EMPTY = languageManager.GetTextValue("STRING_TRAVEL_GOODS_EMPTY");
		STRING_TRAVEL_GOODS_FOUND = languageManager.GetTextValue("STRING_TRAVEL_GOODS_FOUND");
		STRING_TRAVEL_ITEM_FOUND = languageManager.GetTextValue("STRING_TRAVEL_ITEM_FOUND");
		STRING_TRAVEL_ITEM_FOUND_FULL = languageManager.GetTextValue("STRING_TRAVEL_ITEM_FOUND_FULL");
		STRING_TRAVEL_MAP_FOUND = languageManager.GetTextValue("STRING_TRAVEL_MAP_FOUND");
		STRING_TRAVEL_IGNORECRATES = languageManager.GetTextValue("STRING_TRAVEL_IGNORECRATES");
		STRING_TRAVEL_STRANGER_HELP_JOIN = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_HELP_JOIN");
		STRING_TRAVEL_STRANGER_HELP_NOSPACE = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_HELP_NOSPACE");
		STRING_TRAVEL_STRANGER_HELP_THANKED = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_HELP_THANKED");
		STRING_TRAVEL_STRANGER_ROB_NOGOLD = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_ROB_NOGOLD");
		STRING_TRAVEL_STRANGER_ROB_REVENGE = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_ROB_REVENGE");
		STRING_TRAVEL_STRANGER_ROB_ROB = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_ROB_ROB");
		STRING_TRAVEL_STRANGER_LEAVE = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_LEAVE");
		STRING_TRAVEL_FLEE_FALSE = languageManager.GetTextValue("STRING_TRAVEL_FLEE_FALSE");
		STRING_TRAVEL_FLEE_TRUE = languageManager.GetTextValue("STRING_TRAVEL_FLEE_TRUE");
		STRING_TRAVEL_FIGHT_HEALTH = languageManager.GetTextValue("STRING_TRAVEL_FIGHT_HEALTH");
		STRING_TRAVEL_SAVAGES_WIN = languageManager.GetTextValue("STRING_TRAVEL_SAVAGES_WIN");
		STRING_TRAVEL_SAVAGES_LOSE = languageManager.GetTextValue("STRING_TRAVEL_SAVAGES_LOSE");
		STRING_TRAVEL_GUARDS_WIN = languageManager.GetTextValue("STRING_TRAVEL_GUARDS_WIN");
		STRING_TRAVEL_GUARDS_LOSE = languageManager.GetTextValue("STRING_TRAVEL_GUARDS_LOSE");
		STRING_TRAVEL_SAVAGES_SURRENDER_HIDGOLD = languageManager.GetTextValue("STRING_TRAVEL_SAVAGES_SURRENDER_HIDGOLD");
		STRING_TRAVEL_SAVAGES_SURRENDER = languageManager.GetTextValue("STRING_TRAVEL_SAVAGES_SURRENDER");
		STRING_TRAVEL_THIEF_RAN = languageManager.GetTextValue("STRING_TRAVEL_THIEF_RAN");
		STRING_TRAVEL_THIEF_STOLE = languageManager.GetTextValue("STRING_TRAVEL_THIEF_STOLE");
		STRING_TRAVEL_GUARDS_FOUNDILLEGAL = languageManager.GetTextValue("STRING_TRAVEL_GUARDS_FOUNDILLEGAL");
		STRING_TRAVEL_GUARDS_NOILLEGAL = languageManager.GetTextValue("STRING_TRAVEL_GUARDS_NOILLEGAL");
		// Quest keys are split by a two-letter part. QS and QT each have NAME and TARGET keys, and
		// QTQS_REWARD is a single field covering both. QT also has TARGET_SHORT further down, and
		// QD is assigned near the end.
		STRING_QUEST_ACCEPTED = languageManager.GetTextValue("STRING_QUEST_ACCEPTED");
		STRING_QUEST_MILESTONE = languageManager.GetTextValue("STRING_QUEST_MILESTONE");
		STRING_QUEST_QS_NAME = languageManager.GetTextValue("STRING_QUEST_QS_NAME");
		STRING_QUEST_QS_TARGET = languageManager.GetTextValue("STRING_QUEST_QS_TARGET");
		STRING_QUEST_QTQS_REWARD = languageManager.GetTextValue("STRING_QUEST_QTQS_REWARD");
		STRING_QUEST_QT_TARGET = languageManager.GetTextValue("STRING_QUEST_QT_TARGET");
		STRING_QUEST_QT_NAME = languageManager.GetTextValue("STRING_QUEST_QT_NAME");
		// These two STRANGER keys sit among the quest lookups rather than with the other STRANGER
		// keys above. Their placement has no effect, since every line is independent.
		STRING_TRAVEL_STRANGER_PUNISHMENT = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_PUNISHMENT");
		STRING_TRAVEL_STRANGER_REWARD = languageManager.GetTextValue("STRING_TRAVEL_STRANGER_REWARD");
		STRING_QUEST_QT_TARGET_SHORT = languageManager.GetTextValue("STRING_QUEST_QT_TARGET_SHORT");
		// There are fourteen goods names, one field each. Nothing loops over a list here, so a new
		// good needs both a new field and a new line.
		STRING_GOODS_GRAIN = languageManager.GetTextValue("STRING_GOODS_GRAIN");
		STRING_GOODS_COAL = languageManager.GetTextValue("STRING_GOODS_COAL");
		STRING_GOODS_FRUITS = languageManager.GetTextValue("STRING_GOODS_FRUITS");
		STRING_GOODS_FISHES = languageManager.GetTextValue("STRING_GOODS_FISHES");
		STRING_GOODS_SALT = languageManager.GetTextValue("STRING_GOODS_SALT");
		STRING_GOODS_WINE = languageManager.GetTextValue("STRING_GOODS_WINE");
		STRING_GOODS_SPICES = languageManager.GetTextValue("STRING_GOODS_SPICES");
		STRING_GOODS_MEDICINES = languageManager.GetTextValue("STRING_GOODS_MEDICINES");
		STRING_GOODS_IRON = languageManager.GetTextValue("STRING_GOODS_IRON");
		STRING_GOODS_NARCOTICS = languageManager.GetTextValue("STRING_GOODS_NARCOTICS");
		STRING_GOODS_POISON = languageManager.GetTextValue("STRING_GOODS_POISON");
		STRING_GOODS_BRONZE = languageManager.GetTextValue("STRING_GOODS_BRONZE");
		STRING_GOODS_RUBIES = languageManager.GetTextValue("STRING_GOODS_RUBIES");
		STRING_GOODS_WEAPON = languageManager.GetTextValue("STRING_GOODS_WEAPON");
		// STRING_LOST runs from 1 to 5, and STRING_ITEM_NAME in the next block runs from 1 to 6.
		// The two numbered runs differ in length, so one index range cannot cover both.
		STRING_LOST1 = languageManager.GetTextValue("STRING_LOST1");
		STRING_LOST2 = languageManager.GetTextValue("STRING_LOST2");
		STRING_LOST3 = languageManager.GetTextValue("STRING_LOST3");
		STRING_LOST4 = languageManager.GetTextValue("STRING_LOST4");
		STRING_LOST5 = languageManager.GetTextValue("STRING_LOST5");
		STRING_ITEM_NAME1 = languageManager.GetTextValue("STRING_ITEM_NAME1");
		STRING_ITEM_NAME2 = languageManager.GetTextValue("STRING_ITEM_NAME2");
		STRING_ITEM_NAME3 = languageManager.GetTextValue("STRING_ITEM_NAME3");
		STRING_ITEM_NAME4 = languageManager.GetTextValue("STRING_ITEM_NAME4");
		STRING_ITEM_NAME5 = languageManager.GetTextValue("STRING_ITEM_NAME5");
		STRING_ITEM_NAME6 = languageManager.GetTextValue("STRING_ITEM_NAME6");
		STRING_TOMODIFY_CARAVANSPEED = languageManager.GetTextValue("STRING_TOMODIFY_CARAVANSPEED");
		STRING_TOMODIFY_CHANCETOFLEE = languageManager.GetTextValue("STRING_TOMODIFY_CHANCETOFLEE");
		STRING_TOMODIFY_PARTYATTACK = languageManager.GetTextValue("STRING_TOMODIFY_PARTYATTACK");
		STRING_TOMODIFY_PARTYDEFENSE = languageManager.GetTextValue("STRING_TOMODIFY_PARTYDEFENSE");
		STRING_RATE_TEXT = languageManager.GetTextValue("STRING_RATE_TEXT");
		// This is the only key here with the EDITOR prefix instead of STRING. It is looked up the
		// same way, so the language data must hold it under that exact name.
		EDITOR_QUEST_ACCEPT = languageManager.GetTextValue("EDITOR_QUEST_ACCEPT");
        // There are five DAILY keys: CRATE, GOLD and INFO, then two INFO2 variants ending in CRATE
        // and MONEYBAG.
        STRING_DAILY_CRATE = languageManager.GetTextValue("STRING_DAILY_CRATE");
		STRING_DAILY_GOLD = languageManager.GetTextValue("STRING_DAILY_GOLD");
		STRING_DAILY_INFO = languageManager.GetTextValue("STRING_DAILY_INFO");
		STRING_DAILY_INFO2_CRATE = languageManager.GetTextValue("STRING_DAILY_INFO2_CRATE");
		STRING_DAILY_INFO2_MONEYBAG = languageManager.GetTextValue("STRING_DAILY_INFO2_MONEYBAG");
		// NOTIF title and body form a pair, and the Christmas group below has a matching
		// SANTANOTIF pair.
		STRING_NOTIF_TITLE = languageManager.GetTextValue("STRING_NOTIF_TITLE");
		STRING_NOTIF_BODY = languageManager.GetTextValue("STRING_NOTIF_BODY");

		// Christmas
		STRING_SANTA_BONUSRECEIVED = languageManager.GetTextValue("STRING_SANTA_BONUSRECEIVED");
		STRING_SANTANOTIF_TITLE = languageManager.GetTextValue("STRING_SANTANOTIF_TITLE");
		STRING_SANTANOTIF_BODY = languageManager.GetTextValue("STRING_SANTANOTIF_BODY");
        STRING_SANTA_BONUS_NOTAVAILABLE = languageManager.GetTextValue("STRING_SANTA_BONUS_NOTAVAILABLE");
        STRING_SANTA_BONUS_ALREADYON = languageManager.GetTextValue("STRING_SANTA_BONUS_ALREADYON");
        // This tutorial key is set apart from the other eight tutorial keys at the top of the
        // method.
        STRING_TUTORIAL_ENDED = languageManager.GetTextValue("STRING_TUTORIAL_ENDED");
        // QD has NAME, TARGET and its own MILESTONE key. That key is separate from the general
        // STRING_QUEST_MILESTONE assigned earlier, while QS and QT have no milestone key of their
        // own.
        STRING_QUEST_QD_NAME = languageManager.GetTextValue("STRING_QUEST_QD_NAME");
        STRING_QUEST_QD_TARGET = languageManager.GetTextValue("STRING_QUEST_QD_TARGET");
		STRING_QUEST_QD_MILESTONE = languageManager.GetTextValue("STRING_QUEST_QD_MILESTONE");
		// This is the last lookup. Once it returns, every field this method covers holds text from
		// the given manager.
		STRING_TRAVEL_QUESTENEMY = languageManager.GetTextValue("STRING_TRAVEL_QUESTENEMY");
    }
}
