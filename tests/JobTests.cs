/*
 * Drives the example's command lines as a player would, then checks objects, texts and saved
 * values. Open clears saved values, puts timeScale back to 1 and loads a scene through
 * Example.Build, recording each built scene name in scene, including loads left for the end of a
 * frame. Run feeds lines to Example.Run with the console captured and returns what was printed.
 * Obj, Active, Text and Stars look objects up by name among all live objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Каждая работа из примера: сцены строит код примера, команды те же, что вводит игрок.
public class JobTests {
	string scene;

	void Open(string name, params (string key, int value)[] prefs)
	{
		// DeleteAll also writes the emptied file, so nothing saved by an earlier test carries
		// over.
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs)
			PlayerPrefs.SetInt(p.key, p.value);
		// Win, lose and pause leave timeScale at 0, which would stop time in later tests.
		Time.timeScale = 1;
		Engine.Build = n => { scene = n; Example.Build(n); };
		Engine.Load(name);
	}

	static string Run(params string[] lines)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Output is captured for the checks; finally restores the real console whatever happens.
		Console.SetOut(output);
		try {
			foreach (string line in lines)
				Example.Run(line);
		} finally {
			Console.SetOut(console);
		}
		// Only exceptions caught in Example.Run print "error:"; notices such as "no method" do not
		// fail here.
		Assert.DoesNotContain("error:", output.ToString());
		return output.ToString();
	}

	static GameObject Obj(string name, string parent = null)
	{
		// Unlike GameObject.Find, this also finds inactive objects; the parent is looked up by
		// name too, and First throws when nothing matches.
		return Engine.Objects.First(o => o.name == name && (parent == null || o.transform.parent == Obj(parent).transform));
	}

	static bool Active(string name, string parent = null)
	{
		// This reads activeSelf, so a child reports true even under a hidden parent.
		return Obj(name, parent).activeSelf;
	}

	static string Text(string name, string parent = null)
	{
		return Obj(name, parent).GetComponent<Text>().text;
	}

	static bool[] Stars(string button, string kind)
	{
		return Enumerable.Range(1, 3).Select(i => Active(kind + i, button)).ToArray();
	}

	[Fact]
	public void LoadingFillsTheBarThenOpensTheMenu()
	{
		Open("Loading");
		// Ten frames of 0.1 s pass. The text shows the fill as a truncated percent, so 0.279 gives
		// "LOADING...27%".
		Run("wait 1");
		float fill = Obj("ProgressBar").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0, 0.5f);
		Assert.Equal("LOADING..." + (int)(100 * fill) + "%", Text("Progress"));
		Run("wait 60");
		Assert.Equal("Menu", scene);
	}

	[Fact]
	public void LevelButtonsShowSavedStarsAndLoadTheGame()
	{
		// Level 1's two saved stars show as two opened stars and one locked star.
		Open("Menu", ("levelStars1", 2), ("levelStars2", -1));
		Run("click MenuManager btnStart");
		Assert.True(Active("PopupLevels"));
		Assert.Equal(new[] { true, true, false }, Stars("btnLevel1", "StarOpened"));
		Assert.Equal(new[] { false, false, true }, Stars("btnLevel1", "StarLocked"));
		// Выигранный первый уровень открывает второй.
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal("2", Text("TextLevelNumber", "btnLevel2"));
		Assert.Equal(new[] { true, true, true }, Stars("btnLevel2", "StarLocked"));
		Assert.Equal("", Text("TextLevelNumber", "btnLevel3"));
		// Level 3 is locked: no number, the locked sprite and a disabled Button, so Click refuses
		// it and the scene stays.
		Assert.Equal("LevelLocked", Obj("btnLevel3").GetComponent<Image>().sprite.name);
		Assert.Contains("disabled", Run("click btnLevel3 LoadLevel"));
		Assert.Equal("Menu", scene);

		Run("click btnLevel2 LoadLevel");
		Assert.Equal("Game", scene);
		Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));

		Open("Menu");
		Run("click MenuManager btnLevel 4");
		Assert.Equal("Game", scene);
		Assert.Equal(4, PlayerPrefs.GetInt("levelCurrent"));
	}

	[Fact]
	public void LevelPagesTurnAndArrowsHideAtTheEnds()
	{
		Open("Menu");
		Run("click MenuManager btnStart");
		Assert.False(Active("Previus"));
		Assert.True(Active("Next"));
		// After two clicks the second and last page shows, and Next is hidden.
		Run("click MenuManager NextLVL", "click MenuManager NextLVL");
		Assert.True(Active("LevelPage2"));
		Assert.False(Active("LevelPage1"));
		Assert.False(Active("Next"));
		Assert.True(Active("Previus"));
		Run("click MenuManager PreviusLVL");
		Assert.True(Active("LevelPage1"));
		Assert.False(Active("Previus"));
	}

	[Fact]
	public void PlanetPagesLockUnboughtPlanetsAndSaveTheChoice()
	{
		// Moon is bought and Mars is not, so only Mars's page shows a buy marker and a disabled
		// button.
		Open("Menu", ("MoonBuy", 1));
		Run("click MenuManager NextPlanet");
		Assert.True(Active("PageMars"));
		Assert.True(Active("MarsBuy"));
		Assert.False(Obj("btnMars").GetComponent<Button>().enabled);
		Run("click MenuManager NextPlanet");
		Assert.True(Active("PageMoon"));
		Assert.False(Active("MarsBuy"));
		Assert.False(Active("MoonBuy"));
		Assert.True(Obj("btnMoon").GetComponent<Button>().enabled);
		Assert.False(Active("NextPl"));
		Run("click MenuManager PreviusPlanet", "click MenuManager PreviusPlanet");
		Assert.True(Active("PageEarth"));
		Assert.False(Active("MarsBuy"));
		Assert.False(Active("PreviusPl"));

		// The choice is saved as the Moon and Mars flags, with at most one set; Earth clears both.
		Run("click MenuManager Moon");
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("Moon"), PlayerPrefs.GetInt("Mars")));
		Run("click MenuManager Mars");
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("Moon"), PlayerPrefs.GetInt("Mars")));
		Run("click MenuManager Earth");
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Moon"), PlayerPrefs.GetInt("Mars")));
	}

	[Fact]
	public void PlanetsAreBoughtOnlyWithEnoughMoney()
	{
		// 7000 does not buy the Moon. Mars costs 5000, leaving 2000, and 12000 buys the Moon,
		// leaving 0.
		Open("Menu", ("YourMoney", 7000));
		Run("click MenuManager MoonBuying");
		Assert.Equal(7000, PlayerPrefs.GetInt("YourMoney"));
		Assert.Equal(0, PlayerPrefs.GetInt("MoonBuy"));
		Run("click MenuManager NextPlanet", "click MenuManager MarsBuying");
		Assert.Equal(2000, PlayerPrefs.GetInt("YourMoney"));
		Assert.Equal(1, PlayerPrefs.GetInt("MarsBuy"));
		Assert.False(Active("MarsBuy"));
		Assert.True(Obj("btnMars").GetComponent<Button>().enabled);

		PlayerPrefs.SetInt("YourMoney", 12000);
		Run("click MenuManager MoonBuying");
		Assert.Equal(0, PlayerPrefs.GetInt("YourMoney"));
		Assert.Equal(1, PlayerPrefs.GetInt("MoonBuy"));
	}

	[Fact]
	public void LevelOneStartsOnThePlanetAndSputnikNeedsTheShuttle()
	{
		// With the Moon chosen and no shuttle, the Sputnik level only shows BuyAShuttle. With
		// RocketNumber4 saved, it loads Game 0 and sets Sputnik.
		Open("Menu", ("Moon", 1));
		Run("click MenuManager LoadLVL1Sputnik");
		Assert.True(Active("BuyAShuttle"));
		Assert.Equal("Menu", scene);
		Run("click MenuManager LoadLVL1MKS");
		Assert.Equal("Game 0moon", scene);
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("levelCurrent"), PlayerPrefs.GetInt("Sputnik")));

		Open("Menu", ("RocketNumber4", 1));
		Run("click MenuManager LoadLVL1Sputnik");
		Assert.Equal("Game 0", scene);
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("levelCurrent"), PlayerPrefs.GetInt("Sputnik")));
	}

	[Fact]
	public void SoundSwitchFlipsTheListenerAndIsKeptOnTheNextStart()
	{
		Open("Menu");
		Run("click MenuManager btnSoundOnOff");
		Assert.False(Obj("Main Camera").GetComponent<AudioListener>().enabled);
		Assert.Equal("SoundDisabled", Obj("btnSound").GetComponent<Image>().sprite.name);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		// A fresh menu reads the saved 0 and keeps the listener off.
		Engine.Load("Menu");
		Assert.False(Obj("Main Camera").GetComponent<AudioListener>().enabled);
		Run("click MenuManager btnSoundOnOff");
		Assert.True(Obj("Main Camera").GetComponent<AudioListener>().enabled);
		Assert.Equal("SoundEnabled", Obj("btnSound").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void WebAddressOpensAndQuitEndsTheRun()
	{
		Open("Menu");
		Assert.Contains("open https://example.com/a", Run("click MenuManager OpenGameURL https://example.com/a"));
		Run("click MenuManager btnQuit");
		Assert.True(Engine.quit);
		// quit is static, so it is cleared before the next scene runs.
		Engine.quit = false;
		Open("Game");
		Assert.Contains("open https://example.com/b", Run("click CanvasGame OpenGameURL https://example.com/b"));
	}

	[Fact]
	public void ShopStepsThroughRocketsAndBuysOnlyWithEnoughMoney()
	{
		// 600 buys Destiny at 500: RocketNumber1 marks it owned, RocketNumber selects it, and the
		// 100 left shows in both money texts.
		Open("Menu", ("YourMoney", 600));
		Run("click Shop EnterShop");
		Assert.False(Active("btnPreviusRocket"));
		Run("click Shop NextRocket");
		Assert.Equal(("Destiny", "500"), (Text("RocketName"), Text("Price")));
		Assert.True(Active("Destiny"));
		Assert.False(Active("Yamato"));
		Run("click Shop Buy");
		Assert.Equal((1, 1, 100), (PlayerPrefs.GetInt("RocketNumber1"), PlayerPrefs.GetInt("RocketNumber"), PlayerPrefs.GetInt("YourMoney")));
		Assert.True(Active("Purchased"));
		Assert.Equal(("100", "100"), (Text("Money"), Text("MoneyLevels")));

		Run("click Shop NextRocket", "click Shop Buy");
		Assert.Equal("2000", Text("Price"));
		Assert.False(Active("Purchased"));
		Assert.Equal((0, 1, 100), (PlayerPrefs.GetInt("RocketNumber2"), PlayerPrefs.GetInt("RocketNumber"), PlayerPrefs.GetInt("YourMoney")));

		// Three more steps reach the last rocket, index 4, where the next arrow and ComplexStaff
		// are hidden.
		Run("click Shop NextRocket", "click Shop NextRocket", "click Shop NextRocket");
		Assert.Equal(("Neva Bug shuttle", "20000"), (Text("RocketName"), Text("Price")));
		Assert.False(Active("btnNextRocket"));
		Assert.False(Active("ComplexStaff"));
		Run("click Shop PreviusRocket");
		Assert.Equal("Serenity", Text("RocketName"));
		Assert.True(Active("btnNextRocket"));
	}

	[Fact]
	public void RocketFliesOverThePlanetTowardTheStation()
	{
		// RocketNumber 3 shows the fourth name, Serenity, and hides the rest.
		Open("Game", ("RocketNumber", 3), ("Moon", 1));
		Assert.True(Active("Serenity"));
		Assert.False(Active("Yamato"));
		Assert.Equal("Moon", Obj("Earth").GetComponent<MeshRenderer>().material.name);
		// One frame lets the arrow aim: -atan2(40, 30) gives the -53.13 degree pitch.
		Run("wait 0.1");
		// Станция выше и впереди: (0, 40, 30) от ракеты.
		Assert.Equal(-53.13f, Obj("Arrow").transform.eulerAngles.x, 2);
		Run("hit Station");
		Assert.True(Active("PopupWin"));

		Open("Game");
		Run("hit Earth");
		Assert.True(Active("PopupLose"));
		Assert.False(Active("PopupWin"));
	}

	[Theory]
	[InlineData(0, "+100!", 100)]
	[InlineData(3, "+300!", 300)]
	public void WinPaysByRocketAndSavesThreeStars(int rocket, string text, int payout)
	{
		// Rocket 0 pays 100 and rocket 3 pays 300 on top of the saved 50; the win also saves three
		// stars for level 2.
		Open("Game", ("RocketNumber", rocket), ("YourMoney", 50), ("levelCurrent", 2), ("levelStars2", 0));
		string output = Run("hit Station");
		Assert.Equal(50 + payout, PlayerPrefs.GetInt("YourMoney"));
		Assert.Equal(text, Text("TextMoney"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars2"));
		Assert.Equal(new[] { true, true, true }, Stars("PopupWin", "StarEnabled"));
		Assert.Equal(new[] { false, false, false }, Stars("PopupWin", "StarDisabled"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("analytics event: User Win", output);
		Assert.Contains("ad shown", output);
	}

	[Fact]
	public void LoseShowsThePopupAndStopsTime()
	{
		Open("Game", ("YourMoney", 50));
		string output = Run("hit Earth");
		Assert.True(Active("PopupLose"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(50, PlayerPrefs.GetInt("YourMoney"));
		Assert.Contains("analytics event: User Lose", output);
	}

	[Fact]
	public void PauseStopsTimeAndResumeStartsIt()
	{
		Open("Game");
		// "true" and "false" are converted to the method's bool parameter, and each state's log
		// line is checked.
		Assert.Contains("Tap Pause Button", Run("click CanvasGame ButtonPause true"));
		Assert.True(Active("PopupPause"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Return  to game", Run("click CanvasGame ButtonPause false"));
		Assert.False(Active("PopupPause"));
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(1, "Mars", 0, "Game 0mars")]
	[InlineData(1, "Moon", 0, "Game 0moon")]
	[InlineData(1, "Earth", 0, "Game 0")]
	[InlineData(3, "Earth", 0, "Game 2")]
	[InlineData(3, "Earth", 1, "Game 2.1")]
	[InlineData(5, "Earth", 1, "Game 4.1")]
	[InlineData(4, "Earth", 1, "Game 3")]
	public void RestartLoadsTheSceneOfLevelPlanetAndSputnik(int level, string planet, int sputnik, string expected)
	{
		// The rows show Game plus the level minus one, with mars or moon after it on level 1, and
		// .1 for Sputnik on levels 3 and 5 but not on 4.
		Open("Game", ("levelCurrent", level), (planet, 1), ("Sputnik", sputnik));
		Run("hit Earth", "click CanvasGame ButtonRestart");
		Assert.Equal(expected, scene);
	}

	[Fact]
	public void LevelFlowRaisesLevelCurrentUpToLevelMax()
	{
		// From level 2, NextLevel loads Game and saves 3, and Game2Load loads Game 2 and saves 4.
		// At 10, above LevelMax 6, the loads leave it unchanged.
		Open("Game", ("levelCurrent", 2));
		Run("click CanvasGame ButtonNextLevel");
		Assert.Equal(("Game", 3), (scene, PlayerPrefs.GetInt("levelCurrent")));
		Run("click CanvasGame Game2Load");
		Assert.Equal(("Game 2", 4), (scene, PlayerPrefs.GetInt("levelCurrent")));
		PlayerPrefs.SetInt("Sputnik", 1);
		Run("click CanvasGame Game2Load");
		Assert.Equal("Game 2.1", scene);
		PlayerPrefs.SetInt("RocketNumber", 4);
		Run("click CanvasGame Game4Load");
		Assert.Equal("Game 4.1", scene);
		PlayerPrefs.SetInt("levelCurrent", 10);
		Run("click CanvasGame Game1Load", "click CanvasGame Game3Load", "click CanvasGame ButtonNextLevel");
		Assert.Equal(10, PlayerPrefs.GetInt("levelCurrent"));
		PlayerPrefs.SetInt("Mars", 1);
		Run("click CanvasGame Game0Load");
		Assert.Equal("Game 0mars", scene);
		Assert.Contains("Go to main menu", Run("click CanvasGame ButtonMainMenu"));
		Assert.Equal("Menu", scene);
	}

	[Fact]
	public void KeysChangeScoreWinOrLoseAndSoundsPlay()
	{
		Open("Game");
		// Each key command gets its own frame; two P presses and an M leave the score at 50.
		Run("key P", "key P", "key M");
		Assert.Equal("50", Text("TextScores"));
		Run("click CanvasGame SoundPlay SoundClick");
		Assert.True(Obj("SoundClick").GetComponent<AudioSource>().isPlaying);
		Run("key L");
		Assert.True(Active("PopupLose"));
		Run("key W");
		Assert.True(Active("PopupWin"));
	}

	[Fact]
	public void DestroyerRemovesTheObjectAfterItsLife()
	{
		Open("Game");
		// While paused, deltaTime is 0, so 2 s of frames leave the Flash in place; after resuming,
		// 1 s removes it. With the unscaled timer, 1.1 s is enough while paused.
		Run("click CanvasGame ButtonPause true", "wait 2");
		Assert.True(GameObject.Find("Flash"));
		Run("click CanvasGame ButtonPause false", "wait 1");
		Assert.False(GameObject.Find("Flash"));

		Open("Game");
		Obj("Flash").GetComponent<Destroyer>().IsUnscaledTimer = true;
		Run("click CanvasGame ButtonPause true", "wait 1.1");
		Assert.False(GameObject.Find("Flash"));
	}

	[Fact]
	public void RotateRocksAboutXAndFreezesWhilePaused()
	{
		Open("Game");
		// Time.time is set to 1 and one frame moves it to 1.1, so the x angle is sin(1.1)/30,
		// about 0.0297. While paused, time stands still and so does the angle.
		Time.time = 1;
		Run("wait 0.1");
		Assert.Equal(MathF.Sin(1.1f) / 30, Obj("Satellite").transform.eulerAngles.x, 4);
		Run("click CanvasGame ButtonPause true", "wait 1");
		Assert.Equal(MathF.Sin(1.1f) / 30, Obj("Satellite").transform.eulerAngles.x, 4);
	}

	[Fact]
	public void WaterOffsetFollowsSpeedScaleAndTimeWrapped()
	{
		Open("Game");
		Time.time = 99.9f;
		Run("wait 0.1");
		// t = 100 / 20 = 5, scale 0.118: speeds 19, 9, -16, -7 times 0.59, wrapped into 0..1.
		Vector4 offset = Obj("Water").GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
		// Each speed is multiplied by 0.59: 19 gives 11.21, wrapped to 0.21; 9 gives 5.31, wrapped
		// to 0.31; -16 gives -9.44, wrapped to 0.56; -7 gives -4.13, wrapped to 0.87.
		Assert.Equal(0.21f, offset.x, 2);
		Assert.Equal(0.31f, offset.y, 2);
		Assert.Equal(0.56f, offset.z, 2);
		Assert.Equal(0.87f, offset.w, 2);
	}

	[Fact]
	public void NoiseIsSmoothWithinOneAndOwnPerInstance()
	{
		// Noise is stepped by hand with a fixed deltaTime and no engine frame; a second instance
		// with the same argument gives a different first value.
		Time.deltaTime = 0.05f;
		var a = new Noise(1);
		var b = new Noise(1);
		float[] values = Enumerable.Range(0, 200).Select(i => a.Update()).ToArray();
		Assert.All(values, v => Assert.InRange(v, -1, 1));
		Assert.All(values.Skip(1).Zip(values), p => Assert.InRange(Math.Abs(p.First - p.Second), 0, 0.2f));
		Assert.True(values.Max() - values.Min() > 0.2f);
		Assert.NotEqual(values[0], b.Update());
	}
}
