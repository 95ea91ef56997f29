/*
 * Sets up the GameManager when Unity wakes it. It caches the Stats component and the localization
 * manager, registers itself as the shared instance, and allocates the per-town merchandise arrays
 * plus the player's owned, purchase-price and purchase-stock arrays. A PlayerPrefs key made of
 * "Gold" and the active scene's build index decides whether this is a new game for that scene, and
 * seeding happens only when that key is absent. A new game puts the player at Town1, sets starting
 * gold, cargo and counters, and rolls random prices and stock for fourteen wares in each of eleven
 * towns. It then loads or defaults the date and derives travel speed from the season. When the key
 * exists, this method leaves every allocated array holding null or zero entries.
 */
using System;
using System.Collections.Generic;                       // You can use Lists and other collection types
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public partial class GameManager : MonoBehaviour
{
	// Awake is always called before any Start functions
	void Awake()
	{	
		// initializes stat script
		this.stats = base.GetComponent<Stats>();
		// stats comes from a Stats component on this same GameObject, and GetComponent returns
		// null if there is none. languageManager holds the localization library's shared manager
		// instance, read once here so later code can reuse it without going through the Instance
		// property again.
		this.languageManager = SmartLocalization.LanguageManager.Instance;
		//Check if instance already exists
		if (instance == null)
		{
			//if not, set instance to this
			instance = this;
		}
		//If instance already exists and it's not this:
		else if (instance != this)
		{
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
			Destroy(gameObject);
		}
		//Initialize variables
		town1Goods = new Merchandise[WARES_FOREACH];
		// Each town gets its own array of WARES_FOREACH slots. The new-game branch below writes
		// indices 0 through 13 in every one of them, so WARES_FOREACH must be at least 14 or those
		// writes throw IndexOutOfRangeException.
		town2Goods = new Merchandise[WARES_FOREACH];
		// Town arrays are filled in order Town1 to Town11, and Town9's coal reads Town1's coal, so
		// Town1 must be seeded before Town9.
		town3Goods = new Merchandise[WARES_FOREACH];
		town4Goods = new Merchandise[WARES_FOREACH];
		town5Goods = new Merchandise[WARES_FOREACH];
		town6Goods = new Merchandise[WARES_FOREACH];
		town7Goods = new Merchandise[WARES_FOREACH];
		town8Goods = new Merchandise[WARES_FOREACH];
		town9Goods = new Merchandise[WARES_FOREACH];
		town10Goods = new Merchandise[WARES_FOREACH];
		town11Goods = new Merchandise[WARES_FOREACH];
		// actualTownGoods is only allocated here; this method puts no Merchandise into it, so its
		// slots stay null until other code fills them.
		actualTownGoods = new Merchandise[WARES_FOREACH];
		// ownedGoods, purchasePrices and purchaseStock are parallel int arrays that share the ware
		// index used by the town arrays; for example, slot 4 lines up with the Salt entries.
		ownedGoods = new int[WARES_FOREACH];
		// Like ownedGoods, purchasePrices starts with every slot at 0 from the array allocation.
		purchasePrices = new int[WARES_FOREACH];
		// purchaseStock is also sized WARES_FOREACH, so an index valid for a town's goods is valid
		// here.
		purchaseStock = new int[WARES_FOREACH];
	
		// The key is per scene. With build index 2 the lookup is "Gold2", so each scene keeps a
		// separate save, and only a scene without its own gold key gets the new-game setup below.
		if (!PlayerPrefs.HasKey("Gold" + SceneManager.GetActiveScene().buildIndex))
		{
			actualTown = "Town1";
			// Only build indices 1 to 5 match a case. Each picks entry 0 of that scene's town-name
			// array as the name shown to the player. Any other index, such as 0, matches nothing
			// and leaves actualTownToUser as it was.
			switch (SceneManager.GetActiveScene().buildIndex)
			{
			// Build index 1 reads scene1TownNames, so that array must have at least one entry or
			// indexing it throws.
			case 1:
				actualTownToUser = scene1TownNames [0];
				break;
			// Build index 2 uses scene2TownNames in the same way, taking its first entry.
			case 2:
				actualTownToUser = scene2TownNames [0];
				break;
			// Build index 3 takes entry 0 of scene3TownNames.
			case 3:
				actualTownToUser = scene3TownNames [0];
				break;
			// Build index 4 takes entry 0 of scene4TownNames.
			case 4:
				actualTownToUser = scene4TownNames [0];
				break;
			// Build index 5 takes entry 0 of scene5TownNames.
			case 5:
				actualTownToUser = scene5TownNames [0];
				break;
			}
			// Transform.Find returns null when no child has the given name. If mapPanel has no
			// "Map" child, or Map has no "Town1" child, the following .transform access throws
			// NullReferenceException and Awake stops before the goods are seeded.
			actualTownTransform = mapPanel.transform.Find("Map").transform.Find ("Town1");
			// A new game starts with 5000 gold and an empty cargo count.
			gold = 5000;
			cargo = 0;
			// maxRumors and timeSinceLastAd both start from 0 for a new game.
			maxRumors = 0;
			timeSinceLastAd = 0;
			//Goods of Town1
			town1Goods[0] = new Merchandise("GrainTown1", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Each Merchandise takes a name, a flag, a price, a stock and a final flag. The first
			// flag is true only for the Narcotics, Poison and Weapon entries, and the final flag
			// is true for every entry except Town9's coal. UnityEngine.Random.Range with int
			// arguments excludes the upper bound, so (60, 76) yields a price from 60 to 75. This
			// coal's stock range (550, 1000) gives 550 to 999, while every other entry uses 50 to
			// 999.
			town1Goods[1] = new Merchandise("CoalTown1", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(550, 1000), true);
			// Fruits cost 20 to 30, the cheapest range. Grain above costs 30 to 40.
			town1Goods[2] = new Merchandise("FruitsTown1", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town1Goods[3] = new Merchandise("FishesTown1", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			// Salt rolls 90 to 110, because 111 is excluded.
			town1Goods[4] = new Merchandise("SaltTown1", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town1Goods[5] = new Merchandise("WineTown1", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			// Spices roll 300 to 330, and Medicines on the next line roll 350 to 400.
			town1Goods[6] = new Merchandise("SpicesTown1", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town1Goods[7] = new Merchandise("MedicinesTown1", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town1Goods[8] = new Merchandise("IronTown1", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			// Narcotics roll 1000 to 1200 and Poison on the next line rolls 900 to 1050. Both
			// carry true as the first flag.
			town1Goods[9] = new Merchandise("NarcoticsTown1", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town1Goods[10] = new Merchandise("PoisonTown1", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			// Bronze has the widest of the low ranges: 450 to 700.
			town1Goods[11] = new Merchandise("BronzeTown1", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			// Rubies pass (4500, 5500), so the price runs 4500 to 5499. The bounds are not written
			// as the wanted maximum plus one, as the cheaper wares are.
			town1Goods[12] = new Merchandise("RubiesTown1", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			// Weapons run 12500 to 14999, the highest price band, and carry true as the first
			// flag.
			town1Goods[13] = new Merchandise("WeaponTown1", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town2
			town2Goods[0] = new Merchandise("GrainTown2", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// From Town2 on, coal stock uses the same 50 to 999 range as the other wares; only
			// Town1's coal starts at 550.
			town2Goods[1] = new Merchandise("CoalTown2", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[2] = new Merchandise("FruitsTown2", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[3] = new Merchandise("FishesTown2", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[4] = new Merchandise("SaltTown2", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[5] = new Merchandise("WineTown2", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[6] = new Merchandise("SpicesTown2", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[7] = new Merchandise("MedicinesTown2", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[8] = new Merchandise("IronTown2", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[9] = new Merchandise("NarcoticsTown2", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[10] = new Merchandise("PoisonTown2", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[11] = new Merchandise("BronzeTown2", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[12] = new Merchandise("RubiesTown2", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town2Goods[13] = new Merchandise("WeaponTown2", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town3
			town3Goods[0] = new Merchandise("GrainTown3", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town3 repeats Town1's price ranges slot for slot, with values rolled independently,
			// so two towns can show different prices for the same ware.
			town3Goods[1] = new Merchandise("CoalTown3", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[2] = new Merchandise("FruitsTown3", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[3] = new Merchandise("FishesTown3", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[4] = new Merchandise("SaltTown3", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[5] = new Merchandise("WineTown3", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[6] = new Merchandise("SpicesTown3", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[7] = new Merchandise("MedicinesTown3", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[8] = new Merchandise("IronTown3", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[9] = new Merchandise("NarcoticsTown3", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[10] = new Merchandise("PoisonTown3", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[11] = new Merchandise("BronzeTown3", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[12] = new Merchandise("RubiesTown3", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town3Goods[13] = new Merchandise("WeaponTown3", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town4
			town4Goods[0] = new Merchandise("GrainTown4", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town4 coal uses the same 60 to 75 price range and 50 to 999 stock range as Town2.
			town4Goods[1] = new Merchandise("CoalTown4", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[2] = new Merchandise("FruitsTown4", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[3] = new Merchandise("FishesTown4", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[4] = new Merchandise("SaltTown4", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[5] = new Merchandise("WineTown4", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[6] = new Merchandise("SpicesTown4", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[7] = new Merchandise("MedicinesTown4", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[8] = new Merchandise("IronTown4", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[9] = new Merchandise("NarcoticsTown4", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[10] = new Merchandise("PoisonTown4", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[11] = new Merchandise("BronzeTown4", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[12] = new Merchandise("RubiesTown4", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town4Goods[13] = new Merchandise("WeaponTown4", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town5
			town5Goods[0] = new Merchandise("GrainTown5", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town5 follows the same slot order, so index 1 is coal here as well.
			town5Goods[1] = new Merchandise("CoalTown5", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[2] = new Merchandise("FruitsTown5", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[3] = new Merchandise("FishesTown5", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[4] = new Merchandise("SaltTown5", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[5] = new Merchandise("WineTown5", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[6] = new Merchandise("SpicesTown5", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[7] = new Merchandise("MedicinesTown5", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[8] = new Merchandise("IronTown5", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[9] = new Merchandise("NarcoticsTown5", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[10] = new Merchandise("PoisonTown5", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[11] = new Merchandise("BronzeTown5", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[12] = new Merchandise("RubiesTown5", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town5Goods[13] = new Merchandise("WeaponTown5", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town6
			town6Goods[0] = new Merchandise("GrainTown6", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town6 coal, like the other non-Town1 coal entries, draws stock from 50 to 999.
			town6Goods[1] = new Merchandise("CoalTown6", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[2] = new Merchandise("FruitsTown6", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[3] = new Merchandise("FishesTown6", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[4] = new Merchandise("SaltTown6", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[5] = new Merchandise("WineTown6", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[6] = new Merchandise("SpicesTown6", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[7] = new Merchandise("MedicinesTown6", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[8] = new Merchandise("IronTown6", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[9] = new Merchandise("NarcoticsTown6", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[10] = new Merchandise("PoisonTown6", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[11] = new Merchandise("BronzeTown6", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[12] = new Merchandise("RubiesTown6", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town6Goods[13] = new Merchandise("WeaponTown6", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town7
			town7Goods[0] = new Merchandise("GrainTown7", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town7 rolls coal from the shared 60 to 75 range.
			town7Goods[1] = new Merchandise("CoalTown7", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[2] = new Merchandise("FruitsTown7", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[3] = new Merchandise("FishesTown7", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[4] = new Merchandise("SaltTown7", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[5] = new Merchandise("WineTown7", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[6] = new Merchandise("SpicesTown7", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[7] = new Merchandise("MedicinesTown7", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[8] = new Merchandise("IronTown7", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[9] = new Merchandise("NarcoticsTown7", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[10] = new Merchandise("PoisonTown7", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[11] = new Merchandise("BronzeTown7", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[12] = new Merchandise("RubiesTown7", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town7Goods[13] = new Merchandise("WeaponTown7", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town8
			town8Goods[0] = new Merchandise("GrainTown8", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town8 repeats the standard ranges for every slot.
			town8Goods[1] = new Merchandise("CoalTown8", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[2] = new Merchandise("FruitsTown8", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[3] = new Merchandise("FishesTown8", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[4] = new Merchandise("SaltTown8", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[5] = new Merchandise("WineTown8", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[6] = new Merchandise("SpicesTown8", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[7] = new Merchandise("MedicinesTown8", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[8] = new Merchandise("IronTown8", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[9] = new Merchandise("NarcoticsTown8", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[10] = new Merchandise("PoisonTown8", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[11] = new Merchandise("BronzeTown8", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[12] = new Merchandise("RubiesTown8", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town8Goods[13] = new Merchandise("WeaponTown8", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town9
			town9Goods[0] = new Merchandise("GrainTown9", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// This is the only price derived from another town. It adds 3 to 10 to Town1's coal
			// price; for example, Town1 coal at 70 gives Town9 coal a price from 73 to 80. It
			// reads town1Goods[1], so Town1 must be seeded first. It is also the only entry whose
			// last argument is false.
			town9Goods[1] = new Merchandise("CoalTown9", false, town1Goods[1].GetPrice() + UnityEngine.Random.Range(3, 11), UnityEngine.Random.Range(50, 1000), false);
			// The remaining Town9 wares go back to independent rolls with the standard ranges.
			town9Goods[2] = new Merchandise("FruitsTown9", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[3] = new Merchandise("FishesTown9", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[4] = new Merchandise("SaltTown9", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[5] = new Merchandise("WineTown9", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[6] = new Merchandise("SpicesTown9", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[7] = new Merchandise("MedicinesTown9", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[8] = new Merchandise("IronTown9", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[9] = new Merchandise("NarcoticsTown9", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[10] = new Merchandise("PoisonTown9", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[11] = new Merchandise("BronzeTown9", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[12] = new Merchandise("RubiesTown9", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town9Goods[13] = new Merchandise("WeaponTown9", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town10
			town10Goods[0] = new Merchandise("GrainTown10", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town10 coal is independent again, rolled from 60 to 75.
			town10Goods[1] = new Merchandise("CoalTown10", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[2] = new Merchandise("FruitsTown10", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[3] = new Merchandise("FishesTown10", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[4] = new Merchandise("SaltTown10", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[5] = new Merchandise("WineTown10", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[6] = new Merchandise("SpicesTown10", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[7] = new Merchandise("MedicinesTown10", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[8] = new Merchandise("IronTown10", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[9] = new Merchandise("NarcoticsTown10", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[10] = new Merchandise("PoisonTown10", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[11] = new Merchandise("BronzeTown10", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[12] = new Merchandise("RubiesTown10", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			town10Goods[13] = new Merchandise("WeaponTown10", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Goods of Town11
			town11Goods[0] = new Merchandise("GrainTown11", false, UnityEngine.Random.Range(30, 41), UnityEngine.Random.Range(50, 1000), true);
			// Town11 is the last town seeded; its entries match the standard ranges for every
			// slot.
			town11Goods[1] = new Merchandise("CoalTown11", false, UnityEngine.Random.Range(60, 76), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[2] = new Merchandise("FruitsTown11", false, UnityEngine.Random.Range(20, 31), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[3] = new Merchandise("FishesTown11", false, UnityEngine.Random.Range(40, 51), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[4] = new Merchandise("SaltTown11", false, UnityEngine.Random.Range(90, 111), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[5] = new Merchandise("WineTown11", false, UnityEngine.Random.Range(120, 141), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[6] = new Merchandise("SpicesTown11", false, UnityEngine.Random.Range(300, 331), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[7] = new Merchandise("MedicinesTown11", false, UnityEngine.Random.Range(350, 401), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[8] = new Merchandise("IronTown11", false, UnityEngine.Random.Range(150, 176), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[9] = new Merchandise("NarcoticsTown11", true, UnityEngine.Random.Range(1000, 1201), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[10] = new Merchandise("PoisonTown11", true, UnityEngine.Random.Range(900, 1051), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[11] = new Merchandise("BronzeTown11", false, UnityEngine.Random.Range(450, 701), UnityEngine.Random.Range(50, 1000), true);
			town11Goods[12] = new Merchandise("RubiesTown11", false, UnityEngine.Random.Range(4500, 5500), UnityEngine.Random.Range(50, 1000), true);
			// Town11's weapon is the last of the 154 entries written, 14 wares across 11 towns.
			town11Goods[13] = new Merchandise("WeaponTown11", true, UnityEngine.Random.Range(12500, 15000), UnityEngine.Random.Range(50, 1000), true);
			//Owned merchandise
			for (int i = 0; i < ownedGoods.Length; i++)
			{
				// Every owned count is set to 0 for a new game, so the player begins holding none
				// of the fourteen wares.
				ownedGoods[i] = 0;
			}
			// crewLimit also starts at 0 for a new game.
			crewLimit = 0;
			// The date keys carry the scene index, like the "Gold" key, and a new game keeps the
			// date its scene last stored. The DateTime constructor throws
			// ArgumentOutOfRangeException when the stored year, month or day does not form a valid
			// date. A missing Month or Day key reads as 0 and triggers this.
			if (PlayerPrefs.HasKey("Year" + SceneManager.GetActiveScene().buildIndex))
			{
				// The arguments are year, month and day, read from keys that carry the same scene
				// suffix. For example, in scene 3 it reads Year3, Month3 and Day3.
				date = new DateTime(PlayerPrefs.GetInt("Year" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Month" + SceneManager.GetActiveScene().buildIndex), PlayerPrefs.GetInt("Day" + SceneManager.GetActiveScene().buildIndex));
			}
			else
			{
				// Without a stored year, the date falls back to 1 January of year 1, the earliest
				// date DateTime accepts.
				date = new DateTime(1, 1, 1);
			}
			// season is always set to the enum name "Winter" here, whatever the date is. The
			// switch below compares the strings case-sensitively against these exact names.
			season = Season.Winter.ToString();
			// Travel speed is a multiplier chosen by season: Spring 0.9, Summer 1.2, Autumn 1 and
			// Winter 0.6. A season string matching none of these leaves travelSpeed unchanged.
			switch (season)
			{
			case "Spring":
				travelSpeed = 0.9f;
				break;
			case "Summer":
				travelSpeed = 1.2f;
				break;
			case "Autumn":
				travelSpeed = 1;
				break;
			case "Winter":
				// Because season was just set to "Winter", a new game always starts with
				// travelSpeed 0.6f.
				travelSpeed = 0.6f;
				break;
			}
		}
	}
}
