/*
 * Tests the shop both through the game process and in process. The process tests open the shop,
 * buy or claim lootboxes or packs, and check the dumps and the saved player and lootbox data. The
 * in-process tests point the save path at a fresh folder, reset Host and call GameData.Init before
 * using the store, the unpacker or the page roller directly. Each of them resets Host again at the
 * end. MoveLootboxClaimBack ages the saved claim times between sessions so a timer can run out
 * without waiting.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using StandIn;
using Xunit;

public class ShopTests
{
    private const string StreetBox = "press LootboxShopItem@LootboxShopItem|box_street PressedAction";
    private const string FreeBox = "press LootboxShopItem@LootboxShopItem|box_free PressedAction";
    private static readonly string[] OpenShop = { "press InfoBar ShopAction", "wait 1" };
    /// <summary>
    /// Skips the unpack animation, dumps the open window and closes it.
    /// </summary>
    private static readonly string[] SkipAndClose = {
        "wait 1", "press LootboxUnpackWindow SkipAction", "wait 1", "show", "press LootboxUnpackWindow ExitAction", "wait 1" };

    [Fact]
    public void LootboxBoughtWithCash_OpensWithItsDrops_AndThePlayerKeepsThemAfterARestart()
    {
        string save = PlayerSession.NewSaveFolder();

        string bought = PlayerSession.Run(save, PlayerMoves.Join(OpenShop, StreetBox, SkipAndClose, "quit"));
        string restart = PlayerSession.Run(save, "show", "quit");

        // 1 500 paid; two random sub-parts and the box's fixed drops: 500 cash and a common power part.
        Assert.Contains("Window LootboxUnpackWindow", bought);
        Assert.Contains("nameDisplay=Cash | displayParent/LootboxDropDisplay(Clone)/bonusDisplay=500", bought);
        // 3 000 starting cash - 1 500 for the box + 500 cash drop = 2 000.
        Assert.Contains("cashDisplay/display=2 000", restart);
        var items = JsonNode.Parse(SaveFile.Entry(save, "PD"))["items"].AsObject();
        // Three items in total: the two random sub-parts plus the fixed power part. The fixed part
        // guarantees at least one sp_1_0_1, and a random roll may add more.
        Assert.Equal(3, items.Sum(item => (int)item.Value));
        Assert.True((int)items["sp_1_0_1"] >= 1);
        Assert.DoesNotContain("error", bought + restart);
    }

    [Fact]
    public void FreeLootbox_IsClaimedOnce_AndAgainOnceItsTimerHasRunOut()
    {
        string save = PlayerSession.NewSaveFolder();

        // The second press on the free box comes right after the claim. The dump after it should
        // show the timer, not the unpack window.
        string first = PlayerSession.Run(save, PlayerMoves.Join(OpenShop, FreeBox, SkipAndClose, FreeBox, "wait 1", "show", "quit"));
        MoveLootboxClaimBack(save, TimeSpan.FromHours(5));   // the free box comes back after 4 hours
        string later = PlayerSession.Run(save, PlayerMoves.Join(OpenShop, "show", FreeBox, "wait 1", "show", "quit"));
        string[] firstShows = first.Split("scene ");

        Assert.Contains("Window LootboxUnpackWindow", firstShows[1]);
        // Just under 4 hours remain right after claiming.
        Assert.Contains("LootboxShopItem|box_free/priceDisplay=03:59:", firstShows[2]);
        Assert.DoesNotContain("Window LootboxUnpackWindow", firstShows[2]);
        Assert.Contains("LootboxShopItem|box_free/priceDisplay=Claim", later);
        Assert.Contains("Window LootboxUnpackWindow", later);
        Assert.DoesNotContain("error", first + later);
    }

    [Fact]
    public void LootboxWithoutEnoughGold_IsRefusedWithTheGamesPopup()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, PlayerMoves.Join(OpenShop,
            "press LootboxShopItem@LootboxShopItem|box_gold PressedAction", "wait 1", "show", "quit"));

        Assert.Contains("Popup Popup(Clone): labelDisplay=Not enough gold", output);
        Assert.DoesNotContain("Window LootboxUnpackWindow", output);
        // Gold stays at 20, so nothing was charged.
        Assert.Contains("\"premium\":20", SaveFile.Entry(save, "PD"));
    }

    [Fact]
    public void RealMoneyPack_IsRefusedAsUnpaid()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, PlayerMoves.Join(OpenShop, "show",
            "press ShopItem@ShopItem0 ButtonAction", "wait 1", "show", "quit"));

        Assert.Contains("cashPage/ShopItem0/labelDisplay=Pile of cash | cashPage/ShopItem0/rewardDisplay=5 000", output);
        Assert.Contains("Popup Popup(Clone): labelDisplay=Purchase failed", output);
        // Cash stays at the starting 3 000, since the unpaid purchase pays nothing.
        Assert.Contains("\"cash\":3000", SaveFile.Entry(save, "PD"));
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void PaidPack_PaysItsAmountAndItsFreeBonus()
    {
        // The save path must be set before Host.Reset and GameData.Init, so the in-process game
        // uses a fresh folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PlayerSession.NewSaveFolder());
        Host.Reset();
        GameData.Init();
        StoreManager store = StoreManager.Instance;
        Host.RunFrames(2, Player.FrameSeconds);   // the store answers on the next frame
        int cash = PlayerData.Cash;

        // Makes the next purchase succeed, unlike the process test above, where a purchase fails.
        StoreTestHook.CompleteNextPurchase();
        store.PurchaseItem("cash_1");
        Host.RunFrames(2, Player.FrameSeconds);

        // The pack's 5 000 plus its 500 bonus.
        Assert.Equal(cash + 5000 + 500, PlayerData.Cash);
        // Reset again so the next in-process test does not start with this test's host state.
        Host.Reset();
    }

    [Fact]
    public void Unpacking_RollsTheBasicDropsBesideTheFixedOnes()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PlayerSession.NewSaveFolder());
        Host.Reset();
        GameData.Init();
        var unpacker = new LootboxUnpacker();
        unpacker.Init();
        LootboxData box = Array.Find(GameData.instance.lootboxes, l => l.id == "box_street");

        UnpackedLootbox lootbox = unpacker.Unpack(box, 1);

        // The two fixed drops, cash and the power part, plus two rolled ones.
        Assert.Equal(2 + 2, lootbox.baseDrops.Count);
        Assert.Contains(lootbox.baseDrops, d => d.type == LootboxDropType.CurrencyCash && d.quantity == 500 && d.source == LootboxDrop.Source.Fixed);
        // Every sub-part drop must name a sub-part that CarManager knows.
        Assert.All(lootbox.allDrops.Where(d => d.type == LootboxDropType.SubPart), d => Assert.NotNull(CarManager.Instance.GetSubPart(d.id)));
        Host.Reset();
    }

    [Fact]
    public void ShopRoller_DraggedLeftPastHalfAPage_TurnsToTheNextPageOnce()
    {
        Host.Reset();
        var roller = new UnityEngine.GameObject("roller").AddComponent<PagedHorizontalRoller>();
        roller.start = -200f;
        roller.pageWidth = 100f;
        roller.pageCount = 3;
        roller.changePageThreshold = 50f;
        // Three pages 100 wide; a drag must move the page more than 50 units to change it.
        roller.Init();

        // 100 pixels on the 1280 wide screen move the page 60 units
        roller.Pressed(new UnityEngine.Vector2(600f, 0f));
        // 600 to 490 is 110 pixels, or 66 units at the stated rate. That is past the 50 threshold,
        // so the page is 1 while still dragging, and releasing keeps it at 1.
        roller.Dragged(new UnityEngine.Vector2(500f, 0f));
        roller.Dragged(new UnityEngine.Vector2(490f, 0f));
        Assert.Equal(1, roller.currentPageIndex);
        roller.Released();

        Assert.Equal(1, roller.currentPageIndex);
        Host.Reset();
    }

    private static void MoveLootboxClaimBack(string save, TimeSpan time)
    {
        // Moves every saved lootbox claim back by the given time, converted to UTC and written in
        // the round-trip "o" format.
        SaveFile.EditEntry(save, "LB", lootboxes => {
            foreach (JsonNode meta in lootboxes["metas"].AsArray())
                meta["timeClaimed"] = ((DateTime)meta["timeClaimed"]).ToUniversalTime().Subtract(time).ToString("o");
        });
    }
}
