/*
 * Checks the caravan upgrade path and the mercenaries it allows, through GameManager's panel and
 * button methods and the texts they fill in. Hiring needs a caravan with room for crew, so the
 * first test buys the Wagon before a hire succeeds. Reload edits the save between steps to grant
 * gold or set the owned caravan.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrewTests : GameTest
{
    [Fact]
    public void AnUpgradedCaravanHiresAMercenaryWhoRaisesThePartyUntilFired()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 0);
        GameManager gm = StartIsland();
        TravelUntilOneIsForHire();
        gm.MercenariesPanel();
        // The starting Handcart has no room for crew.
        gm.HireMercenary(ForHire());
        Assert.Equal("Your party is full.", Notice());
        Assert.True(Obj("Party/Merc01/LockedPanel").activeSelf);
        // 20000 gold covers the 15000 Wagon; after the purchase the crew limit is 1, as the save
        // check further down shows.
        gm = Reload(() => PlayerPrefs.SetInt("Gold1", 20000));
        TravelUntilOneIsForHire();
        gm.CaravanPanel();
        gm.ChangeCaravanType("caravan2");
        gm.ConfirmCaravanBuy(2);
        gm.CaravanPanel();
        gm.MercenariesPanel();
        GameObject hire = ForHire();
        gm.MercenaryInfo(hire);
        // The offer's details are read before hiring, because the offer then disappears.
        string name = Text(hire.name + "Info/Name"), attack = Text(hire.name + "Info/Attack"), travelling = Text(hire.name + "Info/Travelling");
        Assert.True(Shown("HireNew/" + hire.name + "Info"));
        gm.HireMercenary(hire);
        // 0.7 seconds lets the info panel finish closing.
        Run(0.7f);
        Assert.False(hire.activeSelf || Shown("HireNew/" + hire.name + "Info"));
        Assert.Equal(name, Text("Party/Merc01/Name"));
        Assert.Equal(attack, Text("Canvas/PartyAttackText"));
        // The expected speed is 0.6 plus 0.1 plus the offer's Travelling value as a fraction, so a
        // value of 20 adds 0.2.
        Assert.Equal("" + (0.6f + 0.1f + float.Parse(travelling) / 100), Text("Canvas/CaravanSpeedText"));
        gm.OwnedMercenaryInfo(Obj("Party/Merc01"));
        Assert.Equal(name, Text("Party/Merc01Info/Name"));
        gm.FireMercenary(Obj("Party/Merc01"));
        // Firing empties the slot and brings party attack back to 0.
        Assert.Equal("-----", Text("Party/Merc01/Name"));
        Assert.Equal("0", Text("Canvas/PartyAttackText"));
    }

    [Fact]
    public void CaravansAreBoughtInOrderWithEnoughGoldOrPutBack()
    {
        GameManager gm = StartIsland();
        gm.CaravanPanel();
        gm.ChangeCaravanType("caravan2");
        Assert.True(Shown("CaravanPanel/BuyCaravanPanel2"));
        Assert.Equal("Buy the Wagon for 15000 gold?", Text("BuyCaravanPanel2/Q"));
        gm.ConfirmCaravanBuy(2);
        Assert.Equal("Not enough gold.", Notice());
        gm.RejectCaravanBuy(2);
        Assert.Equal("caravan1", Obj("Canvas/ActualCaravanImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("30", Text("CaravanInfo/CargoLimit"));
        gm = Reload(() => PlayerPrefs.SetInt("Gold1", 100000));
        gm.CaravanPanel();
        gm.ChangeCaravanType("caravan3");
        gm.ConfirmCaravanBuy(3);
        // Buying caravan3 before caravan2 is refused even with 100000 gold.
        Assert.Equal("Buy the caravans in order.", Notice());
        gm.RejectCaravanBuy(3);
        gm.ChangeCaravanType("caravan2");
        gm.ConfirmCaravanBuy(2);
        Assert.Equal("Wagon", Text("Canvas/ActualCaravanName"));
        Assert.Equal("0/50", Text("Canvas/CargoText"));
        // 100000 less the 15000 Wagon leaves 85000.
        Assert.Equal("85000", Text("Canvas/GoldText"));
        Assert.False(Obj("Type02/ChangeToButton").activeSelf);
        gm.SavePrefs();
        Assert.Equal("caravan2", PlayerPrefs.GetString("CaravanSpriteName1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CrewLimit1"));
        // A save naming caravan5 as the owned caravan shows its 350 cargo limit once the Wagon
        // offer is put back.
        gm = Reload(() => PlayerPrefs.SetString("CaravanSpriteName1", "caravan5"));
        gm.ChangeCaravanType("caravan2");
        gm.RejectCaravanBuy(2);
        Assert.Equal("350", Text("CaravanInfo/CargoLimit"));
    }
}
