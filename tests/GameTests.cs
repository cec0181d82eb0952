/*
 * xUnit tests that play the game through Host.Do commands. They check positions, energy, texts and
 * saved rankings through Engine.objects, GameObject.Find, PlayerPrefs and the MenuTests helpers.
 * The engine's state is static and shared. Every test first calls Play, which goes through
 * MenuTests.Start, clicks a mode button and may clear the field, so that each test does not
 * inherit the previous field. Put, Lose and Eat place prefab copies on or beside the player and
 * then wait five frames, long enough for contacts to fire.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Set by Play and used by Put, Lose, Eat and the asserts.
    /// </summary>
    GameObject player;
    playerMove move;

    // Starts a game from the menu; with clear, the field holds only the player and its edges.
    void Play(string button, bool clear = true, bool fast = false)
    {
        MenuTests.Start();
        // Flips isSlowToggle once, before the mode button is clicked.
        if (fast) Host.Do("toggle isSlowToggle");
        Host.Do("click " + button);
        player = GameObject.Find("player");
        move = player.GetComponent<playerMove>();
        if (!clear) return;
        // Destroy only queues the objects, and the Step below removes them. The edges stay because
        // Tagged leaves them out.
        foreach (GameObject obj in Tagged("enemy").Concat(Tagged("wall")).Concat(Tagged("apple"))) MonoBehaviour.Destroy(obj);
        Engine.Step();
    }

    // The copies of a prefab, leaving out the field's edges.
    static List<GameObject> Tagged(string tag) => Engine.objects.Where(o => o.CompareTag(tag) && o.name.EndsWith("(Clone)")).ToList();

    static void Place(GameObject obj, float x, float y) => obj.transform.position = new Vector3(x, y, 0);

    /// <summary>
    /// The copy is placed relative to the player, and the rotation is ignored by the stub.
    /// </summary>
    GameObject Put(GameObject prefab, float dx, float dy) =>
        MonoBehaviour.Instantiate(prefab, player.transform.position + new Vector3(dx, dy, 0), new Quaternion());

    // An enemy touches the player; the game-over panel's note is returned.
    string Lose()
    {
        // An offset of (0, 0) makes the enemy's box overlap the player's at once.
        Put(move.enemy, 0, 0);
        Host.Do("wait 0.1");
        return MenuTests.Text("noteTxt");
    }

    void Eat()
    {
        Put(move.apple, 0, 0);
        Host.Do("wait 0.1");
    }

    [Fact]
    public void FieldIsSetUpForTheModeAndScreen()
    {
        Play("easyBth", false);
        // Tagged keeps creation order, so the x values are checked in spawn order.
        Assert.Equal(new[] { -2.5f, -2f, -1.5f, -1f, -0.5f }, Tagged("enemy").Select(e => e.transform.position.x));
        Assert.All(Tagged("enemy"), e => Assert.Equal(4f, e.transform.position.y));
        Assert.Equal(15, Tagged("wall").Count);
        Assert.Equal(3, Tagged("apple").Count);
        Assert.All(Tagged("wall").Concat(Tagged("apple")), o =>
        {
            // These ranges lie inside the edges' inner faces at x ±2.85, y -5.05 and y 4.65.
            Assert.InRange(o.transform.position.x, -2.6f, 2.6f);
            Assert.InRange(o.transform.position.y, -4.6f, 4.2f);
        });
        Assert.Equal(5f, Camera.main.orthographicSize);

        MenuTests.Start();
        // Set after MenuTests.Start so the run scene built by the click sees it. The expected
        // camera size is 5 × 2340 / 1920 ≈ 6.094.
        Screen.height = 2340;
        Host.Do("click hardBth");
        Assert.Equal((11, 5, 1), (Tagged("enemy").Count, Tagged("wall").Count, Tagged("apple").Count));
        Assert.Equal(5 * 2340 / 1920f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void ArrowsAndSwipesMoveThePlayerAndWallsStopIt()
    {
        Play("easyBth");
        Host.Do("key right");
        Host.Do("wait 1");
        Assert.Equal(1.6f, player.transform.position.x, 2);
        Host.Do("key none");
        Host.Do("swipe up");
        float x = player.transform.position.x;
        Host.Do("wait 1");
        // Swiping up must leave x where it was.
        Assert.Equal(x, player.transform.position.x);
        Assert.InRange(player.transform.position.y, -1.5f, -1.3f);
        GameObject wall = Put(move.wall, 0, 1);
        Host.Do("wait 1");
        // The boxes touch when their centres are (0.4 + 0.5) / 2 = 0.45 apart, so the player stops
        // just short of the wall.
        Assert.InRange(wall.transform.position.y - player.transform.position.y, 0.45f, 0.5f);
        Host.Do("key down");
        Host.Do("wait 3");
        // The bottom edge holds the player's centre at -5.55 + 0.5 + 0.2 = -4.85.
        Assert.InRange(player.transform.position.y, -4.85f, -4.8f);
        Assert.Equal(4, move.energyNum);
    }

    [Fact]
    public void FlashSpendsEnergyToJumpWithinTheField()
    {
        Play("easyBth");
        Host.Do("space");
        Assert.Equal((0f, -3f), (player.transform.position.x, player.transform.position.y));
        Assert.Equal(4, move.energyNum);
        Host.Do("key up");
        Host.Do("space");
        // It ends just under 4.45, the highest centre the top edge allows.
        Assert.Equal(4.4f, player.transform.position.y, 1);
        Assert.Equal(3, move.energyNum);
        Host.Do("key none");
        Host.Do("swipe left");
        Host.Do("tap");
        // -2.65 is the furthest left the left edge allows.
        Assert.Equal(-2.6f, player.transform.position.x, 1);
        Assert.Equal(2, move.energyNum);
        move.energyNum = 0;
        Host.Do("swipe right");
        Host.Do("tap");
        Host.Do("space");
        Assert.InRange(player.transform.position.x, -2.5f, -2.3f);
    }

    [Fact]
    public void EnergyComesBackEveryThreeSecondsUpToFour()
    {
        Play("easyBth");
        move.energyNum = 2;
        // At 0.02 s a frame this is 155 frames.
        Host.Do("wait 3.1");
        Assert.Equal(3, move.energyNum);
        // EnergyPanel's child count is checked against energyNum.
        Assert.Equal(3, GameObject.Find("EnergyPanel").transform.childCount);
        Host.Do("wait 6");
        Assert.Equal(4, move.energyNum);
        Assert.Equal(4, GameObject.Find("EnergyPanel").transform.childCount);
        Assert.StartsWith("时间9.", MenuTests.Text("TimePanel"));
        Assert.Equal("分数0", MenuTests.Text("ScorePanel"));
    }

    [Fact]
    public void ApplesScoreGiveEnergyAndRespawn()
    {
        Play("easyBth");
        move.energyNum = 3;
        Eat();
        Assert.Equal(4, move.energyNum);
        Assert.Single(Tagged("apple"));
        Place(Tagged("apple")[0], 2, 2);
        Eat();
        Assert.Equal(4, move.energyNum);
        Assert.Equal(2, Tagged("apple").Count);
        Assert.Equal("分数2", MenuTests.Text("ScorePanel"));
    }

    [Fact]
    public void EnemiesChaseAtTheMenuSpeedAndTurnWhenBlocked()
    {
        Play("easyBth", false, true);
        // Each wait frame is now 0.01 s, so "wait 0.1" runs 10 frames. Physics still moves bodies
        // by the fixed 0.02 s per frame.
        Time.deltaTime = 0.01f;
        foreach (GameObject obj in Tagged("wall").Concat(Tagged("apple"))) MonoBehaviour.Destroy(obj);
        Place(player, 2.5f, 4.3f);
        Host.Do("wait 0.1");
        List<GameObject> enemies = Tagged("enemy");
        // Indices follow spawn order, as in the first test.
        Assert.Equal(2f, enemies[4].GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(2f, enemies[0].GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(0f, enemies[0].GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void EnemyBlockedByAWallTurnsTowardThePlayerBelow()
    {
        Play("easyBth");
        Place(player, 2.5f, 3);
        // With the player at (2.5, 3), the enemy sits at (-2.5, 4) and the wall 0.7 to its right.
        // The boxes meet at 0.45 apart, so the enemy is blocked after 0.25.
        GameObject enemy = Put(move.enemy, -5, 1);
        Put(move.wall, -4.3f, 1);
        Host.Do("wait 0.1");
        Vector2 velocity = enemy.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(0f, velocity.x);
        Assert.Equal(-1.2f, velocity.y, 3);
    }

    [Fact]
    public void GameOverShowsTheScoreModeRecordAndNote()
    {
        Play("easyBth");
        Eat();
        Assert.Equal("做人，不能太贪。", Lose());
        Assert.Equal("1", MenuTests.Text("scoreTxt"));
        Assert.Equal("简单休闲", MenuTests.Text("moshiTxt"));
        Assert.Equal("新纪录！", MenuTests.Text("newRecord"));
        // The table holds four lines, each a score and a time with two decimals. The new entry
        // fills the first line.
        Assert.Matches(@"^1 0\.\d\ds\n0 0\.0s\n0 0\.0s\n0 0\.0s\n$", PlayerPrefs.GetString("简单休闲"));
    }

    [Fact]
    public void ReturnShowsTheRankingAndAgainOrStartPlaysTheSameMode()
    {
        Play("hardBth");
        Eat();
        Lose();
        // Clicking againBth must rebuild the hard field with 11 enemies.
        Host.Do("click againBth");
        Assert.Equal(11, Tagged("enemy").Count);
        Play("hardBth", true, true);
        Eat();
        Lose();
        Assert.Equal("困难修仙", MenuTests.Text("moshiTxt"));
        Host.Do("click returnBth");
        Host.Do("click paihangBth");
        Assert.StartsWith("1 ", MenuTests.Text("困难修仙"));
        Host.Do("click startBth");
        Assert.Equal("run", Engine.sceneName);
        Assert.Equal(11, Tagged("enemy").Count);
    }

    /// <summary>
    /// A score of 0 is inserted at its rank in the first table, pushing the last "0 9.00s" line
    /// out. It does not rank in the full table of fives, which stays as it is.
    /// </summary>
    [Theory]
    [InlineData("3 1.00s\n1 1.00s\n0 9.00s\n0 9.00s\n", @"^3 1\.00s\n1 1\.00s\n0 0\.\d\ds\n0 9\.00s\n$")]
    [InlineData("5 1.00s\n5 1.00s\n5 1.00s\n5 1.00s\n", @"^(5 1\.00s\n){4}$")]
    public void RankingTakesAnEntryAtItsRankOrLeavesTheTable(string table, string after)
    {
        Play("easyBth");
        PlayerPrefs.SetString("简单休闲", table);
        Lose();
        Assert.Matches(after, PlayerPrefs.GetString("简单休闲"));
        // In neither case is a record shown.
        Assert.Equal("", MenuTests.Text("newRecord"));
    }

    [Fact]
    public void LaterNotesOverrideEarlierOnes()
    {
        Play("easyBth");
        // This places the player in the bottom-left corner before it loses.
        Place(player, -2.6f, -4.8f);
        Assert.Equal("躲在角落的我瑟瑟发抖~", Lose());
        Play("easyBth");
        // A wall beside the player and no energy left give a different note.
        Put(move.wall, 1, 0);
        move.energyNum = 0;
        Assert.Equal("留个黄方块总是好的", Lose());
        Play("easyBth");
        // One energy is spent on a jump upward just before the loss.
        move.energyNum = 1;
        Host.Do("key up");
        Host.Do("space");
        Assert.Equal("闪现送人头，礼轻情意重", Lose());
    }
}
