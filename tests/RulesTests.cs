/*
 * Checks single rules on a level loaded with Game.Load(1): tile flags by type, neighbour order
 * across stairs, stair links, heat-map costs, gold spending, build bounds and the game-over rule.
 * Every test reads static singletons, so each one reloads in the constructor and the assembly runs
 * tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that play rests on, on a level that LevelGen generated.
public class RulesTests
{
	public RulesTests() { Game.Load(1); }

	[Theory]
	[InlineData(Tile.tileType.SOIL, true, false, false, 3)]
	[InlineData(Tile.tileType.ROCK, true, false, false, 0)]
	[InlineData(Tile.tileType.GRASS, false, false, true, 0)]
	[InlineData(Tile.tileType.EMPTY, false, true, true, 0)]
	[InlineData(Tile.tileType.HOME, false, true, false, 10)]
	[InlineData(Tile.tileType.GRAVE, false, true, false, 0)]
	public void TileTypeSetsItsFlags(Tile.tileType type, bool isBlock, bool walkable, bool buildable, int health)
	{
		// Setting tType on a new Tile is enough to set its flags and health. For example, SOIL
		// becomes a block with 3 health, and HOME becomes walkable with 10.
		Tile t = new Tile();
		t.tType = type;
		Assert.Equal(new object[] { isBlock, walkable, buildable, health }, new object[] { t.isBlock, t.walkable, t.buildable, t.health });
	}

	[Fact]
	public void NeighboursFollowDirectionsAndStairs()
	{
		Tile[,,] map = LevelGen.instance.fullmap;
		Tile entrance = LevelGen.instance.dungeonEntrance;
		// Index 0 is x, y+1, index 3 is x+1, y-1 and index 7 is x-1, y+1. Index 8 is the tile
		// above and index 9 the tile below, so depth 0 has no index 8. The stairs below link back
		// up and have nothing further down.
		Tile[] n = entrance.getNeighbours();
		Assert.Same(map[10, 11, 0], n[0]);
		Assert.Same(map[11, 9, 0], n[3]);
		Assert.Same(map[9, 11, 0], n[7]);
		Assert.Null(n[8]);
		Tile below = n[9];
		Assert.Equal(Tile.tileType.STAIRS, below.tType);
		Assert.Same(entrance, below.getNeighbours()[8]);
		Assert.Null(below.getNeighbours()[9]);
		Assert.Null(map[0, 0, 0].getTileInDirection(5));
	}

	[Fact]
	public void StairsLinkEveryDepthToTheOneAbove()
	{
		Game.Load(43); // draws stairs down onto stairs up and graves unless the depth above is checked
		Tile[,,] map = LevelGen.instance.fullmap;
		for (int d = 1; d < 16; d++)
		{
			Assert.Contains(map.Cast<Tile>(), t => t.depth == d && t.tType == Tile.tileType.STAIRS && map[t.x, t.y, d - 1].tType == Tile.tileType.STAIRSDOWN);
			// On each depth, graves and bosses together always come in multiples of nine.
			Assert.Equal(0, map.Cast<Tile>().Count(t => t.depth == d && (t.tType == Tile.tileType.GRAVE || t.tType == Tile.tileType.BOSS)) % 9);
		}
	}

	[Fact]
	public void HeatMapCostsTenStraightOrStairsAndFourteenDiagonal()
	{
		// A straight step or a stair step costs 10 and a diagonal costs 14. For example, 11 11 on
		// depth 1 is one stair step plus one diagonal: 10 + 14 = 24. A cell the map never reaches
		// keeps 10000.
		int[,,] score = LevelGen.instance.entranceMap.heatScore;
		Assert.Equal(0, score[10, 10, 0]);
		Assert.Equal(10, score[10, 9, 0]);
		Assert.Equal(20, score[10, 8, 0]);
		Assert.Equal(10, score[10, 10, 1]);
		Assert.Equal(24, score[11, 11, 1]);
		Assert.Equal(10000, score[11, 10, 0]); // grass does not carry the entrance map
		Assert.Equal(14, LevelGen.instance.homeMap.heatScore[11, 9, 0]); // but carries the home map
	}

	[Fact]
	public void SpendGoldRefusesMoreThanIsHeld()
	{
		ResourcesManager gold = ResourcesManager.instance;
		// A refused spend leaves gold unchanged, while spending the exact amount held is allowed
		// and leaves 0.
		Assert.False(gold.spendGold(101));
		Assert.Equal(100, gold.gold);
		Assert.True(gold.spendGold(100));
		Assert.Equal(0, gold.gold);
	}

	[Fact]
	public void CanBuildOnlyOnBuildableCellsOfTheMap()
	{
		LevelGen level = LevelGen.instance;
		// Road cells and any x, y or depth outside 0..19, 0..19 and 0..15 cannot be built on.
		Assert.True(level.canBuild(0, 0, 0));
		Assert.False(level.canBuild(10, 9, 0));
		Assert.False(level.canBuild(-1, 0, 0));
		Assert.False(level.canBuild(0, 20, 0));
		Assert.False(level.canBuild(0, 0, 16));
	}

	[Fact]
	public void OnlyTheThreeLordsEndTheGame()
	{
		StatusIndicator status = StatusIndicator.instance;
		// An ordinary death and two of the lords do not end the game, but the third lord does.
		// Kills count all four deaths.
		status.registerDeath(spawner.spawntype.GRAVE);
		status.registerDeath(spawner.spawntype.GRAVEBOSS);
		status.registerDeath(spawner.spawntype.HELLBOSS);
		Assert.False(status.gameOver);
		status.registerDeath(spawner.spawntype.CULTBOSS);
		Assert.True(status.gameOver);
		Assert.Equal(4, status.kills);
	}
}
