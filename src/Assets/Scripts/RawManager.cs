/*
 * Draws a debug grid of buttons that reload game data from raw sources through the shared
 * GameData.instance singleton. Every button is checked on its own in one call, and a true result
 * from GUIGrid.Button runs the matching loader straight away. The first row loads race groups and
 * map info. The second row loads cars, colors, upgrades, decals, engines and parts. The third row
 * loads shop, level, name, difficulty, credit, starting-currency and versus data. No order is
 * enforced between loaders, so any data a loader depends on has to be loaded by pressing its
 * button first.
 */
using System.Xml.Serialization;
using UnityEngine;

public class RawManager
{
	/// <summary>
	/// startColumn and startRow are grid cells, not pixels. Columns grow to the right from
	/// startColumn and rows grow down from startRow, so the widest row, the second, takes ten
	/// columns.
	/// </summary>
	public static void DrawDebugButtons(int startColumn, int startRow)
	{
		// Clears loaded races only; cars are cleared by the separate button on the next row.
		if (GUIGrid.Button(startColumn, startRow, "Clear races")) {
			GameData.instance.ClearRaces();
		}
		if (GUIGrid.Button(startColumn + 1, startRow, "Get influence\nfrom raw")) {
			GameData.instance.LoadInfluenceRaces();
		}
		if (GUIGrid.Button(startColumn + 2, startRow, "Get boss\nfrom raw")) {
			GameData.instance.LoadBossRaces();
		}
		if (GUIGrid.Button(startColumn + 3, startRow, "Get daily\nfrom raw")) {
			GameData.instance.LoadDailyRaces();
		}
		if (GUIGrid.Button(startColumn + 4, startRow, "Get zone\nfrom raw")) {
			GameData.instance.LoadZoneRaces();
		}
		if (GUIGrid.Button(startColumn + 5, startRow, "Get mod\nfrom raw")) {
			GameData.instance.LoadModifiedRaces();
		}
		if (GUIGrid.Button(startColumn + 6, startRow, "Get master\nfrom raw")) {
			GameData.instance.LoadMasterRaces();
		}
		if (GUIGrid.Button(startColumn + 7, startRow, "Get limit\nfrom raw")) {
			GameData.instance.LoadLimitedRaces();
		}
		if (GUIGrid.Button(startColumn + 8, startRow, "Get mapinfo\nfrom raw")) {
			GameData.instance.LoadMapInfo();
		}

		// The second row mixes the bulk Load All cars action with single loaders for each
		// car-related data set.
		if (GUIGrid.Button(startColumn, startRow + 1, "Load\nAll cars")) {
			GameData.instance.LoadAllCars();
		}
		if (GUIGrid.Button(startColumn + 1, startRow + 1, "Clear cars")) {
			GameData.instance.ClearCars();
		}
		if (GUIGrid.Button(startColumn + 2, startRow + 1, "Get colors\nfrom raw")) {
			GameData.instance.LoadColors();
		}
		if (GUIGrid.Button(startColumn + 3, startRow + 1, "Load cars\nfrom raw")) {
			GameData.instance.LoadCarBases();
		}
		if (GUIGrid.Button(startColumn + 4, startRow + 1, "Load upg\nfrom raw")) {
			GameData.instance.LoadCarUpgrades();
		}
		if (GUIGrid.Button(startColumn + 5, startRow + 1, "Load dec\nfrom raw")) {
			GameData.instance.LoadDecals();
		}
		if (GUIGrid.Button(startColumn + 6, startRow + 1, "Connect dec\nfrom raw")) {
			GameData.instance.LoadDecalConnections();
		}
		if (GUIGrid.Button(startColumn + 7, startRow + 1, "Connect col\nfrom raw")) {
			GameData.instance.LoadColorConnections();
		}
		// One press runs two loaders in a fixed order, engines first and then gears.
		if (GUIGrid.Button(startColumn + 8, startRow + 1, "Get eng\nfrom raw")) {
			GameData.instance.LoadCarEngines();
			GameData.instance.LoadCarGears();
		}
		if (GUIGrid.Button(startColumn + 9, startRow + 1, "Get parts\nfrom raw")) {
			GameData.instance.LoadPartGroups();
		}

		// The third row starts one column in, so the cell at startColumn on this row stays empty.
		if (GUIGrid.Button(startColumn + 1, startRow + 2, "Save shop\nfrom raw")) {
			GameData.instance.LoadAllShopData();
		}
		if (GUIGrid.Button(startColumn + 2, startRow + 2, "Get level\nfrom raw")) {
			GameData.instance.LoadLevels();
		}
		if (GUIGrid.Button(startColumn + 3, startRow + 2, "Get names\nfrom raw")) {
			GameData.instance.LoadNames();
		}
		if (GUIGrid.Button(startColumn + 4, startRow + 2, "Get diff\nfrom raw")) {
			GameData.instance.LoadDifficulties();
		}
		if (GUIGrid.Button(startColumn + 5, startRow + 2, "Get credits\nfrom raw")) {
			GameData.instance.LoadCredits();
		}
		if (GUIGrid.Button(startColumn + 6, startRow + 2, "Get starting c\nfrom raw")) {
			GameData.instance.LoadStartingCurrency();
		}
		if (GUIGrid.Button(startColumn + 7, startRow + 2, "Get versus\nfrom raw")) {
			GameData.instance.LoadAllVersusData();
		}
	}
}
