/*
 * Runs one game level: the pause, win and lose popups, the star rating, coin rewards and scene
 * loading. Progress lives in PlayerPrefs keys such as levelCurrent, levelMax, Sputnik,
 * RocketNumber, YourMoney and levelStarsN, some of which Shop also uses. Win and Lose freeze time
 * by setting timeScale to 0. Most scene-loading buttons set it back to 1, and Awake resets it as
 * well.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour {


	[Header("Игровые параметры")]
	public int ScoresOnCurrentLevel;         //кол-во очков, полученных в игре текущего уровня

	



	[Header("GUI")]
	public GameObject PopupPause;        //окно паузы
	public GameObject PopupWin;          //окно поздравления с победой
	public GameObject PopupLose;         //окно поражения
	public GameObject PopupShop;         //магазин ракет
	public GameObject[] StarsEnabled;    //звезды, заработанные пользователем
	public GameObject[] StarsDisabled;   //звезды, не заработанные пользователем(серый цвет)
	public Text TextScores;              //надпись с кол-вом набранных очков
	public Text money;
	[Header("Главная камера")]
	public Camera CameraMain;
	public AudioListener CameraAudioListener;

	[Header("Звуки")]

	private float ftimer = 0;
	public int moneyI;

	public void OpenGameURL (string sURL) //ссылка внешняя
	{Application.OpenURL(sURL);
	}
	
	//кнопка перезапуска текущего уровня
	public void ButtonRestart()
	{
		Debug.Log ("ButtonRestart");
		// Restart maps the 1-based levelCurrent to a scene name one lower, so levelCurrent 4
		// reloads "Game 3". With Sputnik set to 1, levels 3 and 5 reload "Game 2.1" and "Game 4.1"
		// instead. If the level is not 1 and Sputnik is neither 0 nor 1, no scene loads.
		if (PlayerPrefs.GetInt ("levelCurrent") == 1) {
			// Level 1 has Earth, Mars and Moon scene variants, and Mars is checked first.
			if (PlayerPrefs.GetInt ("Mars") == 1) {
				Application.LoadLevel ("Game 0mars");
			} else if (PlayerPrefs.GetInt ("Moon") == 1) {
				Application.LoadLevel ("Game 0moon");
			} else {
				Application.LoadLevel ("Game 0");
			}
		}
		else if (PlayerPrefs.GetInt ("Sputnik") == 0) {
			Debug.Log ("ButtonRestartSputnik0");
			Time.timeScale = 1;
			Application.LoadLevel ("Game " + (PlayerPrefs.GetInt ("levelCurrent") - 1));
		} else if (PlayerPrefs.GetInt ("Sputnik") == 1) {
			if (PlayerPrefs.GetInt ("levelCurrent") == 3) {
				Time.timeScale = 1;
				Application.LoadLevel ("Game 2.1");
			} else if (PlayerPrefs.GetInt ("levelCurrent") == 5) {
				Time.timeScale = 1;
				Application.LoadLevel ("Game 4.1");
			} else {
				Time.timeScale = 1;
				Application.LoadLevel ("Game " + (PlayerPrefs.GetInt ("levelCurrent") - 1));
			}
		}


	}
	
	//кнопка загрузки следующего уровня
	public void ButtonNextLevel()
	{Debug.Log("<color=yellow><b>Уровень "+ (PlayerPrefs.GetInt("levelCurrent")+1).ToString()+" загружен</b></color>");
		Time.timeScale=1;
		// levelCurrent only grows while it is below levelMax, which Awake fixes at 10. At level 10
		// the "Game" scene loads with level 10 again.
		if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
			PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
		
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Picks the level-one scene with the same Mars-then-Moon precedence as ButtonRestart, and
	/// changes neither timeScale nor levelCurrent.
	/// </summary>
	public void Game0Load()
	{
		if (PlayerPrefs.GetInt ("Mars") == 1) {
			Application.LoadLevel ("Game 0mars");
		} else if (PlayerPrefs.GetInt ("Moon") == 1) {
			Application.LoadLevel ("Game 0moon");
		} else {
			Application.LoadLevel ("Game 0");
		}


	}
	public void Game1Load()
	{
		Time.timeScale=1;
		Application.LoadLevel("Game 1");
		// This runs after the load call in the same method and advances levelCurrent, capped by
		// levelMax. Game2Load to Game4Load repeat the pattern.
		if(PlayerPrefs.GetInt("levelCurrent")<PlayerPrefs.GetInt("levelMax"))
			PlayerPrefs.SetInt("levelCurrent",PlayerPrefs.GetInt("levelCurrent")+1);

	}
	public void Game2Load()
	{
		Time.timeScale=1;
		// Sputnik 0 gives the plain scene; any other value gives the "2.1" variant.
		if (PlayerPrefs.GetInt ("Sputnik") == 0) {
			Application.LoadLevel ("Game 2");
		} else {
			Application.LoadLevel ("Game 2.1");
		}
		if(PlayerPrefs.GetInt("levelCurrent")<PlayerPrefs.GetInt("levelMax"))
			PlayerPrefs.SetInt("levelCurrent",PlayerPrefs.GetInt("levelCurrent")+1);
		
	}
	public void Game3Load()
	{
		Time.timeScale=1;
		Application.LoadLevel("Game 3");
		if(PlayerPrefs.GetInt("levelCurrent")<PlayerPrefs.GetInt("levelMax"))
			PlayerPrefs.SetInt("levelCurrent",PlayerPrefs.GetInt("levelCurrent")+1);
		
	}
	public void Game4Load()
	{
		Time.timeScale=1;
		// Only rocket index 4 picks the "4.1" variant.
		if (PlayerPrefs.GetInt ("RocketNumber") == 4) {
			Application.LoadLevel ("Game 4.1");
		} else {
			Application.LoadLevel ("Game 4");
		}
		if(PlayerPrefs.GetInt("levelCurrent")<PlayerPrefs.GetInt("levelMax"))
			PlayerPrefs.SetInt("levelCurrent",PlayerPrefs.GetInt("levelCurrent")+1);

	}

	/// <summary>
	/// GameObject.Find matches the exact name of an active object, so an inactive or misnamed sound
	/// object is not found.
	/// </summary>
	public void SoundPlay(string s)
	{GameObject.Find (s).GetComponent<AudioSource>().Play();}
	
//	кнопка загрузки главного меню
	public void ButtonMainMenu()
	{Time.timeScale=1;
		Application.LoadLevel("Menu");
		// The object named "LANRIDORFlurry" must exist, or Find returns null here.
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Go to main menu");
		}

	//кнока отвечающая за паузу в игре
	public void ButtonPause(bool pauseOn)
	{
		// timeScale 0 halts deltaTime-driven motion while the popup is open; each toggle also
		// sends an event string.
		if (pauseOn)
		{	Time.timeScale = 0;
			PopupPause.SetActive(true);
			GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Tap Pause Button");
		}else
		{	Time.timeScale = 1;
			PopupPause.SetActive(false);	
			GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Return  to game");
		}
	}
	
	//показать окно победы
	public void Win()
	{GameObject.Find ("GBNHZshow").GetComponent<GBNHZshow> ().ShowNow ();
		// The reward is 100 coins times RocketNumber, and rocket 0 still pays 100. For example,
		// RocketNumber 3 adds 300 and shows "+300!" through the "+0!" format, where + and ! are
		// literal characters.
		if (PlayerPrefs.GetInt ("RocketNumber") == 0) {
			PlayerPrefs.SetInt ("YourMoney", PlayerPrefs.GetInt ("YourMoney") + 100);
			money.text="+100!";}
		else {
			PlayerPrefs.SetInt ("YourMoney", PlayerPrefs.GetInt ("YourMoney") + 100 * (PlayerPrefs.GetInt ("RocketNumber"))); 
			moneyI = PlayerPrefs.GetInt ("RocketNumber")*100;
		money.text=moneyI.ToString("+0!");
		}
		Debug.Log (PlayerPrefs.GetInt ("YourMoney"));
		Time.timeScale=0;
		int starsCount=0;
		// The running "scores" total receives the score gathered during the level, before that
		// score is replaced below.
		PlayerPrefs.SetInt("scores", PlayerPrefs.GetInt("scores")+ScoresOnCurrentLevel);
		//вызов окна победы
		PopupWin.SetActive(true);
		// Because the score is set to 400 before the thresholds are checked, this path always
		// yields starsCount 3.
		ScoresOnCurrentLevel = 400;

		if (ScoresOnCurrentLevel >= 300) starsCount = 3; //3 звезды - уровень пройден с отличием 
		else 
			if (ScoresOnCurrentLevel >= 200) starsCount = 2; //2 звезды - уровень пройден хорошо 
			else starsCount = 1;                             //1 звезда - уровень пройден удовлетворительно
		

		
		// показываем количество полученных звёзд
		for(int i = 0; i < starsCount; i++)
		{
			// StarsEnabled and StarsDisabled each need at least three entries, since these loops
			// index 0 to 2.
			StarsEnabled[i].SetActive(true);
			StarsDisabled[i].SetActive(false);
		}
		
		// сереые звёзды, не полученные пользователем
		for(int i = starsCount; i < 3; i++)
		{
			StarsEnabled[i].SetActive(false);
			StarsDisabled[i].SetActive(true);
		}
		
		// если полученных звёзд больше чем было заработано ранее, то сохранить результат
		if(PlayerPrefs.GetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString()) < starsCount)
			PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(), starsCount);
		
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("User Win");
	}
	
	//показать окно поражения
	public void Lose()
	{Time.timeScale=0;
		// Lose only freezes time and opens the popup; it saves no score, money or stars.
		PopupLose.SetActive(true);
		
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("User Lose");
		}

	void Awake() {
		// Rewritten on every load of a scene with this component, which caps the level increments
		// above.
		PlayerPrefs.SetInt("levelMax",10);
		Time.timeScale = 1;
		Debug.Log(PlayerPrefs.GetInt("levelCurrent")+"Level");
		ScoresOnCurrentLevel=0;
	}

		
	void Update () {

		// The W, L, P and M keys trigger win, lose and ±50 score directly.
		if(Input.GetKeyDown(KeyCode.W))
		{Win();}
		if(Input.GetKeyDown(KeyCode.L))
		{Lose();}
		if(Input.GetKeyDown(KeyCode.P))
		{ScoresOnCurrentLevel+=50;}
		if(Input.GetKeyDown(KeyCode.M))
		{ScoresOnCurrentLevel-=50;}

	// Update still runs at timeScale 0, so the label keeps refreshing during pause, and ftimer
	// keeps counting because it uses unscaled time.
	TextScores.text = ScoresOnCurrentLevel.ToString();
	ftimer+=Time.unscaledDeltaTime;}        



}
