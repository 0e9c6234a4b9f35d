// Stand-in for the Unity player: runs the game's scenes on commands read from stdin (see README).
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
        // 2 tiers in the shipped data.
        Host.SceneHolds(typeof(MapPane), "tiers", 2);
        Host.SceneHolds(typeof(MapTierList), "tiers", 2);
        Host.SceneHolds(typeof(MapTierDisplay), "tierIndicators", 2, typeof(SpriteRenderer));
        // 3 races a boss, 3 stars, 5 ranking rows.
        Host.SceneHolds(typeof(CheckboxGroup), "checkboxes", 3);
        Host.SceneHolds(typeof(CheckboxGroup), "checkmarks", 3);
        Host.SceneHolds(typeof(StreetRaceMapItem), "stars", 3);
        Host.SceneHolds(typeof(RankingWindow), "items", 5);
        // 4 race difficulties.
        Host.SceneHolds(typeof(MenuSprites), "difficultySprites", 4);
        Host.PrefabHolds("Prefabs/MapItems/BossRaceMapItem", typeof(BossRaceMapItem), "type", MapItem.Type.RaceBoss);
        Host.PrefabHolds("Prefabs/MapItems/StreetRaceMapItem", typeof(StreetRaceMapItem), "type", MapItem.Type.RaceZone);
        Host.PrefabHolds("Prefabs/MapItems/RankingRaceMapItem", typeof(RankingRaceMapItem), "type", MapItem.Type.RaceInfluence);
        Host.PrefabHolds("Prefabs/MapItems/MechanicItem", typeof(MechanicMapItem), "type", MapItem.Type.Mechanic);
        Host.PrefabHolds("Prefabs/MapItems/VersusMapItem", typeof(VersusMapItem), "type", MapItem.Type.Versus);
        Host.RegisterScene("Race", typeof(RaceControl));
        // 2 cars; the countdown's 3, 2, 1, go; 4 shift button states.
        Host.SceneHolds(typeof(RaceControl), "cars", 2);
        Host.SceneHolds(typeof(RaceCountdown), "countGroups", 4);
        Host.SceneHolds(typeof(ShiftButton), "pressedSprites", 4);
        Host.SceneHolds(typeof(ShiftButton), "releasedSprites", 4);
        Host.SceneHolds(typeof(ShiftButton), "glowSprites", 4);
        // 3 currencies.
        Host.SceneHolds(typeof(MenuSprites), "currencySprites", 3);
        // 5 tiers the stat bounds know.
        Host.SceneHolds(typeof(MenuSprites), "tierIcons", 5);
        Host.SceneHolds(typeof(UpgradePane), "socketDisplays", 3);
        Host.SceneHolds(typeof(QuickUpgradesWindow), "slots", 7);
        Host.SceneHolds(typeof(QuickUpgradesWindow), "dots", 7);
        Host.SceneHolds(typeof(HorizontalScrollList), "slots", 1);
        Host.SceneRefersToPrefab(typeof(SubPartPicker), "subPartDisplayPrefab", "Prefabs/SubPartDisplay");
        Host.SceneSets(typeof(PriceButtonGroup), "premiumButton", "currency", CurrencyType.Premium);
        Host.SceneSets(typeof(PriceButtonGroup), "versusButton", "currency", CurrencyType.Versus);
        Host.SceneSets(typeof(DeliveryButtonGroup), "button", "currency", CurrencyType.Premium);
        Host.SceneStartsInactive(typeof(MechanicPane), "freeFuelGroup");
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
        Host.SceneRefersToPrefab(typeof(VersusPane), "replayItemPrefab", "Prefabs/VersusReplayItem");
        Host.SceneRefersToPrefab(typeof(VersusStreakDisplay), "rewardItemPrefab", "Prefabs/VersusRewardItem");
        Host.SceneRefersToPrefab(typeof(VersusLeaderboardWindow), "leaderboardItemPrefab", "Prefabs/VersusLeaderboardItem");
        Host.SceneStartsInactive(typeof(VersusPane), "loadingWindow");
        Host.SceneStartsInactive(typeof(VersusPane), "fbWindow");
        Host.SceneHoldsElements(typeof(VersusLeaderboardWindow), "timeframeButtons", "timeframe",
            VersusLeaderboardWindow.Timeframe.Global, VersusLeaderboardWindow.Timeframe.CurrentWeek, VersusLeaderboardWindow.Timeframe.LastWeek);
        foreach (string part in new[] { "returnFavorWindow", "returnAskRequestsWindow", "checkAllFuel", "checkAllPowerBoost",
            "checkAllAskFuel", "checkAllAskPowerBoost", "dailyCompleted" })
            Host.SceneStartsInactive(typeof(SocialRewardsPane), part);
        foreach (string part in new[] { "sendFuelCheckbox", "sendPowerBoostCheckbox", "fuelSentTxt", "powerBoostSentTxt" })
            Host.SceneStartsInactive(typeof(ReturnFavorPlayerBox), part);
        Host.RegisterScene("ProtoRace", typeof(ProtoRace));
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
        // Time moves only in whole frames of FrameSeconds, run back to back, and not by the wall
        // clock as in Unity; the count is rounded and is at least one, so 0.5 s runs 30 frames and
        // 0.005 s still runs one.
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

    public static void Show(TextWriter output)
    {
        output.WriteLine("scene " + Host.ActiveScene);
        foreach (GameObject root in Host.Roots)
            ShowTree(root.transform, output);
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
