// Stand-in for the Unity player (the host program, not Unity API): registers the game's scenes, loads the first
// one (the menu, or the scene named by the first argument), runs frames at 60 per second of game time and reads
// commands from standard input, one a line:
//   press <Component> <Method> [argument]   what a button wired in the scene does: calls that method on the
//                                           active component of that type (<Component>@<object name>: the one on
//                                           the object of that name, e.g. one of a list's items)
//                                           (<Component>#<n>: the n-th active one, from 0)
//   click <label>                           presses the OnGUI button with that label in the next OnGUI pass
//                                           (\n in the label: its line break)
//   wait <seconds>                          runs frames
//   type <text>                             types the text on the open on-screen keyboard and presses done
//   net off|on                              takes the device off the network, or back on
//   show                                    prints the active panes, windows and popups with their labels' text,
//                                           and what the last OnGUI pass drew
//   quit                                    quits the game (it saves) and ends the program
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;

public static class Player
{
    public const float FrameSeconds = 1f / 60f;
    public const string MenuScene = "Menu";

    public static void RegisterScenes()
    {
        Host.RegisterScene(MenuScene, typeof(MenuControl));
        // The map holds a page (and a tier dot) for each of the 2 tiers of the shipped data.
        Host.SceneHolds(typeof(MapPane), "tiers", 2);
        Host.SceneHolds(typeof(MapTierList), "tiers", 2);
        Host.SceneHolds(typeof(MapTierDisplay), "tierIndicators", 2, typeof(SpriteRenderer));
        // A boss ladder has at most 3 races per boss; a street race shows up to 3 stars; the ranking shows 5 rows.
        Host.SceneHolds(typeof(CheckboxGroup), "checkboxes", 3);
        Host.SceneHolds(typeof(CheckboxGroup), "checkmarks", 3);
        Host.SceneHolds(typeof(StreetRaceMapItem), "stars", 3);
        Host.SceneHolds(typeof(RankingWindow), "items", 5);
        // The menu's sprite sheet has a sprite for each of the 4 race difficulties.
        Host.SceneHolds(typeof(MenuSprites), "difficultySprites", 4);
        // Each map item prefab is of its own kind.
        Host.PrefabHolds("Prefabs/MapItems/BossRaceMapItem", typeof(BossRaceMapItem), "type", MapItem.Type.RaceBoss);
        Host.PrefabHolds("Prefabs/MapItems/StreetRaceMapItem", typeof(StreetRaceMapItem), "type", MapItem.Type.RaceZone);
        Host.PrefabHolds("Prefabs/MapItems/RankingRaceMapItem", typeof(RankingRaceMapItem), "type", MapItem.Type.RaceInfluence);
        Host.PrefabHolds("Prefabs/MapItems/MechanicItem", typeof(MechanicMapItem), "type", MapItem.Type.Mechanic);
        Host.PrefabHolds("Prefabs/MapItems/VersusMapItem", typeof(VersusMapItem), "type", MapItem.Type.Versus);
        Host.RegisterScene("Race", typeof(RaceControl));
        // The race scene holds the player's car and the opponent's, the countdown's four steps (3, 2, 1, go) and the
        // shift button's sprites for each of its four states.
        Host.SceneHolds(typeof(RaceControl), "cars", 2);
        Host.SceneHolds(typeof(RaceCountdown), "countGroups", 4);
        Host.SceneHolds(typeof(ShiftButton), "pressedSprites", 4);
        Host.SceneHolds(typeof(ShiftButton), "releasedSprites", 4);
        Host.SceneHolds(typeof(ShiftButton), "glowSprites", 4);
        // The menu's sprites hold a currency sprite for each of the 3 currencies (the race results show them).
        Host.SceneHolds(typeof(MenuSprites), "currencySprites", 3);
        // The menu's sprites hold a tier icon for each of the 5 tiers the stat bounds know; the upgrade pane has 3
        // sub-part socket displays; a colour picker lays its swatches out in one row; the sub-part picker spawns its
        // items from a prefab.
        Host.SceneHolds(typeof(MenuSprites), "tierIcons", 5);
        Host.SceneHolds(typeof(UpgradePane), "socketDisplays", 3);
        Host.SceneHolds(typeof(QuickUpgradesWindow), "slots", 7);
        Host.SceneHolds(typeof(QuickUpgradesWindow), "dots", 7);
        Host.SceneHolds(typeof(HorizontalScrollList), "slots", 1);
        Host.SceneRefersToPrefab(typeof(SubPartPicker), "subPartDisplayPrefab", "Prefabs/SubPartDisplay");
        // A price group's buttons each show the price in their own currency.
        Host.SceneSets(typeof(PriceButtonGroup), "premiumButton", "currency", CurrencyType.Premium);
        Host.SceneSets(typeof(PriceButtonGroup), "versusButton", "currency", CurrencyType.Versus);
        // The garage's skip-delivery button shows its price in premium; the mechanic's free fuel page opens on its button.
        Host.SceneSets(typeof(DeliveryButtonGroup), "button", "currency", CurrencyType.Premium);
        Host.SceneStartsInactive(typeof(MechanicPane), "freeFuelGroup");
        // The shop's currency pages each hold 2 item slots (and the info bar's back button is a menu button, whose action
        // the shop names); a page list spawns its dots from a prefab. The lootbox page
        // spawns its items (and the lootbox window its cards and drops, the daily panes their items) from prefabs; a
        // lootbox item's button has a colour for each of the 3 currencies. Labels that show a number hold its text's id
        // and a place for it.
        Host.SceneHoldsChildren(typeof(ShopPage), typeof(ShopItem), 2);
        Host.ScenePartHolds(typeof(Menu.PlayerInfo.InfoBar), "backButton", typeof(MenuButton));
        Host.SceneRefersToPrefab(typeof(CompactList), "itemPrefab", "Prefabs/CompactListItem");
        Host.SceneRefersToPrefab(typeof(LootboxShopPage), "shopItemPrefab", "Prefabs/Shop/LootboxShopItem");
        Host.SceneRefersToPrefab(typeof(LootboxShopPage), "specialOfferShopItemPrefab", "Prefabs/Shop/SpecialOfferLootboxShopItem");
        Host.SceneHolds(typeof(LootboxShopItem), "buttonColorSprites", 3);
        Host.SceneSets(typeof(LootboxShopItem), "guaranteedRaresLabel", "localizationParams", new[] { "" });
        Host.SceneSets(typeof(LootboxShopItem), "bonusChanceLabel", "localizationParams", new[] { "" });
        Host.SceneSets(typeof(SpecialOfferLootboxShopItem), "timerDisplay", "localizationId", "lootbox_offer_ends");
        Host.SceneRefersToPrefab(typeof(LootboxUnpackWindow), "hiddenCardPrefab", "Prefabs/Lootbox/HiddenCard");
        Host.SceneRefersToPrefab(typeof(LootboxUnpackWindow), "displayPrefab", "Prefabs/Lootbox/LootboxDropDisplay");
        foreach (string card in new[] { "common", "uncommon", "rare", "epic", "blueprint" })
            Host.SceneRefersToPrefab(typeof(LootboxUnpackWindow), card + "CardPrefab", "Prefabs/Lootbox/" + card + "Card");
        Host.SceneSets(typeof(LootboxUnpackWindow), "improveLabel", "localizationId", "lootbox_improve");
        Host.SceneSets(typeof(LootboxUnpackWindow), "improveLabel", "localizationParams", new[] { "" });
        Host.SceneRefersToPrefab(typeof(DailyRewardsPane), "rewardItemPrefab", "Prefabs/Daily/DailyRewardItem");
        Host.SceneRefersToPrefab(typeof(DailyRewardsPane), "rewardSpecialItemPrefab", "Prefabs/Daily/DailyRewardSpecialItem");
        Host.SceneRefersToPrefab(typeof(DailyRewardsPane), "itemDropPrefab", "Prefabs/Lootbox/LootboxDropDisplay");
        Host.SceneRefersToPrefab(typeof(DailyTasksPane), "taskDisplayPrefab", "Prefabs/Daily/DailyTaskDisplay");
        Host.SceneHolds(typeof(VerticalScrollList), "slots", 1);
        // The versus pane spawns its replay cards, its streak's reward cells and its leaderboard's rows from prefabs; the
        // leaderboard has a tab for each of its three timeframes.
        Host.SceneRefersToPrefab(typeof(VersusPane), "replayItemPrefab", "Prefabs/VersusReplayItem");
        Host.SceneRefersToPrefab(typeof(VersusStreakDisplay), "rewardItemPrefab", "Prefabs/VersusRewardItem");
        Host.SceneRefersToPrefab(typeof(VersusLeaderboardWindow), "leaderboardItemPrefab", "Prefabs/VersusLeaderboardItem");
        // Its loading window is shown only while the player logs in.
        Host.SceneStartsInactive(typeof(VersusPane), "loadingWindow");
        Host.SceneHoldsElements(typeof(VersusLeaderboardWindow), "timeframeButtons", "timeframe",
            VersusLeaderboardWindow.Timeframe.Global, VersusLeaderboardWindow.Timeframe.CurrentWeek, VersusLeaderboardWindow.Timeframe.LastWeek);
        // The social screen's return-favour and ask windows open on their buttons, its check marks and the daily task's
        // done mark start off; so do a friend row's check marks and its "sent" marks.
        foreach (string part in new[] { "returnFavorWindow", "returnAskRequestsWindow", "checkAllFuel", "checkAllPowerBoost",
            "checkAllAskFuel", "checkAllAskPowerBoost", "dailyCompleted" })
            Host.SceneStartsInactive(typeof(SocialRewardsPane), part);
        foreach (string part in new[] { "sendFuelCheckbox", "sendPowerBoostCheckbox", "fuelSentTxt", "powerBoostSentTxt" })
            Host.SceneStartsInactive(typeof(ReturnFavorPlayerBox), part);
        Host.RegisterScene("ProtoRace", typeof(ProtoRace));
        // The race prototype's debug race asset races a stock second car (the player's) against a stock first car, each
        // moving a mock of its own.
        Host.SceneHolds(typeof(ProtoRace), "carMocks", 2);
        Host.SceneSets(typeof(ProtoRace), "debugRaceAsset", "playerCarParams", new CarParams { id = "2" });
        Host.SceneSets(typeof(ProtoRace), "debugRaceAsset", "opponent", new Opponent { carParams = new CarParams { id = "1" } });
        Host.RegisterScene("GameSimulatorGUI", typeof(GameSimulatorGUI));
    }

    public static int Main(string[] args)
    {
        RegisterScenes();
        Host.LoadScene(args.Length > 0 ? args[0] : MenuScene);
        Wait(1f);
        ReportErrors(Console.Error);

        string line;
        while ((line = Console.ReadLine()) != null) {
            if (!Run(line, Console.Out))
                break;
            ReportErrors(Console.Error);
        }
        return 0;
    }

    // Carries out one command line; false once the game has quit.
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;

        switch (words[0]) {
            case "press":
                if (words.Length < 3) {
                    output.WriteLine("usage: press <Component> <Method> [argument]");
                } else {
                    Press(words[1], words[2], words.Length > 3 ? words[3] : null, output);
                    Wait(FrameSeconds);
                }
                return true;
            case "click":
                Host.Click(line.Trim().Substring("click".Length).Trim().Replace("\\n", "\n"));
                Wait(FrameSeconds);
                return true;
            case "wait":
                float seconds;
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    output.WriteLine("usage: wait <seconds>");
                else
                    Wait(seconds);
                return true;
            case "type":
                if (!Host.Type(line.Trim().Substring("type".Length).Trim()))
                    output.WriteLine("no on-screen keyboard is open");
                Wait(FrameSeconds);
                return true;
            case "net":
                if (words.Length < 2 || (words[1] != "on" && words[1] != "off"))
                    output.WriteLine("usage: net off|on");
                else
                    Host.Reachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return true;
            case "show":
                Show(output);
                return true;
            case "quit":
                Host.Quit();
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                return true;
        }
    }

    public static void Wait(float seconds)
    {
        Host.RunFrames(Math.Max(1, (int)Math.Round(seconds / FrameSeconds)), FrameSeconds);
    }

    private static void Press(string typeName, string methodName, string argument, TextWriter output)
    {
        string objectName = null;
        int at = typeName.IndexOf('@');
        if (at >= 0) {
            objectName = typeName.Substring(at + 1);
            typeName = typeName.Substring(0, at);
        }
        int index = -1;
        int hash = typeName.IndexOf('#');
        if (hash >= 0) {
            index = int.Parse(typeName.Substring(hash + 1), CultureInfo.InvariantCulture);
            typeName = typeName.Substring(0, hash);
        }
        Type type = FindType(typeName);
        if (type == null) {
            output.WriteLine("no component type " + typeName);
            return;
        }
        MethodInfo find = typeof(UnityEngine.Object).GetMethod("FindObjectOfType", Type.EmptyTypes).MakeGenericMethod(type);
        object target = index >= 0 ? FindNth(type, index) : objectName == null ? find.Invoke(null, null) : FindNamed(type, objectName);
        if (target == null) {
            output.WriteLine("no active " + typeName);
            return;
        }
        MethodInfo method = FindMethod(type, methodName, argument == null ? 0 : 1);
        if (method == null) {
            output.WriteLine(typeName + " has no method " + methodName);
            return;
        }
        object[] arguments = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
        try {
            Host.Press(() => method.Invoke(target, arguments));
        } catch (TargetInvocationException e) {
            output.WriteLine("error: " + e.InnerException);
        }
    }

    private static Type FindType(string name)
    {
        foreach (Assembly assembly in new[] { typeof(MenuControl).Assembly, typeof(GameObject).Assembly }) {
            foreach (Type type in assembly.GetTypes()) {
                if ((type.Name == name || type.FullName == name) && typeof(Component).IsAssignableFrom(type))
                    return type;
            }
        }
        return null;
    }

    // The active component of that type on an active object of that name.
    private static Component FindNamed(Type type, string objectName)
    {
        foreach (GameObject root in Host.Roots) {
            Component found = FindNamed(root.transform, type, objectName);
            if (found)
                return found;
        }
        return null;
    }

    private static Component FindNamed(Transform transform, Type type, string objectName)
    {
        if (!transform.gameObject.activeInHierarchy)
            return null;
        Component found = transform.gameObject.name == objectName ? Host.FindComponent(transform.gameObject, type) : null;
        for (int i = 0; !found && i < transform.childCount; i++)
            found = FindNamed(transform.GetChild(i), type, objectName);
        return found;
    }

    // The n-th (from 0) active component of that type, in the order show lists the objects.
    private static Component FindNth(Type type, int index)
    {
        var found = new List<Component>();
        foreach (GameObject root in Host.Roots)
            CollectActive(root.transform, type, found);
        return index < found.Count ? found[index] : null;
    }

    private static void CollectActive(Transform transform, Type type, List<Component> found)
    {
        if (!transform.gameObject.activeInHierarchy)
            return;
        Component component = Host.FindComponent(transform.gameObject, type);
        if (component)
            found.Add(component);
        for (int i = 0; i < transform.childCount; i++)
            CollectActive(transform.GetChild(i), type, found);
    }

    private static MethodInfo FindMethod(Type type, string name, int parameterCount)
    {
        for (Type t = type; t != null; t = t.BaseType) {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                if (m.Name == name && m.GetParameters().Length == parameterCount)
                    return m;
            }
        }
        return null;
    }

    private static object Convert(string text, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // The panes, windows and popups (and the info bar) that are active, each with the texts shown inside it.
    public static void Show(TextWriter output)
    {
        output.WriteLine("scene " + Host.ActiveScene);
        foreach (GameObject root in Host.Roots)
            ShowTree(root.transform, output);
        // What the last OnGUI pass drew (the development scenes): "[label]" for a button; a line break shows as \n.
        if (Host.GuiTexts.Count > 0)
            output.WriteLine("GUI: " + string.Join(" | ", Host.GuiTexts).Replace("\n", "\\n"));
    }

    private static readonly string[] sectionTypes = { "Pane", "Window", "Popup", "PopupLevel", "InfoBar" };

    private static void ShowTree(Transform transform, TextWriter output)
    {
        if (!transform.gameObject.activeInHierarchy)
            return;
        string section = SectionName(transform.gameObject);
        if (section != null) {
            var texts = new List<string>();
            CollectTexts(transform, "", texts, true);
            output.WriteLine(section + ": " + string.Join(" | ", texts));
        }
        for (int i = 0; i < transform.childCount; i++)
            ShowTree(transform.GetChild(i), output);
    }

    private static string SectionName(GameObject go)
    {
        foreach (string name in sectionTypes) {
            Type type = FindType(name);
            Component c = type == null ? null : Host.FindComponent(go, type);
            if (c)
                return name + " " + (c.GetType().Name == name ? go.name : c.GetType().Name);
        }
        return null;
    }

    private static void CollectTexts(Transform transform, string path, List<string> texts, bool top)
    {
        if (!transform.gameObject.activeInHierarchy || (!top && SectionName(transform.gameObject) != null))
            return;
        var mesh = (TextMesh)Host.FindComponent(transform.gameObject, typeof(TextMesh));
        if (mesh && !string.IsNullOrEmpty(mesh.text))
            texts.Add(path + "=" + mesh.text);
        var tmp = (TMPro.TMP_Text)Host.FindComponent(transform.gameObject, typeof(TMPro.TMP_Text));
        if (tmp && !string.IsNullOrEmpty(tmp.text))
            texts.Add(path + "=" + tmp.text);
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            CollectTexts(child, top ? child.name : path + "/" + child.name, texts, false);
        }
    }

    private static void ReportErrors(TextWriter output)
    {
        foreach (Exception e in Host.Errors)
            output.WriteLine("error: " + e.Message);
        Host.ClearErrors();
    }
}
