using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The in-game scene: one test per feature, driven as a player would, then the rules they rest on.
/// </summary>
public class InGameTests : GameTest
{
	// The screen point at the centre of a grid cell.
	static Vector3 Cell(int row, int col)
	{
		return new Vector3(25 + 70 * col + 35, 61 + 70 * row + 35, 0);
	}

	static void Press(string path)
	{
		Host.Send(Play.Find(path), "pressUp");
	}

	static string SpriteOf(string path)
	{
		return Play.Find(path).GetComponents<SpriteRenderer>()[0].sprite.name;
	}

	// The scene's result banners are blank until the result screen hides one.
	static bool Hidden(string name)
	{
		return Host.Objects.Any(o => o.name == name && !o.activeSelf);
	}

	static GameObject[] Monsters()
	{
		return Host.Objects.Where(o => o.tag == "monster" || o.tag == "boss").ToArray();
	}

	static TowerButton TowerAt(int row, int col)
	{
		Vector3 p = WorldFunction.ScreenPointToWorld(Cell(row, col));
		return All<TowerButton>().SingleOrDefault(t => Vector3.Distance(t.transform.position, p) < 0.01f);
	}

	static Block BlockAt(int row, int col)
	{
		Vector3 p = WorldFunction.ScreenPointToWorld(new Vector3(25 + 70 * col, 61 + 70 * row, 0));
		return All<Block>().Single(b => Vector3.Distance(b.transform.position, p) < 0.01f);
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float end = Time.time + seconds; !done(); Host.Frame())
			if (Time.time > end) return false;
		return true;
	}

	// Opens the picker on an empty cell and takes the tower in that slot.
	static void Build(int row, int col, int slot)
	{
		Host.Tap(Cell(row, col));
		Host.Frame();
		Host.Click(All<TowerCandidate>()[slot].gameObject);
		Host.Run(0.5f);
	}

	// Past the countdown of a level without a popup.
	static void Begin(int level)
	{
		StartLevel(level);
		Host.Run(4);
	}

	// Bombs every wave until the round ends.
	static void BombToTheEnd()
	{
		while (Current.GAME_STATUS == 0 && Time.time < 300)
		{
			Press("prop_1");
			Host.Run(2.1f);
		}
	}

	static List<int[]> Walk(int[][] path)
	{
		int r = path[0][0], c = path[0][1];
		List<int[]> cells = new List<int[]> { new[] { r, c } };
		foreach (int[] step in path.Skip(1))
		{
			Assert.InRange(step[0], 0, 3);
			Assert.True(step[1] > 0);
			for (int k = 0; k < step[1]; k++)
			{
				c += step[0] == 0 ? 1 : step[0] == 2 ? -1 : 0;
				r += step[0] == 1 ? 1 : step[0] == 3 ? -1 : 0;
				cells.Add(new[] { r, c });
			}
		}
		return cells;
	}

	// The grid, paths, blocks, preset towers, base and entrances; money, waves, props, level; the countdown.
	[Theory]
	[InlineData(6)]	// a preset tower
	[InlineData(9)]	// two entrances
	public void StartLaysOutTheLevelAndCountsDown(int level)
	{
		StartLevel(level);
		int l = level - 1;
		foreach (int[][] path in BgData.PATH[l])
			Assert.All(Walk(path), c => Assert.Equal(PubData.CELL_PATH, Current.cells[c[0]][c[1]]));
		int[][] presets = BgData.BLOCKS[l].Where(b => b[3] == 0).ToArray();
		foreach (int[] b in presets)
		{
			Assert.Equal(800 + 10 * b[2], Current.cells[b[0]][b[1]]);
			Assert.NotNull(TowerAt(b[0], b[1]));
		}
		Assert.Equal(presets.Length, All<TowerButton>().Length);
		Assert.Equal(BgData.BLOCKS[l].Length - presets.Length, All<Block>().Length);
		Assert.Equal(All<Block>().Length, Current.BLOCK_COUNT);
		List<int[]> walked = Walk(BgData.PATH[l][0]);
		Vector3 basePos = WorldFunction.ScreenPointToWorld(new Vector3(25 + 70 * walked.Last()[1], 61 + 70 * walked.Last()[0], 0));
		Assert.Equal(basePos, All<TargetHP>().Single().transform.position);
		Assert.Equal(BgData.PATH[l].Length, Host.Objects.Count(o => o.name == "comegate(Clone)"));

		int money = BgData.GAME_INIT[l][1];
		Assert.Equal(money, Current.money);
		Assert.Equal("sprites/public/font_top_" + money / 100, SpriteOf("top/money_0"));
		Assert.Equal("sprites/public/font_top_" + BgData.GAME_INIT[l][2], SpriteOf("top/monster_wave/monster_3"));
		Assert.Equal("sprites/public/fontnumber_3", SpriteOf("prop_2/count_1"));
		Assert.Equal("sprites/public/menu/menu_level_" + level, Play.Find("menu/menu/Panel/bg/level/single").GetComponents<Image>()[0].sprite.name);

		Assert.True(Current.countDown);
		Assert.Single(All<CountDown>());
		Host.Run(4);
		Assert.False(Current.countDown);
		Assert.Empty(All<CountDown>());
		Assert.Empty(Errors());
	}

	// Waves on their timers; monsters walk to the base, each costs 1 HP; at 0 HP the round is lost.
	[Fact]
	public void WavesWalkToTheBaseUntilTheRoundIsLost()
	{
		StartLevel(3);
		float start = MonsterSpawner.startTime;
		Host.Run(start + PubData.GAME_START_TIME - 0.1f - Time.time);
		Assert.Empty(Monsters());
		Host.Run(0.2f);
		Assert.Single(Monsters());
		Assert.Equal(1, Current.WAVES);
		Assert.Equal("sprites/public/font_top_1", SpriteOf("top/monster_wave/monster_1"));

		Assert.True(RunUntil(() => Current.TargetHP < 10, 30));
		Assert.Equal(9, Current.TargetHP);
		Assert.True(RunUntil(() => Current.WAVES == 2, 30));
		float cleared = Time.time;
		Assert.True(RunUntil(() => Monsters().Length > 0, 5));
		Assert.InRange(Time.time - cleared, PubData.WAVE_SEP_TIME - 0.01f, PubData.WAVE_SEP_TIME + 0.1f);

		Assert.True(RunUntil(() => Current.GAME_STATUS != 0, 120));
		Host.Frame();
		Assert.Equal(1, Current.GAME_STATUS);
		Assert.Equal(0, Current.TargetHP);
		Assert.True(Play.Find("finish/body/f_fail").activeInHierarchy);
		Assert.False(Play.Find("finish/body/f_win").activeSelf);
		Assert.Empty(Errors());

		Host.Click(Play.Find("finish/body/f_win/next"));	// hidden with the win's body: nothing happens
		Host.Click(Play.Find("finish/body/f_fail/retry"));
		Host.Run(0.2f);
		Assert.Equal(new[] { "game_load", "ingame", "loading", "game_load", "ingame" }, Host.LoadedScenes);
		Assert.Equal(10, Current.TargetHP);
	}

	// A boss at the base costs 10 HP.
	[Theory]
	[InlineData(0)]
	[InlineData(2)]	// a boss entry that waits 2 s into its wave
	public void BossAtTheBaseCostsTen(int delay)
	{
		float[] entry = MonsterData.ENTER[9][0][0];
		entry[0] = delay;
		try
		{
			Begin(10);
			Press("prop_0");
			Assert.True(RunUntil(() => MonsterSpawner.boss != null, 10));
			Assert.True(Time.time - MonsterSpawner.startTime >= delay);
		}
		finally
		{
			entry[0] = 0;
		}
		Assert.Equal(11, Current.TargetHP);
		// A boss walks 70 / 8 px a second: it is set down at the base rather than walked there for minutes.
		MonsterSpawner.boss.transform.position = All<TargetHP>()[0].transform.position + new Vector3(0.35f, 0.15f, 0);
		Host.Run(0.1f);
		Assert.Equal(1, Current.TargetHP);
		Assert.True(MonsterSpawner.boss == null);
		Assert.Equal(0, Current.GAME_STATUS);
	}

	// Tap an empty cell, take a tower: built and charged; a path cell gets the forbidden marker.
	[Fact]
	public void TappingACellBuildsTheChosenTower()
	{
		Begin(3);
		Build(2, 4, 1);
		Assert.Equal(420 - TowerType.TOWERS[1][0][0], Current.money);
		Assert.Equal(810, Current.cells[2][4]);
		Assert.NotNull(TowerAt(2, 4));
		Build(2, 5, 0);
		Assert.Equal(800, Current.cells[2][5]);
		Assert.Equal(2, All<TowerButton>().Length);

		Host.Tap(Cell(0, 0));
		Assert.Single(Host.Objects, o => o.name == "forbidden(Clone)");
		Assert.Empty(All<Candidates>());
		Assert.Empty(Errors());
	}

	// The random tower costs TOWER_RANDOM_PRICE and becomes one of the level's towers after its animation.
	[Fact]
	public void RandomTowerTurnsIntoALevelTower()
	{
		Begin(11);
		Build(4, 4, 0);
		Assert.Equal(530 - TowerType.TOWER_RANDOM_PRICE, Current.money);
		Assert.Single(All<TowerRandom>());
		Host.Run(1);
		Assert.Empty(All<TowerRandom>());
		Assert.NotNull(TowerAt(4, 4));
		Assert.Contains((Current.cells[4][4] - 800) / 10, TowerData.TOWERS[10].Skip(1));
		Assert.Empty(Errors());
	}

	// The range trigger hands monsters to the gun, which turns and fires; hits slow, kills pay.
	[Fact]
	public void TowersShootSlowAndKillMonsters()
	{
		Begin(5);
		Build(2, 1, 1);
		Build(2, 3, 0);
		int money = Current.money;
		bool slowed = false;
		Assert.True(RunUntil(() =>
		{
			slowed |= Monsters().Any(m => m.transform.Find("nianye").gameObject.activeSelf);
			return Current.money > money;
		}, 15));
		Assert.True(slowed);
		Assert.Equal(money + MonsterType.MONSTERS[0][2], Current.money);
		Assert.NotEqual(0, TowerAt(2, 3).transform.Find("gun").rotation.eulerAngles.z);
		Assert.Empty(Errors());
	}

	// A tapped block becomes the priority target; destroyed, it frees its cells or leaves towers.
	[Fact]
	public void TappedBlocksAreShotAndFreeTheirCellsOrLeaveTowers()
	{
		Begin(5);
		Build(3, 12, 2);
		Build(5, 2, 2);
		Block freed = BlockAt(3, 11), leaving = BlockAt(5, 3);
		int money = Current.money;

		Host.Click(freed.gameObject);
		Assert.Same(freed.GetComponent<Unit>(), Runtime.getInstance().GetPriorityUnit());
		Assert.True(RunUntil(() => freed == null, 3));
		Assert.Equal(PubData.CELL_EMPTY, Current.cells[3][11]);
		Assert.Equal(money + MonsterType.BLOCKS_VALUE[0][4][1], Current.money);

		Host.Click(leaving.gameObject);
		Assert.True(RunUntil(() => leaving == null, 3));
		Host.Frame();
		Assert.Contains(Current.cells[5][3], new[] { 810, 830 });
		Assert.NotNull(TowerAt(5, 3));
		Assert.Equal(1, Current.BLOCK_COUNT);
		Assert.Empty(Errors());
	}

	// A tower's menu upgrades at the next level's price and sells for a refund that frees the cell.
	[Fact]
	public void TowerMenuUpgradesAndSells()
	{
		Begin(3);
		Build(2, 4, 0);
		TowerButton tower = TowerAt(2, 4);
		Host.Click(tower.gameObject);
		Assert.True(tower.transform.Find("update").gameObject.activeSelf);
		Assert.Same(tower, Runtime.getInstance().getTower());
		Host.Frame();
		Host.Click(tower.transform.Find("update").gameObject);
		Assert.Equal(290 - TowerType.TOWERS[0][1][0], Current.money);
		Assert.Equal(TowerType.TOWERS[0][1][4] * 2f / 70 / 6, tower.transform.Find("trigger").localScale.x, 4);
		Assert.False(tower.transform.Find("sell").gameObject.activeSelf);

		Host.Click(tower.gameObject);
		Host.Frame();
		Host.Click(tower.transform.Find("sell").gameObject);
		Host.Frame();
		Assert.Equal(290 - TowerType.TOWERS[0][1][0] + TowerType.TOWERS[0][1][1], Current.money);
		Assert.Equal(PubData.CELL_EMPTY, Current.cells[2][4]);
		Assert.Empty(All<TowerButton>());
		Assert.Empty(Errors());
	}

	// Freeze stops monsters, the bomb kills them, heal adds 1 HP; each use comes off the saved counts.
	[Fact]
	public void PropsFreezeBombAndHeal()
	{
		Begin(3);
		Assert.True(RunUntil(() => Monsters().Length == 3, 10));
		Press("prop_2");
		Host.Run(0.6f);
		Vector3[] at = Monsters().Select(m => m.transform.position).ToArray();
		Host.Run(PubData.PROP_FREEZE_TIME - 0.2f);
		Assert.Equal(at, Monsters().Select(m => m.transform.position));
		Host.Run(0.5f);
		Assert.NotEqual(at, Monsters().Select(m => m.transform.position).Take(3));
		Assert.True(RunUntil(() => Monsters().Length == 4, 3));

		int money = Current.money, alive = Monsters().Length;
		Press("prop_1");
		Host.Run(1.5f);
		Assert.Empty(Monsters());
		Assert.Equal(money + alive * MonsterType.MONSTERS[1][2], Current.money);

		Press("prop_0");
		Host.Run(1.1f);
		Assert.Equal(11, Current.TargetHP);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { Current.PROP_0, Current.PROP_1, Current.PROP_2 });
		Assert.Equal(new[] { 2, 2, 2 }, AppModel.Get().propCounts);
		Assert.Contains("\"propCounts\":[2,2,2]", File.ReadAllText(Application.persistentDataPath + "/model.data"));
		Assert.Empty(Errors());
	}

	// A bomb that goes off in the frame a monster appears kills it with the others; the next wave comes.
	[Fact]
	public void BombInTheFrameAMonsterAppearsKillsItToo()
	{
		Begin(3);
		Assert.True(RunUntil(() => Monsters().Length == 2, 10));
		Press("prop_1");
		Host.Run(1.32f);
		int money = Current.money, alive = Monsters().Length;
		MonsterSpawner.startTime -= 100;	// the wave's next monster falls due in the bomb's frame
		Host.Frame();
		Assert.Empty(Monsters());
		Assert.Equal(money + (alive + 1) * MonsterType.MONSTERS[1][2], Current.money);
		Assert.True(RunUntil(() => Current.WAVES == 2, 5));
		Assert.Empty(Errors());
	}

	// With none left, the shop opens and the game pauses; a purchase there shows in the counts.
	[Fact]
	public void EmptyPropOpensTheShop()
	{
		AppModel.Get().propCounts[0] = 0;
		Begin(3);
		Press("prop_0");
		Host.Frame();
		Assert.True(Play.Find("shop").activeSelf);
		Assert.True(Current.popup);
		Assert.True(Current.GAME_PAUSE);

		Host.Run(0.3f);
		Host.Click(Play.Find("shop/contentPanel/propCell(Clone)"));
		Assert.Equal(new[] { 1, 50 }, new[] { Current.PROP_0, AppModel.Get().gems });
		Host.Click(Play.Find("shop/panel/close"));
		Host.Run(0.3f);
		Assert.False(Current.popup || Play.Find("shop").activeSelf);
		Assert.Empty(Errors());
	}

	// Props wait for the countdown, and a use runs out before the next one starts.
	[Fact]
	public void PropsWaitForTheCountdownAndTheirOwnEnd()
	{
		StartLevel(3);
		Press("prop_0");
		Assert.Equal(3, Current.PROP_0);
		Host.Run(4);
		Press("prop_0");
		Press("prop_0");
		Host.Run(3.6f);
		Press("prop_0");
		Assert.Equal(1, Current.PROP_0);
		Assert.Equal(1, AppModel.Get().propCounts[0]);
	}

	// Pause, 2x speed, and the menu with resume, restart and exit.
	[Fact]
	public void PauseSpeedAndMenu()
	{
		Begin(3);
		Press("top/pausebutton");
		Assert.True(Current.GAME_PAUSE);
		Assert.True(Play.Find("top/pausing").activeSelf);
		Host.Run(10);
		Assert.Equal(0, Current.WAVES);
		Press("top/pausebutton");
		Assert.False(Current.GAME_PAUSE);

		Press("top/speedbutton");
		Assert.Equal(2, Time.timeScale);
		Press("top/speedbutton");
		Assert.Equal(1, Time.timeScale);

		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.True(Current.popup);
		Assert.True(Current.GAME_PAUSE);
		Host.Tap(Cell(2, 4));
		Host.Frame();
		Assert.Empty(All<Candidates>());
		Host.Send(Play.Find("menu/menu/Panel"), "resumegame");
		Host.Frame();
		Assert.False(Current.popup);
		Assert.False(Current.GAME_PAUSE);

		Current.money = 0;
		Press("top/menubutton");
		Host.Send(Play.Find("menu/menu/Panel"), "restartgame");
		Host.Run(0.1f);
		Assert.Equal(new[] { "game_load", "ingame", "loading", "game_load", "ingame" }, Host.LoadedScenes);
		Assert.Equal(420, Current.money);
		Host.Run(4);
		Press("top/menubutton");
		Host.Send(Play.Find("menu/menu/Panel"), "exit");
		Host.Frame();
		Assert.Equal("UI", Host.LoadedScenes.Last());
		Assert.Empty(Errors());
	}

	// The last wave cleared opens the result with the task's result and the trophy, and leads on.
	[Theory]
	[InlineData(3, true, false, true)]	// blocks cleared
	[InlineData(3, false, true, false)]	// blocks left, the base hit
	[InlineData(10, false, false, true)]	// the boss beaten
	public void ClearingTheLastWaveWins(int level, bool clearBlocks, bool letOneIn, bool tasked)
	{
		AppModel.Get().propCounts[1] = 99;
		Begin(level);
		if (clearBlocks)
		{
			Build(4, 0, 0);
			Build(4, 1, 0);
			foreach (Block b in All<Block>())
			{
				Host.Click(b.gameObject);
				Assert.True(RunUntil(() => b == null, 15));
			}
		}
		if (letOneIn) Assert.True(RunUntil(() => Current.TargetHP < 10, 30));
		BombToTheEnd();
		Host.Frame();

		Assert.Equal(2, Current.GAME_STATUS);
		Assert.Equal(tasked, Current.taskFinish);
		Assert.False(Play.Find("finish/body/f_fail").activeSelf);
		Assert.Equal(tasked, Hidden("f_win_untask"));
		Assert.Equal(!tasked, Hidden("f_win_tasked"));
		Assert.Equal(letOneIn, All<SpriteRenderer>().Any(r => r.sprite != null && r.sprite.name == "sprites/public/finish/f_win_copper"));
		Assert.Equal("sprites/public/finish/f_win_num_" + (level < 10 ? level : level / 10), SpriteOf("finish/body/f_win/f_win_level_bg/f_win_num_0"));
		Assert.Empty(Errors());

		Host.Frame();
		Host.Click(Play.Find("finish/body/f_win/next"));
		Host.Run(0.1f);
		Assert.Equal(level, Current.level);
		Assert.Equal("ingame", Host.LoadedScenes.Last());
		Assert.True(AppModel.Get().levels[level - 1].finished);
		Assert.Equal(tasked, AppModel.Get().levels[level - 1].taskFinished);
	}

	// On a collect-task level the bonus falls onto the path in its wave; caught, it finishes the task.
	[Fact]
	public void FallingBonusCaughtFinishesTheTask()
	{
		Host.Seed(39);	// the bonus falls in wave 1, 3 s in
		Begin(8);
		Assert.True(RunUntil(() => All<FallDownClick>().Length > 0, 15));
		Assert.Equal(1, Current.WAVES);
		GameObject fall = All<FallDownClick>()[0].gameObject;
		Host.Run(1);
		Vector3 at = WorldFunction.WorldToScreenPoint(fall.transform.position);
		int[] cell = GameFunction.getCurrentCell(at.x, at.y);
		Assert.Equal(PubData.CELL_PATH, Current.cells[cell[0]][cell[1]]);
		Assert.Equal(Cell(cell[0], cell[1]).y, at.y, 0.01);	// the last step's overshoot is undone

		Host.Tap(at);
		Host.Run(0.6f);
		Assert.True(Current.taskFinish);
		Assert.True(fall == null);
		GameObject popup = All<FallDownClick>().Single().gameObject;
		Host.Tap(Camera.main.WorldToScreenPoint(popup.transform.position));
		Host.Run(0.6f);
		Assert.Empty(All<FallDownClick>());
		Assert.Empty(Errors());
	}

	// Level 1's tutorial builds and upgrades a tower, then the new-tower popup; closing it starts the waves.
	[Fact]
	public void TutorialEndsInTheNewTowerPopup()
	{
		StartLevel(1);
		Assert.True(Current.greenhorn);
		Vector3[] taps = { Cell(2, 4), Cell(3, 4), Cell(2, 4), Cell(3, 4), new Vector3(480, 320, 0) };
		foreach (Vector3 tap in taps)
		{
			Host.Run(1);
			Host.Tap(tap);
		}
		Assert.Equal(400 - TowerType.TOWERS[0][0][0] - TowerType.TOWERS[0][1][0], Current.money);
		Assert.Equal(800, Current.cells[2][4]);
		Assert.Equal(TowerType.TOWERS[0][1][4] * 2f / 70 / 6, TowerAt(2, 4).transform.Find("trigger").localScale.x, 4);
		Assert.False(MonsterSpawner.start);
		Host.Run(1.1f);
		Assert.False(Current.greenhorn);
		Assert.Empty(All<GreenHorn>());
		Assert.Single(All<NewTowerController>());

		Host.Send(Play.Find("newTower(Clone)/close"), "close");
		Host.Run(PubData.GAME_START_TIME + 1);
		Assert.Empty(All<NewTowerController>());
		Assert.Equal(1, Current.WAVES);
		Assert.NotEmpty(Monsters());
		Assert.Empty(Errors());
	}

	// A level that brings a new tower shows it first; the waves wait until the popup is closed.
	[Fact]
	public void NewTowerPopupHoldsTheWaves()
	{
		StartLevel(2);
		Text title = Play.Find("newTower(Clone)/Canvas/Panel/title").GetComponents<Text>()[0];
		Assert.Equal(GameText.NEW_TOWER[PubData.NEW_TOWER_ICON[1]][0], title.text);
		Host.Run(15);
		Assert.False(MonsterSpawner.start);
		Assert.Empty(All<CountDown>());
		Assert.Empty(Monsters());

		Host.Send(Play.Find("newTower(Clone)/close"), "close");
		Host.Run(1);
		Assert.Empty(All<NewTowerController>());
		Assert.Single(All<CountDown>());
		Host.Run(PubData.GAME_START_TIME);
		Assert.Equal(1, Current.WAVES);
		Assert.Empty(Errors());
	}

	// A restart during a freeze leaves no freeze behind; the new round sends its waves.
	[Fact]
	public void RestartDuringAFreezeStillSendsWaves()
	{
		Begin(3);
		Press("prop_2");
		Host.Run(1);
		Host.Send(Play.Find("menu/menu/Panel"), "restartgame");
		Host.Run(0.1f);
		Assert.True(RunUntil(() => Monsters().Length > 0, 15));
		Assert.Equal(1, Current.WAVES);
	}

	// A second bonus falls in its own wave, also beside the first in one wave; both land and are caught.
	[Theory]
	[InlineData(49)]	// the second bonus in wave 1, the first in wave 2
	[InlineData(28)]	// both in wave 2
	public void BothFallingBonusesLandAndAreCaught(int seed)
	{
		Host.Seed(seed);
		Begin(8);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(RunUntil(() => All<FallDownClick>().Any(b => b.name != "falldown(Clone)"), 60));
			Host.Run(1);
			GameObject fall = All<FallDownClick>().First(b => b.name != "falldown(Clone)").gameObject;
			Vector3 at = WorldFunction.WorldToScreenPoint(fall.transform.position);
			int[] cell = GameFunction.getCurrentCell(at.x, at.y);
			Assert.Equal(PubData.CELL_PATH, Current.cells[cell[0]][cell[1]]);
			Host.Tap(at);
			Host.Run(0.6f);
			Assert.True(fall == null);
		}
		Assert.Empty(Errors());
	}

	// A win with the base healed past its starting HP is saved as perfect, from either result button.
	[Theory]
	[InlineData("continue")]
	[InlineData("next")]
	public void HealedWinIsPerfect(string button)
	{
		AppModel.Get().propCounts[1] = 99;
		Begin(3);
		Press("prop_0");
		BombToTheEnd();
		Host.Frame();
		Assert.Equal(11, Current.TargetHP);
		Host.Click(Play.Find("finish/body/f_win/" + button));
		Assert.True(AppModel.Get().levels[2].perfected);
	}

	// A tap on any cell of a 2- or 4-cell block marks that block.
	[Theory]
	[InlineData(4, 9, 4, 8)]	// the right cell of a 2-cell block
	[InlineData(5, 11, 4, 10)]	// the far cell of a 4-cell block
	public void TapOnABlocksOtherCellMarksIt(int row, int col, int anchorRow, int anchorCol)
	{
		Begin(6);
		Host.Tap(Cell(row, col));
		Assert.Same(BlockAt(anchorRow, anchorCol).GetComponent<Unit>(), Runtime.getInstance().GetPriorityUnit());
		Assert.DoesNotContain(Host.Objects, o => o.name == "forbidden(Clone)");
	}

	// A tower is built only when its price is at hand.
	[Theory]
	[InlineData(129, false)]
	[InlineData(130, true)]
	public void CandidateBuildsOnlyWhenAffordable(int money, bool built)
	{
		Begin(3);
		Current.money = money;
		Build(2, 4, 0);
		Assert.Equal(built, TowerAt(2, 4) != null);
		Assert.Equal(built ? 0 : money, Current.money);
	}

	// An upgrade needs its price and stops at level 2.
	[Fact]
	public void UpgradeNeedsItsPriceAndStopsAtTheTop()
	{
		Begin(3);
		Build(2, 4, 0);
		TowerButton tower = TowerAt(2, 4);
		GameObject update = tower.transform.Find("update").gameObject;
		Current.money = TowerType.TOWERS[0][1][0] - 1;
		Host.Click(tower.gameObject);
		Host.Frame();
		Host.Click(update);
		Assert.Equal(TowerType.TOWERS[0][1][0] - 1, Current.money);
		Current.money = 1000;
		Host.Click(update);
		for (int i = 0; i < 2; i++)
		{
			Host.Click(tower.gameObject);
			Host.Frame();
			Host.Click(update);
		}
		Assert.Equal(1000 - TowerType.TOWERS[0][1][0] - TowerType.TOWERS[0][2][0], Current.money);
	}

	// The level tables: every path in the grid and on one base, blocks on free cells, HP, entrances.
	[Fact]
	public void LevelLayoutsKeepTheirRules()
	{
		Assert.All(new[] { BgData.PATH.Length, BgData.GAME_INIT.Length, BgData.BLOCKS.Length, TaskData.TASK.Length, MonsterData.ENTER.Length }, n => Assert.Equal(TowerData.TOWERS.Length, n));
		for (int l = 0; l < TowerData.TOWERS.Length; l++)
		{
			Assert.InRange(BgData.PATH[l].Length, 1, 2);
			Assert.Equal(10, BgData.GAME_INIT[l][4]);
			int[,] grid = new int[7, 13];
			List<int[]>[] paths = BgData.PATH[l].Select(Walk).ToArray();
			foreach (int[] c in paths.SelectMany(p => p))
			{
				Assert.True(c[0] >= 0 && c[0] < 7 && c[1] >= 0 && c[1] < 13, "level " + l + " path leaves the grid");
				grid[c[0], c[1]] = 1;
			}
			Assert.All(paths, p => Assert.Equal(paths[0].Last(), p.Last()));
			int[] target = paths[0].Last();
			if (target[0] + 1 < 7) grid[target[0] + 1, target[1]] = 1;
			foreach (int[] b in BgData.BLOCKS[l])
			{
				int size = b[3] == 0 ? 1 : MonsterType.BLOCKS_VALUE[l / 25][b[2]][0];
				int[][] covers = size == 1 ? new[] { new[] { 0, 0 } } : size == 2 ? new[] { new[] { 0, 0 }, new[] { 0, 1 } }
					: new[] { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 } };
				foreach (int[] d in covers)
				{
					int r = b[0] + d[0], c = b[1] + d[1];
					Assert.True(r < 7 && c < 13 && grid[r, c] == 0, "level " + l + " block on cell " + r + "," + c);
					grid[r, c] = 1;
				}
				if (b[3] != 0 && b[4] != 0) Assert.True(b.Length > 5);
			}
			if (l == 0) Assert.Equal(0, grid[2, 4]);
		}
	}

	// The wave and task tables: entries per entrance, every wave filled, bosses 12/13 at once, all task kinds.
	[Fact]
	public void LevelWavesAndTasksKeepTheirRules()
	{
		for (int l = 0; l < TowerData.TOWERS.Length; l++)
		{
			Assert.Equal(BgData.PATH[l].Length, MonsterData.ENTER[l].Length);
			float[][] entries = MonsterData.ENTER[l].SelectMany(p => p).ToArray();
			for (int w = 1; w <= BgData.GAME_INIT[l][2]; w++)
				Assert.Contains(entries, m => m[5] == w);
			Assert.All(entries, m => Assert.InRange(m[5], 0, BgData.GAME_INIT[l][2]));
			float[][] bosses = entries.Where(m => m[5] == 0).ToArray();
			Assert.All(bosses, m => Assert.True((m[3] == 12 || m[3] == 13) && m[0] == 0));
			Assert.Equal(TaskData.TASK[l][0] == 2, bosses.Length > 0);
			if (TaskData.TASK[l][0] == 0) Assert.Contains(BgData.BLOCKS[l], b => b[3] != 0);
		}
		Assert.Equal(new[] { 0, 1, 2 }, TaskData.TASK.Select(t => t[0]).Distinct().OrderBy(k => k));
	}

	// The cell codes the picker reads.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(-1, 1)]
	[InlineData(-2, 1)]
	[InlineData(-99, 1)]
	[InlineData(100, 2)]
	[InlineData(143, 2)]
	[InlineData(799, 2)]
	[InlineData(800, 3)]
	[InlineData(870, 3)]
	[InlineData(-3, -1)]
	[InlineData(99, -1)]
	public void CellCodesGiveTheirKind(int code, int kind)
	{
		Assert.Equal(kind, PubData.getType(code));
	}

	// Taps map to the cell under them, or to none off the grid.
	[Theory]
	[InlineData(25, 61, 0, 0)]
	[InlineData(934, 550, 6, 12)]
	[InlineData(305, 236, 2, 4)]
	[InlineData(24, 100, -1, -1)]
	[InlineData(935, 100, -1, -1)]
	[InlineData(100, 60, -1, -1)]
	[InlineData(100, 551, -1, -1)]
	public void TapsMapToGridCells(int x, int y, int row, int col)
	{
		int[] cell = GameFunction.getCurrentCell(x, y);
		Assert.Equal(row < 0 ? null : new[] { row, col }, cell);
	}
}
