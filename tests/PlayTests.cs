/*
 * Loads a fresh level with Game.Load(1), drives it with text commands and then checks tiles, gold,
 * actors and the rendered view string. The tests rely on the fixed layout this load produces, such
 * as the entrance stairs at 10 10 with road and home above them. Run sends commands in order,
 * WaitFor advances time in 0.05-second steps until a condition holds, Actors takes a snapshot of
 * MinionManager's actors, and Grave rewrites a tile in both fullmap and localmap. Game state is
 * static, so every test starts by reloading it in the constructor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What a player can do in the game, driven through play's scene and commands as a player would; a
// skeleton, trap or sentry may be set up through the game's own calls instead of a long dig.
public class PlayTests
{
	/// <summary>
	/// Cached after the load. xUnit builds a new PlayTests for each test, so each test reads the
	/// LevelGen.instance of its own load.
	/// </summary>
	LevelGen level;

	public PlayTests()
	{
		Game.Load(1);
		level = LevelGen.instance;
	}

	/// <summary>
	/// Each command goes through Game.Command in order, and the outputs are joined into one string.
	/// The Select is lazy, but string.Concat enumerates it, so every command does run.
	/// </summary>
	static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Game.Command));
	}

	/// <summary>
	/// ToArray takes a snapshot, so the array does not follow later spawns or deaths. Tests call
	/// this again after waiting rather than reusing an old array.
	/// </summary>
	static T[] Actors<T>() { return MinionManager.instance.actors.OfType<T>().ToArray(); }

	// Runs frames, up to S seconds, until done says so.
	static bool WaitFor(float seconds, System.Func<bool> done)
	{
		// Runs at most seconds * 20 steps of 0.05 s. For example, WaitFor(11, ...) runs up to 220
		// waits. The condition is checked before each wait, so a condition that is already true
		// costs no frames.
		for (int i = 0; i < seconds * 20 && !done(); i++) Run("wait 0.05");
		// The condition is checked once more, so the result reflects the state after the last wait
		// and not why the loop ended.
		return done();
	}

	// An uncovered grave on the viewed depth, as digging into a graveyard leaves it.
	Tile Grave(int x, int y, int skeletons)
	{
		// Changes the fullmap tile in place and then hands it to the localmap cell through
		// ChangeTile so the shown cell matches. The value field is the number of skeletons the
		// grave still has to raise, as the later drop from 2 to 1 shows.
		Tile grave = level.fullmap[x, y, level.currentDepth];
		grave.tType = Tile.tileType.GRAVE;
		grave.value = skeletons;
		level.localmap[x, y].ChangeTile(grave);
		return grave;
	}

	[Fact]
	public void StartMakesTheLevel()
	{
		string view = Game.View();
		Assert.Contains("Depth: 0", view);
		Assert.Contains("Gold: 100", view);
		// The map is 20 by 20 cells across 16 depths, numbered 0 to 15.
		Assert.Equal(new[] { 20, 20, 16 }, new[] { 0, 1, 2 }.Select(level.fullmap.GetLength));
		Assert.Equal(Tile.tileType.STAIRSDOWN, level.fullmap[10, 10, 0].tType);
		Assert.Equal(Tile.tileType.ROADTRACK, level.fullmap[10, 9, 0].tType);
		Assert.Equal(Tile.tileType.HOME, level.fullmap[10, 8, 0].tType);
		// A boss appears only on depths 5, 10 and 15, and graves appear from depth 2 down.
		for (int d = 1; d < 16; d++)
		{
			var types = level.fullmap.Cast<Tile>().Where(t => t.depth == d).Select(t => t.tType).ToList();
			Assert.Contains(Tile.tileType.STAIRS, types);
			Assert.Equal(d % 5 == 0, types.Contains(Tile.tileType.BOSS));
			Assert.Equal(d > 1, types.Contains(Tile.tileType.GRAVE));
		}
		Water water = GameObject.Find("Water").GetComponent<Water>();
		// The water object sits outside the 20 by 20 grid, and its x and y map onto the world x
		// and z.
		Assert.True(water.x < 0 || water.y < 0 || water.x >= 20 || water.y >= 20);
		Assert.Equal(new Vector3(water.x, 0, water.y), water.transform.position);
		// The last non-empty line of the view lists the single starting minion on the entrance.
		Assert.Equal("Minion at 10 10, health 5", view.Split('\n').Last(l => l.Length > 0));
	}

	[Fact]
	public void WheelViewsAnotherDepth()
	{
		// A negative wheel value moves down, so -3 goes from depth 0 to depth 3. The tile view and
		// the build placer follow the new depth.
		Run("press Spike", "wheel -3");
		Assert.Equal(3, level.currentDepth);
		Assert.Equal(3, level.localmap[4, 4].tile.depth);
		Assert.Equal(3, BuildMenu.buildPlacer.GetComponent<Actor>().depth);
		Assert.Contains("Depth: 3", Game.View());
		// Wheel steps clamp at the ends: 3 + 5 stops at 0, and 0 - 20 stops at 15.
		Run("wheel 5");
		Assert.Equal(0, level.currentDepth);
		Run("wheel -20");
		Assert.Equal(15, level.currentDepth);
	}

	[Fact]
	public void PanStopsPastTheLimits()
	{
		Run("pan -1 1 10");
		Vector3 p = Camera.main.transform.position;
		// The camera ends within about 0.1 of -7.1 and 10.1, and the view prints those values to
		// one decimal.
		Assert.InRange(p.x, -7.21f, -7f);
		Assert.InRange(p.z, 10f, 10.21f);
		Assert.Contains("Camera: -7.1 10.1", Game.View());
	}

	[Fact]
	public void BuildMenuPicksAModeWithAPreview()
	{
		Run("press Road", "hover 5 5");
		Assert.Equal(BuildMenu.buildMode.ROADTRACK, BuildMenu.currentMode);
		Assert.Contains("Preview roadtrack at 5 5", Game.View());
		Run("press Sentry", "hover 5 6");
		Assert.Contains("Preview sentrygun at 5 6", Game.View());
		// On depth 1, pressing House does nothing and House is not shown, so the earlier sentry
		// mode stays selected.
		Run("wheel -1", "press House");
		Assert.DoesNotContain("House", Game.View());
		Assert.Equal(BuildMenu.buildMode.SENTRY, BuildMenu.currentMode);
		Run("press Dig");
		Assert.Equal(BuildMenu.buildMode.DIG, BuildMenu.currentMode);
		// Dig mode has no placer object.
		Assert.True(BuildMenu.buildPlacer == null);
	}

	[Fact]
	public void PlaceABuildForItsPrice()
	{
		// A house costs the full 100 starting gold and adds a second minion.
		Run("press House", "click 5 5");
		Assert.Equal(Tile.tileType.HOME, level.fullmap[5, 5, 0].tType);
		Assert.Equal(0, ResourcesManager.instance.gold);
		Assert.Equal(2, Actors<Minion>().Length);
		// With no gold left, the tree is not built and the cell stays grass.
		Run("press Tree", "click 6 6");
		Assert.Equal(Tile.tileType.GRASS, level.fullmap[6, 6, 0].tType);
		// The road track at 10 9 is not buildable, so the view reports a refusal.
		Run("click 10 9");
		Assert.Contains("Can't build at 10 9", Game.View());
		ResourcesManager.instance.gold = 50;
		// A spike trap on depth 1 costs 20 gold: 50 - 20 = 30.
		Run("wheel -1", "press Spike", "click 9 9");
		Assert.Equal(Tile.tileType.BUILDING, level.fullmap[9, 9, 1].tType);
		Assert.Equal(30, ResourcesManager.instance.gold);
		Assert.Contains("spiketrap at 9 9", Game.View());
		Run("wheel 1", "press Road", "hover 0 12", "click 0 12", "hover 19 12", "click 19 12"); // 0 12 lies under the menu
		Assert.Equal(Tile.tileType.GRASS, level.fullmap[0, 12, 0].tType);
		Assert.Equal(Tile.tileType.ROADTRACK, level.fullmap[19, 12, 0].tType);
	}

	[Fact]
	public void MarkAndUnmarkBlocksForDigging()
	{
		// In the default dig mode, a click on depth 1 marks the block at 12 10.
		Run("wheel -1", "click 12 10");
		Assert.True(level.fullmap[12, 10, 1].markedForDig);
		Assert.EndsWith(".<.*???????", Game.View().Split('\n').First(l => l.StartsWith("10 ")));
		// A second click on 12 10 clears its mark. Rock at 8 11 and the cell at 9 10 stay
		// unmarked.
		Run("click 12 10", "click 8 11", "click 9 10");
		Assert.False(level.fullmap[12, 10, 1].markedForDig);
		Assert.Equal(Tile.tileType.ROCK, level.fullmap[8, 11, 1].tType);
		Assert.False(level.fullmap[8, 11, 1].markedForDig);
		Assert.False(level.fullmap[9, 10, 1].markedForDig);
	}

	[Fact]
	public void MinionsDigMarksOutForTheirValue()
	{
		Tile gold = level.fullmap[12, 11, 1];
		// This block holds 3, so digging it out raises gold from 100 to 103.
		Assert.Equal(3, gold.value);
		Run("wheel -1", "click 12 11");
		Assert.True(WaitFor(30, () => gold.tType == Tile.tileType.EMPTY));
		Assert.Equal(103, ResourcesManager.instance.gold);
		// Half a second after the dig, the cell beyond it at 13 12 has become discovered.
		Run("wait 0.5");
		Assert.True(level.fullmap[13, 12, 1].discovered);
		Assert.Contains("dig", Game.View());
	}

	[Fact]
	public void TownHousesRiseAndBringGold()
	{
		Tile house = level.fullmap[10, 8, 0];
		Assert.Equal(2, house.value);
		// A tree next to the home raises the house value from 2 to 3 and gives 3 town points.
		Run("press Tree", "click 11 8", "wait 1");
		Assert.Equal(3, house.value);
		Assert.Equal(3f, StatusIndicator.instance.townPoints);
		Assert.Contains("08 ,,,,,,,,,,MT", Game.View());
		Run("wait 21");
		Assert.Equal(81, ResourcesManager.instance.gold);
	}

	[Fact]
	public void GraveRaisesSkeletonsThatWreckHouses()
	{
		// The grave holds two skeletons. The first one appears within 11 seconds, on the grave
		// with 3 health, and leaves 1 in the grave.
		Tile grave = Grave(10, 4, 2);
		Assert.True(WaitFor(11, () => Actors<Skellington>().Length == 1));
		Assert.Equal(1, grave.value);
		Skellington skeleton = Actors<Skellington>()[0];
		Assert.Equal(new[] { 3, 10, 4 }, new[] { skeleton.health, skeleton.x, skeleton.y });
		Assert.True(skeleton.isEnemy);
		Tile house = level.fullmap[10, 8, 0];
		// Once the skeleton wrecks the only house, the view shows Game Over and drops the depth
		// line and the build menu.
		Assert.True(WaitFor(120, () => house.tType == Tile.tileType.EMPTY));
		Run("wait 0.5");
		string view = Game.View();
		Assert.Contains("08 ,,,,,,,,,,.", view);
		Assert.Contains("Game Over", view);
		Assert.DoesNotContain("Depth:", view);
		Assert.DoesNotContain("Dig", view);
	}

	[Fact]
	public void TrapsAndSentriesHurtEnemies()
	{
		Tile grave = Grave(3, 3, 1);
		// Traps go on every non-null neighbour of the grave, so any first step lands on one. The
		// sentry at 3 6 is three cells from the grave.
		foreach (Tile t in grave.getNeighbours().Where(t => t != null)) MinionManager.instance.placeTrap(t);
		MinionManager.instance.placeSentry(level.fullmap[3, 6, 0]);
		Assert.True(WaitFor(11, () => Actors<Skellington>().Length == 1));
		Skellington skeleton = Actors<Skellington>()[0];
		Assert.True(WaitFor(1, () => skeleton.health == 2)); // shot from 3 cells away
		// A trap that hits loses one health point, from 200 to 199 going by this check.
		Assert.True(WaitFor(10, () => Actors<spiketrap>().Any(t => t.health == 199)));
		Assert.InRange(skeleton.health, -1, 0); // the trap's 2 after one or two shots
		Assert.True(WaitFor(1, () => Actors<Skellington>().Length == 0));
		string view = Game.View();
		Assert.Matches("shot.*spike", view);
		Assert.Contains("Kills: 1", view);
		Assert.Equal(1, StatusIndicator.instance.kills);
		Assert.DoesNotContain("Skellington", view);
	}

	[Fact]
	public void DeadLordsEndTheGame()
	{
		// Each pass marks one boss tile discovered and moves the view down five depths. The lords
		// add up, so depth / 5 gives a count of 1, 2 and then 3.
		foreach (int depth in new[] { 5, 10, 15 })
		{
			level.fullmap.Cast<Tile>().Single(t => t.tType == Tile.tileType.BOSS && t.depth == depth).discovered = true;
			Run("wheel -5");
			Assert.True(WaitFor(11, () => Actors<Skellington>().Length == depth / 5));
		}
		// Each lord has 15 health, and they spawn in depth order: grave, hell, then cult.
		Assert.Equal(new[] { 15, 15, 15 }, Actors<Skellington>().Select(s => s.health));
		Assert.Equal(new[] { spawner.spawntype.GRAVEBOSS, spawner.spawntype.HELLBOSS, spawner.spawntype.CULTBOSS }, Actors<Skellington>().Select(s => s.spawntype));
		// Health is set to 0 directly, and the half-second wait lets the game register each death.
		foreach (Skellington lord in Actors<Skellington>()) lord.health = 0;
		Run("wait 0.5");
		string view = Game.View();
		Assert.Contains("Kills: 3", view);
		Assert.Contains("Game Over", view);
		Assert.DoesNotContain("Depth:", view);
	}
}
