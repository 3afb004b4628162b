/*
 * Drives one level-select button. LoadLevel stores LevelNumber as levelCurrent and loads the
 * shared "Game" scene. SetStars shows the level either as locked or as opened with its earned
 * stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public int LevelNumber;
	public Text TextLevelNumber;
	
	public Sprite SpriteButtonOpened;
	public Sprite SpriteButtonLocked;
	
	public GameObject[] StarsOpened;
	public GameObject[] StarsLocked;

	public void LoadLevel()
	{
		Time.timeScale=1;
		PlayerPrefs.SetInt("levelCurrent",LevelNumber);
		Debug.Log("<color=yellow><b>Уровень "+ LevelNumber.ToString()+" загружен</b></color>");
		Application.LoadLevel("Game");
		
	}


	 public void SetStars(int n)
	{
		
		if(n==(-1))
		{//если -1, то уровень закрыт
			
			GetComponent<Image>().sprite = SpriteButtonLocked;
			
			for(int i=0; i<3; i++)
			{
				StarsOpened[i].SetActive(false);
				StarsLocked[i].SetActive(false);
			}
			
			GetComponent<Button>().enabled = false;
			TextLevelNumber.text = string.Empty;
		}else{ //если в диапазоне от 0 до 3, то считаем, что уровень открыт
			
			GetComponent<Image>().sprite = SpriteButtonOpened;
			
			// For n = 2, StarsLocked[0] and [1] are hidden, StarsOpened[0] and [1] are shown and
			// StarsOpened[2] is hidden. StarsLocked entries at n and above keep whatever state
			// they had.
			for(int i=0; i<=n-1; i++)
			{
				StarsLocked[i].SetActive(false);
			}
			
			for(int i=0; i<n; i++)
			{
				StarsOpened[i].SetActive(true);
			}
			
			for(int i=n; i<3; i++)
			{
				StarsOpened[i].SetActive(false);
			}
			
			TextLevelNumber.text = LevelNumber.ToString();
		}
	
}

}
