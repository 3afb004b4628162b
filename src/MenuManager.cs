/*
 * Runs the main menu. Awake calls PlayerPrefsLoad, which seeds default PlayerPrefs, unlocks
 * levels, clones the level button template and sets the audio listener from the saved sound flag.
 * Button handlers then write PlayerPrefs keys before loading a scene by name: the planet choice
 * ("Mars"/"Moon", also read by WinLoseTrigger), "levelCurrent" and "Sputnik". Level pages and
 * planet pages are each paged by one index. Update shows or hides the arrow buttons from those
 * indices every frame. Planet purchases take money from "YourMoney" and set the
 * "MarsBuy"/"MoonBuy" flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	// ссылки на объекты
	[Header("GUI")]
	public GameObject PopupMainMenu;
	public GameObject PopupLevels;
	public GameObject PopupOptions;
	public GameObject TextLoading;
	public GameObject TextLoadingLevel;
	public GameObject BuyAShuttle;

	[Header("Кнопка Звук Вкл/Выкл")]
	public Image ImageSoundButton;
	public Sprite SoundEnabled;
	public Sprite SoundDisabled;

	
	[Header("Кнопки выбора уровня")]
	public GameObject PanelLevels;
	public GameObject LevelButton;
	/// <summary>
	/// Rebuilt by PlayerPrefsLoad when LevelMax is not 1, with one slot per level; slot i holds
	/// level i+1.
	/// </summary>
	public LevelButton[] LevelButtons;
	public GameObject Next;
	public GameObject Previus;
	/// <summary>
	/// Pages of level buttons. LevelContInt is the index of the visible page, and
	/// NextLVL/PreviusLVL keep it within 0..Length-1.
	/// </summary>
	public GameObject[] LevelCont;
	public int LevelContInt = 0;
    public GameObject NextPl;
    public GameObject PreviusPl;
    /// <summary>
    /// Planet pages, paged like LevelCont. Index 1 shows the Mars purchase state and index 2 the
    /// Moon purchase state.
    /// </summary>
    public GameObject[] PlanetCont;
    public int PlanetContInt = 0;
    public GameObject MarsBuy;
    public GameObject MoonBuy;
    public Button MarsBtn;
    public Button MoonBtn;
    

	[Header("Главная камера")]
	public Camera CameraMain;
	public AudioListener CameraAudioListener;

	// игровые переменные
	[Header("Игровые параметры")]
	public int LevelMax = 6;		// количество уровней в игре

	// звуки
	[Header("Звуки")]
	private float ftimer;

	// функции запуска меню

	public void OpenGameURL (string sURL) {
		Application.OpenURL(sURL);
	}

	public void btnQuit()
	{
		Application.Quit();
	}

    /// <summary>
    /// Picks the scene from the planet flags. Mars is checked first, so it wins if both flags are
    /// 1. It then marks level 1 as current with "Sputnik" 0.
    /// </summary>
    public void LoadLVL1MKS()
    {
        if (PlayerPrefs.GetInt("Mars") == 1)
        {
            Application.LoadLevel("Game 0mars");
        }
        else if (PlayerPrefs.GetInt("Moon") == 1)
        {
            Application.LoadLevel("Game 0moon");
        }
        else
        {
            Application.LoadLevel("Game 0");
        }
        TextLoading.SetActive(true);
        PlayerPrefs.SetInt("levelCurrent", 1);
        PlayerPrefs.SetInt("Sputnik", 0);
    }

    /// <summary>
    /// Loads only if "RocketNumber4" is 1. Otherwise it shows the BuyAShuttle popup and leaves all
    /// prefs unchanged.
    /// </summary>
    public void LoadLVL1Sputnik()
    {
        if(PlayerPrefs.GetInt("RocketNumber4") == 1)
        {
            if(PlayerPrefs.GetInt("Mars") == 1)
            {
                Application.LoadLevel("Game 0mars");
            }
            else if (PlayerPrefs.GetInt("Moon") == 1)
            {
                Application.LoadLevel("Game 0moon");
            }
            else
            {
                Application.LoadLevel("Game 0");
            }
            TextLoading.SetActive(true);
            PlayerPrefs.SetInt("levelCurrent", 1);
            PlayerPrefs.SetInt("Sputnik", 1);
        }
        else
        {
            BuyAShuttle.SetActive(true);
        }
    }

    /// <summary>
    /// Earth, Mars and Moon always write both flags, so at most one of them is 1. Earth clears
    /// both, which the load methods treat as the default "Game 0" scene.
    /// </summary>
    public void Earth()
    {
        PlayerPrefs.SetInt("Moon", 0);
        PlayerPrefs.SetInt("Mars", 0);
    }

    public void Mars()
    {
        PlayerPrefs.SetInt("Moon", 0);
        PlayerPrefs.SetInt("Mars", 1);
    }

    public void Moon()
    {
        PlayerPrefs.SetInt("Moon", 1);
        PlayerPrefs.SetInt("Mars", 0);
    }

    public void NextLVL()
    {
        // Advances only if a next page exists. With Length 3, index 1 moves to 2, and index 2
        // stays put. With Length 0 the test is 0 <= -2, so nothing happens.
        if (LevelContInt <= LevelCont.Length - 2)
        {
            LevelContInt++;
            LevelCont[LevelContInt].SetActive(true);
            LevelCont[LevelContInt - 1].SetActive(false);
        }
    }

    public void PreviusLVL()
    {
        // Steps back only from index 1 or higher. It shows the new page and then hides the one it
        // left.
        if (LevelContInt >= 1)
        {
            LevelContInt--;
            LevelCont[LevelContInt].SetActive(true);
            LevelCont[LevelContInt + 1].SetActive(false);
        }
    }

    public void NextPlanet()
    {
        if (PlanetContInt <= PlanetCont.Length - 2)
        {
            PlanetContInt++;
            PlanetCont[PlanetContInt].SetActive(true);
            PlanetCont[PlanetContInt - 1].SetActive(false);
        }
        // These checks run even when the index did not change. At Mars a "MarsBuy" value of 0
        // shows the overlay and disables MarsBtn; any other value unlocks it. The other planet's
        // overlay is always hidden.
        if (PlanetContInt == 1)
        {
            MoonBuy.SetActive(false);
            if (PlayerPrefs.GetInt("MarsBuy") == 0)
            {
                MarsBuy.SetActive(true);
                MarsBtn.enabled = false;
            }
            else
            {
                MarsBuy.SetActive(false);
                MarsBtn.enabled = true;
            }
        }
        if(PlanetContInt == 2)
        {
            MarsBuy.SetActive(false);
            if (PlayerPrefs.GetInt("MoonBuy") == 0)
            {
                MoonBuy.SetActive(true);
                MoonBtn.enabled = false;
            }
            else
            {
                MoonBuy.SetActive(false);
                MoonBtn.enabled = true;
            }
        }
    }

    public void PreviusPlanet()
    {
        if (PlanetContInt >= 1)
        {
            PlanetContInt--;
            PlanetCont[PlanetContInt].SetActive(true);
            PlanetCont[PlanetContInt + 1].SetActive(false);
        }
        // Only the backward path can reach index 0, so only it hides both purchase overlays.
        if (PlanetContInt == 0)
        {
            MarsBuy.SetActive(false);
            MoonBuy.SetActive(false);
        }
        if (PlanetContInt == 1)
        {
            MoonBuy.SetActive(false);
            if (PlayerPrefs.GetInt("MarsBuy") == 0)
            {
                MarsBuy.SetActive(true);
                MarsBtn.enabled = false;
            }
            else
            {
                MarsBuy.SetActive(false);
                MarsBtn.enabled = true;
            }
        }
        if (PlanetContInt == 2)
        {
            MarsBuy.SetActive(false);
            if (PlayerPrefs.GetInt("MoonBuy") == 0)
            {
                MoonBuy.SetActive(true);
                MoonBtn.enabled = false;
            }
            else
            {
                MoonBuy.SetActive(false);
                MoonBtn.enabled = true;
            }
        }
    }

    public void MarsBuying()
    {
        // Mars costs 5000. For example, 7000 becomes 2000 and "MarsBuy" is set to 1. With less
        // money nothing changes and no message is shown.
        if (PlayerPrefs.GetInt("YourMoney") >= 5000)
        {
            PlayerPrefs.SetInt("MarsBuy",1);
            PlayerPrefs.SetInt("YourMoney", PlayerPrefs.GetInt("YourMoney") - 5000);
            MarsBuy.SetActive(false);
            MarsBtn.enabled = true;
        }
    }

    public void MoonBuying()
    {
        // Moon costs 12000 and follows the same path as MarsBuying.
        if (PlayerPrefs.GetInt("YourMoney") >= 12000)
        {
            PlayerPrefs.SetInt("MoonBuy", 1);
            PlayerPrefs.SetInt("YourMoney", PlayerPrefs.GetInt("YourMoney") - 12000);
            MoonBuy.SetActive(false);
            MoonBtn.enabled = true;
        }
    }

    public void btnStart()
	{
        // Time.timeScale carries over across scene loads, so it is reset here so the game scene
        // does not start with a stopped timescale.
        Time.timeScale = 1.0f;
		// "levelMax" is written from LevelMax in PlayerPrefsLoad. With a single level, the game
		// loads directly without the level picker.
		if (PlayerPrefs.GetInt("levelMax") == 1) {
			PlayerPrefs.SetInt("levelCurrent", 1);
			TextLoading.SetActive(true);
			Application.LoadLevel("Game");
		}
		// если уровней больше 1, то открыется окно для выбора уровня
		else {
			PopupMainMenu.SetActive(false);
			PopupLevels.SetActive(true);
		}
	}

	public void btnLevel(int n)
	{
		Debug.Log("<color=yellow><b>Уровень " + n.ToString() + " загружен</b></color>");
		Time.timeScale = 1.0f;
		// The chosen level number n is stored under "levelCurrent" before "Game" loads.
		PlayerPrefs.SetInt("levelCurrent", n);
		TextLoadingLevel.SetActive(true);
		// вывод текста Загрузка

		// старт игры
		Application.LoadLevel("Game");
	}

	// загрузка параметров звука, игры и уровней
	public void PlayerPrefsLoad()
	{
		// параметры игры
		PlayerPrefs.SetInt("levelMax", LevelMax);		// количество открытых уровней
		
		// загрузка начальных параметров игры
		if (!PlayerPrefs.HasKey("sound"))
			PlayerPrefs.SetInt("sound", 1);				// вкл/выкл звук
		if (!PlayerPrefs.HasKey("scores"))
			PlayerPrefs.SetInt("scores", 0);			// очки игрока
		if (!PlayerPrefs.HasKey("levelCurrent"))
			PlayerPrefs.SetInt("levelCurrent", 0);		// текущий уровень
		// Level 1 is given 0 (open) here, before the loop runs, because the loop would otherwise
		// give it -1 (locked). In the loop, each missing levelStarsN becomes -1. A level with
		// stars above 0 turns the next level's -1 into 0. The last level is skipped so no
		// levelStars(LevelMax+1) key is ever written.
		if (!PlayerPrefs.HasKey("levelStars1"))
			PlayerPrefs.SetInt("levelStars1", 0);		// звезды за первый уровень

		// параметры открытых уровней
		for (int i = 1; i <= LevelMax; i++) {
			// загрузка параметров открытых уровней
			if (!PlayerPrefs.HasKey("levelStars" + i.ToString()))
				PlayerPrefs.SetInt("levelStars" + i.ToString(), -1); 	// -1 - уровень закрыт
			else if (PlayerPrefs.GetInt("levelStars" + i.ToString()) > 0 && i != PlayerPrefs.GetInt("levelMax")) {
				// если такой уровень имеется, то он открыт, значит открыт и следующий уровень
				if (PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()) == -1)
					PlayerPrefs.SetInt("levelStars" + (i + 1).ToString(), 0); 	// 0- уровень открыт
				// точно по такому же принципу, будут открываться последующие уровни
			}
		}

		// инициализация кнопок выбора уровня
		if (LevelMax != 1) {
			// Slot 0 reuses the template button already in the scene. Clones fill slots
			// 1..LevelMax-1 and are numbered 2..LevelMax.
			LevelButtons = new LevelButton[LevelMax];
			// вытаскиваем первую кнопку
			LevelButtons[0] = LevelButton.GetComponent<LevelButton>();
			
			// инициализируем остальные кнопки
			for (int i = 2; i <= LevelMax; i++) {
				GameObject tmpSpawn = Instantiate(LevelButton);
				// Setting transform.parent keeps the world scale, so the clone's local scale can
				// change under a scaled panel. That is why localScale is reset to 1 a few lines
				// below.
				tmpSpawn.transform.parent = PanelLevels.transform;
				tmpSpawn.name = "btnLevel" + i.ToString();
				tmpSpawn.GetComponent<LevelButton>().LevelNumber = i;
				tmpSpawn.GetComponent<LevelButton>().TextLevelNumber.text = i.ToString();
				tmpSpawn.transform.localScale = new Vector3(1, 1, 1);
				
				LevelButtons[i-1] = tmpSpawn.GetComponent<LevelButton>();
			}
			
			// Runs only here, inside the LevelMax != 1 branch. With one level, LevelButtons keeps
			// its inspector contents and no stars are loaded.
			LoadLevelButtons();
		}
		
		// инициализация музыки
		CameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1;
    }

	// звездочки
	public void LoadLevelButtons()
	{
		// Passes each level's stored value to its button: -1 for locked, 0 for open without stars,
		// above 0 for stars earned. LevelButtons must have at least LevelMax entries.
		for (int i = 0; i < LevelMax; i++) {
			LevelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i+1).ToString()));
		}
	}

	public void btnSoundOnOff()
	{
		bool soundOn;

		// The "sound" pref is 0 or 1; each call flips it and the icon together. Sound 1 enables
		// the listener, as PlayerPrefsLoad reads it at start.
		if (PlayerPrefs.GetInt("sound") == 0) {
				PlayerPrefs.SetInt("sound", 1);
				soundOn = true;
				ImageSoundButton.sprite = SoundEnabled;
		}
		else {
				PlayerPrefs.SetInt("sound", 0);
				soundOn = false;
				ImageSoundButton.sprite = SoundDisabled;
		}
        // The listener is found by the object name "Main Camera", not through the
        // CameraAudioListener field used at load.
        GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = soundOn;
	}

	/// <summary>
	/// Awake runs PlayerPrefsLoad so prefs and level buttons are ready before any button can be
	/// pressed.
	/// </summary>
	void Awake () {
		PlayerPrefsLoad();
	}

	void Update () {
		// таймер
		ftimer += Time.unscaledDeltaTime;

		// Both arrows are re-evaluated every frame from the index. With a single page (Length 1,
		// index 0), Previus and Next are both hidden. Later checks never contradict earlier ones.
		if(LevelContInt == 0)
        {
            Previus.SetActive(false);
        }
        if(LevelContInt == LevelCont.Length - 1)
        {
            Next.SetActive(false);
        }
        if (LevelContInt >= 1)
        {
            Previus.SetActive(true);
        }
        if (LevelContInt <= LevelCont.Length - 2)
        {
            Next.SetActive(true);
        }
        // The planet arrows use the same rules with PlanetContInt and PlanetCont.
        if (PlanetContInt == 0)
        {
            PreviusPl.SetActive(false);
        }
        if (PlanetContInt == PlanetCont.Length - 1)
        {
            NextPl.SetActive(false);
        }
        if (PlanetContInt >= 1)
        {
            PreviusPl.SetActive(true);
        }
        if (PlanetContInt <= PlanetCont.Length - 2)
        {
            NextPl.SetActive(true);
        }
    }
}
