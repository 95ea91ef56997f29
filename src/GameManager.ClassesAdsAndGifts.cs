/*
 * Holds the nested data types and static tables of the game manager, plus the handlers for
 * rewarded ads, the rating prompt, the daily gift and a timed Santa bonus. The nested classes hold
 * mercenaries, market goods, three kinds of quest and stat items; all of their random rolls happen
 * in their constructors. The ad-quest and rate panels pause play by setting Time.timeScale to 0
 * when they open, and their buttons set it back to 1. Gifts and the ad reward change gold or
 * cargo, then call the matching Refresh method so the UI shows the new values. The Santa bonus
 * uses the santaBonus and santaBonusAvailable flags, Invoke timers and PlayerPrefs keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    #region Variables

    public static GameManager instance = null;
    //Wares/Goods
    private static readonly int[] AVAILABLE_WARES_FOREACH = { 0, 2, 5, 7, 9, 10 };
    /// <summary>
    /// Indexes here line up with ownedGoods and goodsRespectivelyToUser. The daily crate gift picks
    /// one index for both arrays, and ApplyGift maps a name back to its index, so entries must keep
    /// the same order across these arrays.
    /// </summary>
    public static readonly string[] goodsRespectively = { "Grain", "Coal", "Fruits", "Fishes", "Salt", "Wine", "Spices", "Medicines", "Iron", "Narcotics", "Poison", "Bronze", "Rubies", "Weapon" };
    private static readonly string[] itemsImageFileNames = { "Golden Bracelet", "Clover", "Rabbit's Foot", "Crystal Ball", "King's Cloak", "Hermit's Book" };
    private static readonly string[] banditNames = { "Wessely Mad Eye", "Wardley the Nightmare", "Raleigh the Pirate", "Alfric Shades", "Shawn the Thief", "One-Eye Keegan", "Darrin the Lucky", "Giselle the Rogue", "Stanton the Razor", "Bandana Kipp" };
    private static readonly string[] scene1TownNames = { "Dimask", "Thummah", "Harrakine", "Antines", "Umme", "Poyula", "Soyate", "Falkirk", "Redwater", "Bellenau", "Sanlow" };
    private static readonly string[] scene2TownNames = { "Eldham", "Aramore", "Linemell", "Hirane", "Chabert", "Bleakburn", "Caelfall", "Galssop", "Keld", "Panshaw", "Panbu" };
    private static readonly string[] scene3TownNames = { "Hwen", "Caershire", "Hillfar", "Azmar", "Beldell", "Venzor", "Ashfield", "Viosey", "Haran", "Taewe", "Bellwyn" };
    private static readonly string[] scene4TownNames = { "Bagat", "Aspra", "Aldecoa", "Hova", "Nassope", "Chugur", "Atexane", "Yagel", "Goka", "Galtviken", "Igriso" };
    private static readonly string[] scene5TownNames = { "Laguneta", "Kurangiri", "Bowlam", "Zortepa", "Gwotori", "Eylou", "Falga", "Gouassem", "Saraspur", "Djaarir", "Batna" };
    //Caravan upgrade prices
    private static readonly int[] CARAVAN_PRICES = { 15000, 40000, 200000, 1000000 };
    //Income milestones
    private static readonly int[] INCOME_MILESTONES = { 20000, 40000, 60000, 120000, 200000, 300000, 450000, 600000, 800000, 1000000 };
    private static readonly int[] NEW_ISLAND_INCOME_MILESTONES = { 50000, 225000, 500000, 850000 };


    private enum Season { Spring, Summer, Autumn, Winter };

    #region Classes

    //Mercenary: Has 3 stats: Attack, Defense, Travelling. The sum of them determines the mercenary's wage. Also, this class define's the mercenary's name.
    private class Mercenary
    {
        private float attack;
        private float defense;
        private float travelling;
        private string name;
        private float wage;
        private bool isPremium;

        /// <summary>
        /// The wage is rolled right away from the three stats, so a new mercenary always has a wage
        /// unless SetWage(float) later replaces it.
        /// </summary>
        public Mercenary(float _attack, float _defense, float _travelling, string _name, bool _isPremium)
        {
            this.attack = _attack;
            this.defense = _defense;
            this.travelling = _travelling;
            this.name = _name;
            this.isPremium = _isPremium;
            SetWage();
        }

        public float GetAttack()
        {
            return this.attack;
        }

        public float GetDefense()
        {
            return this.defense;
        }

        public float GetTravelling()
        {
            return this.travelling;
        }

        public string GetName()
        {
            return this.name;
        }

        public float GetWage()
        {
            return this.wage;
        }

        /// <summary>
        /// Wage is (attack + defense + travelling) * 2 * a whole number from 3 to 7, because the
        /// int form of Random.Range excludes its upper bound. For example, stats 5, 4 and 3 sum to
        /// 12, double to 24, and give a wage between 72 and 168.
        /// </summary>
        private void SetWage()
        {
            float tempWage = this.attack + this.defense + this.travelling;
            tempWage *= 2;
            this.wage = tempWage * UnityEngine.Random.Range(3, 8);
        }

        /// <summary>
        /// Replaces the rolled wage with a given value and skips the random roll.
        /// </summary>
        public void SetWage(float _wage)
        {
            this.wage = _wage;
        }

        public bool GetPremiumStatus()
        {
            return this.isPremium;
        }
    }
    //Merchandise: Has a name, if it's legal or not, a price and a stock.
    private class Merchandise
    {
        private string name;
        private bool isIllegal;
        private int price;
        private int stock;

        /// <summary>
        /// With isNew false, the old price and stock are copied unchanged. With isNew true, one
        /// market step is rolled from the previous values: stock falls, stays the same or rises,
        /// and the price moves the other way.
        /// </summary>
        public Merchandise(string _name, bool _isIllegal, int oldPrice, int oldStock, bool isNew)
        {
            this.name = _name;
            this.isIllegal = _isIllegal;

            if (isNew)
            {
                // The int Range(-1, 2) yields -1, 0 or 1 with equal chance, and each value selects
                // one case below.
                switch (UnityEngine.Random.Range(-1, 2))
                {
                    // Stock drops by 1 to 500. If that would go below zero, stock is clamped to 0
                    // and the price rises by a flat 6%. For example, stock 300 with a drop of 400
                    // becomes 0, and a price of 1000 becomes 1060. Otherwise the price rises by 1%
                    // to 5%.
                    case -1:
                        this.stock = oldStock - UnityEngine.Random.Range(1, 501);
                        if (this.stock < 0)
                        {
                            this.stock = 0;
                            this.price = oldPrice + Mathf.RoundToInt(0.06f * oldPrice);
                        }
                        else
                            this.price = oldPrice + Mathf.RoundToInt(UnityEngine.Random.Range(0.01f, 0.05f) * oldPrice);
                        break;
                    // Stock is unchanged and the price moves 1% to 3% up or down, each with equal
                    // chance.
                    case 0:
                        this.stock = oldStock;
                        if (UnityEngine.Random.Range(0, 2) == 0)
                            this.price = oldPrice - Mathf.RoundToInt(UnityEngine.Random.Range(0.01f, 0.03f) * oldPrice);
                        else
                            this.price = oldPrice + Mathf.RoundToInt(UnityEngine.Random.Range(0.01f, 0.03f) * oldPrice);
                        break;
                    // Stock grows by 1 to 500. The price falls by 1% to 5% plus an extra share
                    // equal to the growth divided by 10000. For example, stock 1000 grows by 250,
                    // adding 0.025, so a price of 1000 falls by 35 to 75.
                    case 1:
                        float balanceFactor = oldStock;
                        this.stock = oldStock + UnityEngine.Random.Range(1, 501);
                        balanceFactor = this.stock - balanceFactor;
                        balanceFactor /= 10000;
                        this.price = oldPrice - Mathf.RoundToInt((UnityEngine.Random.Range(0.01f, 0.05f) + balanceFactor) * oldPrice);
                        break;
                }
            }
            else
            {
                this.price = oldPrice;
                this.stock = oldStock;
            }
        }

        public string GetName()
        {
            return this.name;
        }

        public bool IsIllegal()
        {
            return this.isIllegal;
        }

        public int GetPrice()
        {
            return this.price;
        }

        public int GetStock()
        {
            return this.stock;
        }

        public void SetStock(int _stock)
        {
            this.stock = _stock;
        }
    }

    //Transporte de cargas específicas de un punto a otro
    private class TransportQuest
    {
        private string targetTown;
        private string package;
        private int reward;
        /// <summary>
        /// packageNumber is not set by the constructor, so it stays 0 until SetPackageNumber is
        /// called.
        /// </summary>
        private int packageNumber;

        public TransportQuest(string _targetTown, string _package, int _reward)
        {
            this.targetTown = _targetTown;
            this.package = _package;
            this.reward = _reward;
        }
        public string GetTargetTown()
        {
            return this.targetTown;
        }
        public string GetPackage()
        {
            return this.package;
        }
        public int GetReward()
        {
            return this.reward;
        }
        public int GetPackageNumber()
        {
            return this.packageNumber;
        }
        public void SetPackageNumber(int _packageNumber)
        {
            this.packageNumber = _packageNumber;
        }
    }

    //Buscar para encontrar un objeto en específico
    private class SearchingQuest
    {
        private string targetTown;
        private string originTown;
        private string package;
        private int reward;
        /// <summary>
        /// found can only go from false to true through SetFound, and nothing here resets it.
        /// </summary>
        private bool found;

        public SearchingQuest(string _targetTown, string _originTown, string _package, int _reward, bool _found)
        {
            this.found = _found;
            this.targetTown = _targetTown;
            this.originTown = _originTown;
            this.package = _package;
            this.reward = _reward;
        }

        public string GetTargetTown()
        {
            return this.targetTown;
        }
        public string GetOriginTown()
        {
            return this.originTown;
        }
        public string GetPackage()
        {
            return this.package;
        }
        public int GetReward()
        {
            return this.reward;
        }
        public bool GetFound()
        {
            return this.found;
        }
        public void SetFound()
        {
            this.found = true;
        }
    }

    //Derrotar bandidos en una ciudad
    private class DefeatQuest
    {
        private string originTown;
        private string banditName;
        private int reward;
        /// <summary>
        /// defeated can only become true through SetDefeated, and nothing here resets it.
        /// </summary>
        private bool defeated;

        public DefeatQuest(string _originTown, string _banditName, int _reward, bool _defeated)
        {
            this.originTown = _originTown;
            this.banditName = _banditName;
            this.reward = _reward;
            this.defeated = _defeated;
        }

        public string GetOriginTown()
        {
            return this.originTown;
        }
        public string GetBanditName()
        {
            return this.banditName;
        }
        public int GetReward()
        {
            return this.reward;
        }
        public bool GetDefeated()
        {
            return this.defeated;
        }
        public void SetDefeated()
        {
            this.defeated = true;
        }
    }

    //Artefactos mejorar un stat a la party o la velocidad de viaje
    private class Item
    {
        /// <summary>
        /// The order of these values matters. The cast from Random.Range(0, 4), the lookup into
        /// toModifyLocalizedNames and GetToModifyIndex all use the numeric position.
        /// </summary>
        public enum ToModify { CaravanSpeed, PartyAttack, PartyDefense, ChanceToFlee }
        private float modifier;
        private string name;
        private ToModify toModify;
        private String toModifyLocalizedName;
        private string imageFileName;

        /// <summary>
        /// Rolls a random stat and strength. toModifyLocalizedNames must have at least four
        /// entries, in the order of ToModify, because the rolled value indexes it directly.
        /// </summary>
        public Item(string _name, string[] toModifyLocalizedNames, string _imageFileName)
        {
            this.name = _name;
            this.toModify = (ToModify)UnityEngine.Random.Range(0, 4);
            // The roll is 1 to 40. The tiers below split it 2/4/8/10/16, so the top modifier comes
            // up 5% of the time and the lowest 40%. For example, a roll of 30 lands in the middle
            // tier, which gives 0.3 speed, 3 flee or 0.6 attack/defense.
            int modifierPoints = UnityEngine.Random.Range(1, 41);

            this.toModifyLocalizedName = toModifyLocalizedNames[(int)this.toModify];

            this.imageFileName = _imageFileName;
            switch (this.toModify)
            {
                case ToModify.CaravanSpeed:
                    if (modifierPoints > 38)
                    {
                        modifier = 0.5f;
                    }
                    else if (modifierPoints <= 38 && modifierPoints > 34)
                    {
                        modifier = 0.4f;
                    }
                    else if (modifierPoints <= 34 && modifierPoints > 26)
                    {
                        modifier = 0.3f;
                    }
                    else if (modifierPoints <= 26 && modifierPoints > 16)
                    {
                        modifier = 0.2f;
                    }
                    else
                    {
                        modifier = 0.1f;
                    }
                    break;
                case ToModify.ChanceToFlee:
                    if (modifierPoints > 38)
                    {
                        modifier = 5;
                    }
                    else if (modifierPoints <= 38 && modifierPoints > 34)
                    {
                        modifier = 4;
                    }
                    else if (modifierPoints <= 34 && modifierPoints > 26)
                    {
                        modifier = 3;
                    }
                    else if (modifierPoints <= 26 && modifierPoints > 16)
                    {
                        modifier = 2;
                    }
                    else
                    {
                        modifier = 1;
                    }
                    break;
                // Attack and defense share one table whose steps are twice the speed steps.
                case ToModify.PartyAttack:
                case ToModify.PartyDefense:
                    if (modifierPoints > 38)
                    {
                        modifier = 1.0f;
                    }
                    else if (modifierPoints <= 38 && modifierPoints > 34)
                    {
                        modifier = 0.8f;
                    }
                    else if (modifierPoints <= 34 && modifierPoints > 26)
                    {
                        modifier = 0.6f;
                    }
                    else if (modifierPoints <= 26 && modifierPoints > 16)
                    {
                        modifier = 0.4f;
                    }
                    else
                    {
                        modifier = 0.2f;
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds an item from known values with no random roll.
        /// </summary>
        public Item(string _name, ToModify _toModify, float _modifier, String _toModifyLocalizedName, string _imageFileName)
        {
            this.name = _name;
            this.toModify = _toModify;
            this.modifier = _modifier;
            this.toModifyLocalizedName = _toModifyLocalizedName;
            this.imageFileName = _imageFileName;
        }

        public string GetName()
        {
            return this.name;
        }

        public float GetModifier()
        {
            return this.modifier;
        }

        public ToModify WhatToModify()
        {
            return this.toModify;
        }
        public string GetToModifyLocalized()
        {
            return this.toModifyLocalizedName;
        }

        public string GetImageFileName()
        {
            return this.imageFileName;
        }

        public int GetToModifyIndex()
        {
            return (int)this.toModify;
        }

        /// <summary>
        /// Changes only the display texts, such as after a language switch. The stat and modifier
        /// stay the same.
        /// </summary>
        public void TranslateInfo(string _name, String _toModifyLocalizedName)
        {
            this.name = _name;
            this.toModifyLocalizedName = _toModifyLocalizedName;
        }
    }

    /// <summary>
    /// HandleShowResult grants the Ad tier through AddGold.
    /// </summary>
    public enum GoldTiers
    {
        Tier1,
        Tier2,
        Tier3,
        Tier4,
        Ad
    }
    #endregion Classes
    #endregion Variables
    #region Métodos ads

    /// <summary>
    /// Pauses the game and offers an ad in exchange for a reward. The amount shown is 300 per
    /// unlocked merchandise, so 4 unlocked gives 1200. The ad timer is reset as soon as the offer
    /// appears.
    /// </summary>
    private void ShowRewardedAdQuest()
    {
        Time.timeScale = 0.0f;
        timeSinceLastAd = 0;
        questAd = true;
        adQuestPanel.SetActive(true);
        adQuestPanel.transform.FindChild("Text").GetComponent<Text>().text = string.Format(STRING_ADQUEST_QUESTION, 300 * unlockedMerchandises);
    }

    /// <summary>
    /// Resumes time and hides the panel. questAd stays as it was, because only a finished ad clears
    /// it.
    /// </summary>
    public void RejectRewardedAdQuest()
    {
        Time.timeScale = 1.0f;
        adQuestPanel.SetActive(false);
    }

    /// <summary>
    /// Takes the ShowResult that Unity Ads reports. Only a Finished result gives the reward, clears
    /// questAd and resets the ad timer. A skipped or failed ad is just logged, with no reward.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                AddGold(GoldTiers.Ad);
                questAd = false;
                timeSinceLastAd = 0.0f;
                CallShowNotification(STRING_AD_THANKS, 2f);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
            default:
                Debug.LogError("Unexpected behaviour, none of ShowResult passed");
                break;
        }
    }
    #endregion Métodos ads

    #region Métodos botones

    public void PlayButtonSound()
    {
        SfxManager.Instance.PlayGUITouch();
    }


    public void ShowLeaderboards()
    {
        LeaderboardsManager.instance.ShowLeaderBoardUI();
    }

    public void RestorePurchases()
    {
        PurchaseManager.Instance.RestorePurchases();
    }

    #endregion Métodos botones

    #region Métodos del Rate

    /// <summary>
    /// Stores GameRated = "true" in PlayerPrefs, the same flag RateNever sets, and opens the store
    /// link. RateRefuse leaves the flag unset.
    /// </summary>
    public void Rate()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetString("GameRated", "true");
        Application.OpenURL(appstoreLink);
        ratePanel.SetActive(false);
    }

    public void RateRefuse()
    {
        Time.timeScale = 1;
        ratePanel.SetActive(false);
    }

    public void RateNever()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetString("GameRated", "true");
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Opens only after overall profit reaches 5000. Below that it does nothing, and time keeps
    /// running.
    /// </summary>
    public void ShowRatePanel()
    {
        if (stats.GetOverallProfit() >= 5000)
        {
            Time.timeScale = 0;
            ratePanel.SetActive(true);
            ratePanel.transform.FindChild("Text").GetComponent<Text>().text = string.Format(STRING_RATE_TEXT, stats.GetOverallProfit());
        }
    }

    #endregion Métodos del Rate
    #region Métodos daily gift
    /// <summary>
    /// The panel starts on its First child. SecondDailyGiftPanel then rolls the gift, and
    /// CloseDailyGiftPanel swaps the children back so the next showing starts from First again.
    /// </summary>
    private void ShowDailyGiftPanel()
    {
        dailyBonusPanel.SetActive(true);
        dailyBonusPanel.transform.FindChild("Second").FindChild("Text").GetComponent<Text>().text = string.Format(STRING_DAILY_INFO);
    }

    public void CloseDailyGiftPanel()
    {
        dailyBonusPanel.transform.FindChild("First").gameObject.SetActive(true);
        dailyBonusPanel.transform.FindChild("Second").gameObject.SetActive(false);
        dailyBonusPanel.SetActive(false);
    }

    /// <summary>
    /// The dailyGiftMoneyBag flag picks the gift kind, and the result is applied at once when this
    /// step is shown.
    /// </summary>
    public void SecondDailyGiftPanel()
    {
        dailyBonusPanel.transform.FindChild("First").gameObject.SetActive(false);
        Transform second = dailyBonusPanel.transform.FindChild("Second");
        second.gameObject.SetActive(true);
        int amount = 0;
        string goodType = string.Empty;
        string goodName = string.Empty;
        if (dailyGiftMoneyBag)
        {
            // The money bag gives 300 to 700 times the number of unlocked merchandises. For
            // example, 3 unlocked gives 900 to 2100.
            amount = UnityEngine.Random.Range(300, 701) * unlockedMerchandises;
            second.transform.FindChild("Text").GetComponent<Text>().text = string.Format(STRING_DAILY_INFO2_MONEYBAG, amount);
            second.transform.FindChild("Image").GetComponent<Image>().sprite = moneyBagSprite;
            ApplyGift(amount);
        }
        else
        {
            // Picks one of the first unlockedMerchandises goods. The amount runs from 20 up to all
            // the free cargo space, inclusive, so the crate can fill the hold exactly.
            int good = UnityEngine.Random.Range(0, unlockedMerchandises);
            amount = UnityEngine.Random.Range(20, GetAvailableCargoSpace() + 1);
            goodType = goodsRespectively[good];
            goodName = goodsRespectivelyToUser[good];
            second.transform.FindChild("Text").GetComponent<Text>().text = string.Format(STRING_DAILY_INFO2_CRATE, goodName, amount);
            second.transform.FindChild("Image").GetComponent<Image>().sprite = cargoCrateSprite;
            ApplyGift(amount, goodType);
        }
    }

    /// <summary>
    /// Adds to both total cargo and the stock of the matching good. Because the name is looked up
    /// in goodsRespectively, a name not found there adds the amount to index 0. Names from
    /// SecondDailyGiftPanel always come from that array.
    /// </summary>
    private void ApplyGift(int amount, string type)
    {
        cargo += amount;
        int goodIndex = 0;
        for (int i = 0; i < goodsRespectively.Length; i++)
        {
            if (type == goodsRespectively[i])
            {
                goodIndex = i;
                break;
            }
        }
        ownedGoods[goodIndex] += amount;
        RefreshOwned();
        RefreshCargo();
    }

    private void ApplyGift(int amount)
    {
        gold += amount;
        RefreshGold();
    }

    /// <summary>
    /// Free hold space. The crate gift uses it as its upper bound.
    /// </summary>
    public int GetAvailableCargoSpace()
    {
        return cargoLimit - cargo;
    }

    #endregion Métodos daily gift

    #region Santa
    /// <summary>
    /// Only works while the bonus is available. It then starts a 2-hour bonus and an 8-hour wait
    /// before the next one. Both end times are saved field by field under the Santa* PlayerPrefs
    /// keys and written with PlayerPrefs.Save. Invoke timers of 7200 s and 28800 s run the matching
    /// state changes, and a once-per-second refresh updates the countdown.
    /// </summary>
    public void ReceiveSantaBonus()
    {
        if (santaBonusAvailable)
        {
            santaBonusEnd = DateTime.Now;
            santaBonusEnd = santaBonusEnd.AddHours(2);
            santaBonusAvailableTime = DateTime.Now;
            santaBonusAvailableTime = santaBonusAvailableTime.AddHours(8);
            santaBonus = true;
            PlayerPrefs.SetInt("SantaDay", santaBonusEnd.Day);
            PlayerPrefs.SetInt("SantaMonth", santaBonusEnd.Month);
            PlayerPrefs.SetInt("SantaYear", santaBonusEnd.Year);
            PlayerPrefs.SetInt("SantaSecond", santaBonusEnd.Second);
            PlayerPrefs.SetInt("SantaMinute", santaBonusEnd.Minute);
            PlayerPrefs.SetInt("SantaHour", santaBonusEnd.Hour);
            PlayerPrefs.SetInt("SantaAvailableDay", santaBonusAvailableTime.Day);
            PlayerPrefs.SetInt("SantaAvailableMonth", santaBonusAvailableTime.Month);
            PlayerPrefs.SetInt("SantaAvailableYear", santaBonusAvailableTime.Year);
            PlayerPrefs.SetInt("SantaAvailableSecond", santaBonusAvailableTime.Second);
            PlayerPrefs.SetInt("SantaAvailableMinute", santaBonusAvailableTime.Minute);
            PlayerPrefs.SetInt("SantaAvailableHour", santaBonusAvailableTime.Hour);
            PlayerPrefs.Save();
            CallShowNotification(STRING_SANTA_BONUSRECEIVED, 3.5f);
            Invoke("SantaBonusOff", 2 * 3600);
            Invoke("SetSantaBonusAvailable", 8 * 3600);
            santaBonusTime.SetActive(true);
            InvokeRepeating("RefreshSantaTimeLeft", 0f, 1f);
            // Cleared after the save and the timers, so a second tap during the bonus reaches the
            // already-on message instead of restarting it.
            santaBonusAvailable = false;
            CheckSantaHatColor();
            // send santa notif after 8 hours of recieving gift (the time at which santa says you can get a reward again)
            RequestSantaNotification(8);
        }
        else if (santaBonus)
        {
            CallShowNotification(STRING_SANTA_BONUS_ALREADYON, 3);
        }
        else
        {
            CallShowNotification(STRING_SANTA_BONUS_NOTAVAILABLE, 3);
        }
    }

    /// <summary>
    /// Schedules a local notification timeSpan hours from now. Its title and body come from the
    /// STRING_SANTANOTIF_* strings, and it uses the app icon with a bell.
    /// </summary>
    private void RequestSantaNotification(float timeSpan)
    {
        NotificationManager.SendWithAppIcon(TimeSpan.FromHours(timeSpan), STRING_SANTANOTIF_TITLE, STRING_SANTANOTIF_BODY, new Color(0, 0.6f, 1), NotificationIcon.Bell);
    }

    /// <summary>
    /// Runs from the 2-hour Invoke. It stops the countdown started by InvokeRepeating and hides the
    /// timer, but the bonus becomes available again only after the separate 8-hour timer.
    /// </summary>
    private void SantaBonusOff()
    {
        santaBonus = false;
        santaBonusTime.SetActive(false);
        CancelInvoke("RefreshSantaTimeLeft");
        CheckSantaHatColor();
    }

    private void SetSantaBonusAvailable()
    {
        santaBonusAvailable = true;
        CheckSantaHatColor();
    }

    /// <summary>
    /// Only whole hours are shown, unpadded, with minutes and seconds padded to two digits. For
    /// example, 1 h 5 min 9 s left shows as 1:05:09.
    /// </summary>
    private void RefreshSantaTimeLeft()
    {
        TimeSpan span = santaBonusEnd - DateTime.Now;
        santaBonusTimeText.text = string.Format("{0}:{1}:{2}", span.Hours, span.Minutes.ToString("D2"), span.Seconds.ToString("D2"));
    }

    /// <summary>
    /// The hat is white while the bonus is running or ready to claim, and grey only when neither is
    /// true.
    /// </summary>
    private void CheckSantaHatColor()
    {
        if ((!santaBonus && santaBonusAvailable) || santaBonus)
        {
            santaHat.color = Color.white;
        }
        else if (!santaBonus && !santaBonusAvailable)
        {
            santaHat.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// Every 3 seconds the panel toggles. If the panel was hidden, it shows and the coroutine
    /// starts itself again, so the panel hides 3 seconds later and the loop ends. If it was already
    /// showing, it just hides.
    /// </summary>
    private IEnumerator ShowTapMessege()
    {
        yield return new WaitForSeconds(3f);
        if (santaTapPanel.activeSelf)
        {
            santaTapPanel.SetActive(false);
        }
        else
        {
            santaTapPanel.SetActive(true);
            StartCoroutine(ShowTapMessege());
        }
    }
    #endregion Santa
}
