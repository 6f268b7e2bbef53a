using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 9 to 11: enemies, defences and the end of the game, driven through play's scene.
public class EnemyTests
{
	LevelGen level;

	public EnemyTests()
	{
		Game.Load(1);
		level = LevelGen.instance;
	}

	static Skellington[] Skeletons() { return MinionManager.instance.actors.OfType<Skellington>().ToArray(); }

	// Runs frames, up to S seconds, until done says so.
	static bool WaitFor(float seconds, System.Func<bool> done)
	{
		for (int i = 0; i < seconds * 20 && !done(); i++) Game.Command("wait 0.05");
		return done();
	}

	// An uncovered grave on the viewed depth, as digging into a graveyard leaves it.
	Tile Grave(int x, int y, int skeletons)
	{
		Tile grave = level.fullmap[x, y, level.currentDepth];
		grave.tType = Tile.tileType.GRAVE;
		grave.value = skeletons;
		level.localmap[x, y].ChangeTile(grave);
		return grave;
	}

	[Fact]
	public void Job9_GraveRaisesSkeletonsThatWreckHouses()
	{
		Tile grave = Grave(10, 4, 2);
		Assert.True(WaitFor(11, () => Skeletons().Length == 1));
		Assert.Equal(1, grave.value);
		Skellington skeleton = Skeletons()[0];
		Assert.Equal(new[] { 3, 10, 4 }, new[] { skeleton.health, skeleton.x, skeleton.y });
		Assert.True(skeleton.isEnemy);
		Tile house = level.fullmap[10, 8, 0];
		Assert.True(WaitFor(120, () => house.tType == Tile.tileType.EMPTY));
		Game.Command("wait 0.5");
		string view = Game.View();
		Assert.Contains("08 ,,,,,,,,,,.", view);
		Assert.Contains("Game Over", view);
		Assert.DoesNotContain("Depth:", view);
		Assert.DoesNotContain("Dig", view);
	}

	[Fact]
	public void Job10_TrapsAndSentriesHurtEnemies()
	{
		Tile grave = Grave(3, 3, 1);
		foreach (Tile t in grave.getNeighbours().Where(t => t != null)) MinionManager.instance.placeTrap(t);
		MinionManager.instance.placeSentry(level.fullmap[3, 6, 0]);
		Assert.True(WaitFor(11, () => Skeletons().Length == 1));
		Assert.True(WaitFor(10, () => Skeletons().Length == 0));
		Assert.Contains(MinionManager.instance.actors.OfType<spiketrap>(), t => t.health == 199);
		string view = Game.View();
		Assert.Matches("shot.*spike", view);
		Assert.Contains("Kills: 1", view);
		Assert.Equal(1, StatusIndicator.instance.kills);
		Assert.DoesNotContain("Skellington", view);
	}

	[Fact]
	public void Job11_DeadLordsEndTheGame()
	{
		foreach (int depth in new[] { 5, 10, 15 })
		{
			level.fullmap.Cast<Tile>().Single(t => t.tType == Tile.tileType.BOSS && t.depth == depth).discovered = true;
			Game.Command("wheel -5");
			Assert.True(WaitFor(11, () => Skeletons().Length == depth / 5));
		}
		Assert.Equal(new[] { 15, 15, 15 }, Skeletons().Select(s => s.health));
		Assert.Equal(new[] { spawner.spawntype.GRAVEBOSS, spawner.spawntype.HELLBOSS, spawner.spawntype.CULTBOSS }, Skeletons().Select(s => s.spawntype));
		foreach (Skellington lord in Skeletons()) lord.health = 0;
		Game.Command("wait 0.5");
		string view = Game.View();
		Assert.Contains("Kills: 3", view);
		Assert.Contains("Game Over", view);
		Assert.DoesNotContain("Depth:", view);
	}
}
