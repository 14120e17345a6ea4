using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ToolsTests
{
	// a new engine on a data folder (a copy of a save when given), started as the host starts, up to the title menu
	private static void startGame(string _strData)
	{
		// Null means no exception list is collected for these runs.
		GameRun.startHost(_strData, null);
		EngineHost.Step(120);
	}

	// the simulator's scene, loaded into the running game: its runs are simulated at its start and saved as "simData";
	// each run's pearls add to the money, its distance lies within the distance settings, its pearls within what its
	// areas hold, and one upgrade entry per run
	[Fact]
	public void simulatorSavesItsRunsWithTheMoneySummedUp()
	{
		startGame(GameRun.newDataFolder("tools"));
		Program.run("load " + Scenes.c_strSimulatorScene);
		// The simulator runs its simulations in its start, and two steps are enough to reach it.
		EngineHost.Step(2);

		Simulator simulator = Object.FindObjectsOfType<Simulator>()[0];
		SimulatorData data = SaveLoad.Load<SimulatorData>("simData");
		Assert.NotNull(data);
		Assert.Equal(simulator.m_iRuns, data.m_lRuns.Count);
		Assert.Equal(simulator.m_iRuns, data.m_lUpgrades.Count);

		Vector3 v3Distance = simulator.m_v3Distance;
		List<Vector3> listAreas = simulator.m_lPearlCountPerArea;
		float fMoney = 0f;
		for (int i = 0; i < data.m_lRuns.Count; i++)
		{
			SimulatorRun run = data.m_lRuns[i];
			Assert.Equal(i, run.m_iID);
			Assert.Equal(i, data.m_lUpgrades[i].m_iID);
			float fSkill = simulator.m_acSkillLevel.Evaluate(i);
			// The distance range runs from x + y up to z + y + z times the skill, rounded. For
			// example, with x 100, y 50, z 200 and skill 0.5 it is 150 to 350.
			Assert.InRange(run.m_fDistance, Mathf.Round(v3Distance.x + v3Distance.y), Mathf.Round(v3Distance.z + v3Distance.y + v3Distance.z * fSkill));
			// the area counts from 1 (the distance was rounded after)
			Assert.InRange(run.m_iArea, Mathf.FloorToInt((run.m_fDistance - 0.5f) / simulator.m_fAreaWidth) + 1,
				Mathf.FloorToInt((run.m_fDistance + 0.5f) / simulator.m_fAreaWidth) + 1);
			// each area its own pearls (min + base to base + max), the area the run ends in by the part flown through
			float fAreas = run.m_fDistance / simulator.m_fAreaWidth, fMin = 0f, fMax = 0f;
			// fAreas may be fractional, so the loop also reaches the area the run ends in. For
			// example, distance 250 with width 100 gives 2.5: areas 0 and 1 count in full and area
			// 2 counts half.
			for (int iArea = 0; iArea < fAreas; iArea++)
			{
				// Areas past the end of the list use its last entry.
				Vector3 v3 = listAreas[Mathf.Min(iArea, listAreas.Count - 1)] * Mathf.Min(fAreas - iArea, 1f);
				fMin += v3.x + v3.y;
				fMax += v3.y + v3.z;
			}
			Assert.InRange(run.m_fPearls, Mathf.Floor(fMin), Mathf.Ceil(fMax));
			fMoney += run.m_fPearls;
			// m_fMoney is the running total of the pearls up to and including this run.
			Assert.Equal(fMoney, run.m_fMoney);
		}
	}

	// the debug scene's RewardTester, clicked once: it grants the chest Reward.reward hands out from the same save with
	// the same random numbers (asked directly in a second start from a copy of that save): each item's amount is raised
	// by one, a premium drop raises the premium by its value, a booster goes into the item bar
	[Fact]
	public void rewardTesterGrantsTheChestRewardHandsOut()
	{
		string strData = GameRun.newDataFolder("tools");
		startGame(strData);
		// a player past the tutorial chests: the slot chests by chance
		GameState.Instance.m_iChestTutIndex = 100;
		GameState.save();
		string strCopy = GameRun.newDataFolder("tools");
		Directory.CreateDirectory(strCopy);
		// The save is copied before the debug scene and the reward change it, so the second start
		// begins from the same state.
		File.Copy(SaveLoad.strPathForFile(GameState.getFileName()), Path.Combine(strCopy, GameState.getFileName() + SaveLoad.c_strFileExtension));

		Program.run("load " + Scenes.c_strDebugScene);
		Object.FindObjectsOfType<RewardTester>()[0].m_iValue = 1;
		int[] arBefore = GameState.Instance.m_listShopItemAmountLists.ToArray();
		int iPremiumBefore = GameState.Instance.m_iPremium;
		// The same seed is used for both starts, so Reward.reward draws the same numbers as the
		// tester did.
		Random.seed = 7;
		Program.run("gui TestReward");
		int[] arAfter = GameState.Instance.m_listShopItemAmountLists.ToArray();
		int iPremiumAfter = GameState.Instance.m_iPremium;
		List<ShopItem.ItemID> listItemBar = new List<ShopItem.ItemID>(GameState.Instance.m_lItemBarItems);
		foreach (ItemBarSlot slot in ItemBar.instance.m_arSlots)
		{
			if (slot.shopItem != null)
				listItemBar.Add(slot.shopItem.m_eItemID);
		}

		startGame(strCopy);
		Random.seed = 7;
		Chest chest = Reward.instance.reward();

		Assert.NotEmpty(chest.m_lShopItem);
		int iPremium = 0;
		for (int i = 0; i < arBefore.Length; i++)
		{
			ShopItem.ItemID eItem = (ShopItem.ItemID)i;
			int iCount = chest.m_lShopItem.FindAll(delegate (ShopItem.ItemID e) { return e == eItem; }).Count;
			Assert.True(arBefore[i] + iCount == arAfter[i], eItem + ": " + arBefore[i] + " + " + iCount + " != " + arAfter[i]);
			ShopItem item = ShopItemHandler.instance.siGetShopItem(eItem);
			if (iCount > 0 && item.m_eCategory == ShopItemHandler.Category.PremiumDrop)
				iPremium += iCount * (int)item.fValue;
			if (iCount > 0 && item.m_eCategory == ShopItemHandler.Category.Consumables)
				Assert.Contains(eItem, listItemBar);
		}
		Assert.Equal(iPremiumBefore + iPremium, iPremiumAfter);
	}
}
