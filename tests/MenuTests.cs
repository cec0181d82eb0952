/*
 * Tests the start menu by simulating runs through Engine and Host. Each test calls Start for a
 * fresh temporary PlayerPrefs file, uses Host.Do to send clicks and toggles to named objects, and
 * uses Engine.Step to advance. It then checks PlayerPrefs, the dataSave on "dataObject", which
 * panel clones exist, and the loaded scene name. Calling Engine.Reset again with the same path
 * begins a second run over the saved values.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// Expected saved ranking text for a mode with no scores: four lines, each "0 0.0s".
    /// </summary>
    internal const string Empty = "0 0.0s\n0 0.0s\n0 0.0s\n0 0.0s\n";
    static string prefs;

    // A first start, with its own PlayerPrefs file.
    internal static void Start()
    {
        // A new Guid per call gives each test its own file, so no test sees values saved by
        // another.
        prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Engine.Reset(prefs, 1);
        Host.Setup();
    }

    /// <summary>
    /// Looked up again on every access, so comparing two results with Assert.Same shows whether the
    /// same object survived a scene load.
    /// </summary>
    internal static dataSave Data => GameObject.Find("dataObject").GetComponent<dataSave>();

    internal static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void FirstStartSeedsRankingsAndSavesSlow()
    {
        Start();
        foreach (string mode in new[] { "简单休闲", "困难修仙", "简单修仙", "困难休闲" }) Assert.Equal(Empty, PlayerPrefs.GetString(mode));
        Assert.Equal(1, PlayerPrefs.GetInt("isInit"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSlow"));
        dataSave data = Data;
        Assert.False(data.isHelpNow || data.isPaiHangNow);
        SceneManager.LoadScene("start");
        // Steps until Step returns false, so the reload of "start" has been processed before the
        // check.
        while (Engine.Step()) { }
        Assert.Same(data, Data);
    }

    [Fact]
    public void SpeedToggleIsSavedForTheNextRun()
    {
        Start();
        Host.Do("toggle isSlowToggle");
        // Turning the toggle off gives speed 100 and saves isSlow as 0; turning it back on gives
        // 60 and 1.
        Assert.Equal(100, Data.enemySpeed);
        Assert.Equal(0, PlayerPrefs.GetInt("isSlow"));
        Engine.Reset(prefs, 1);
        Host.Setup();
        Assert.Equal(100, Data.enemySpeed);
        Assert.False(GameObject.Find("isSlowToggle").GetComponent<Toggle>().isOn);
        Host.Do("toggle isSlowToggle");
        Assert.Equal(60, Data.enemySpeed);
        Assert.Equal(1, PlayerPrefs.GetInt("isSlow"));
    }

    [Fact]
    public void HelpAndRankingOpenAndCloseNeverTogether()
    {
        Start();
        // Seeded before the ranking opens, so the panel's 困难修仙 text is expected to show it.
        PlayerPrefs.SetString("困难修仙", "3 9.50s\n" + Empty);
        Host.Do("click helpBth");
        Assert.NotNull(GameObject.Find("helpPanel(Clone)"));
        Host.Do("click paihangBth");
        Assert.Null(GameObject.Find("helpPanel(Clone)"));
        Assert.Equal("3 9.50s\n" + Empty, Text("困难修仙"));
        Assert.Equal(Empty, Text("简单休闲"));
        Host.Do("click helpBth");
        Assert.Null(GameObject.Find("paihangPanel(Clone)"));
        Assert.True(Data.isHelpNow && !Data.isPaiHangNow);
        // Closes help, then the two ranking clicks open and close that panel, leaving both flags
        // false.
        Host.Do("click helpBth");
        Host.Do("click paihangBth");
        Host.Do("click paihangBth");
        Assert.Null(GameObject.Find("helpPanel(Clone)"));
        Assert.Null(GameObject.Find("paihangPanel(Clone)"));
        Assert.False(Data.isHelpNow || Data.isPaiHangNow);
    }

    [Fact]
    public void ExitClosesAnOpenPanelBeforeQuitting()
    {
        Start();
        foreach (string panel in new[] { "helpBth", "paihangBth" })
        {
            Host.Do("click " + panel);
            Host.Do("click exitBth");
            // "helpBth" maps to "helpPanel(Clone)" and "paihangBth" to "paihangPanel(Clone)".
            Assert.Null(GameObject.Find(panel.Replace("Bth", "Panel(Clone)")));
            Assert.False(Application.quitAsked);
        }
        Host.Do("click exitBth");
        Assert.True(Application.quitAsked);
    }

    [Theory]
    [InlineData("easyBth", 3, 5, 15)]
    [InlineData("hardBth", 1, 11, 5)]
    public void ModeButtonsSetTheCountsAndLoadTheGame(string button, int apples, int enemies, int walls)
    {
        Start();
        Host.Do("click " + button);
        Assert.Equal((apples, enemies, walls), (Data.appleNum, Data.enemyNum, Data.wallNum));
        Assert.Equal("run", Engine.sceneName);
    }

    [Fact]
    public void IsDellAllWipesSavedScoresAtStart()
    {
        Start();
        PlayerPrefs.SetString("简单休闲", "7 3.00s\n" + Empty);
        SceneManager.LoadScene("start");
        Engine.Step();
        // The first Step loads the scene; setting the flag afterwards and stepping again clears
        // the seeded score.
        GameObject.Find("startBth").GetComponent<onClick>().isDellAll = true;
        Engine.Step();
        Assert.Equal(Empty, PlayerPrefs.GetString("简单休闲"));
    }
}
