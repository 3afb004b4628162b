using UnityEngine;
using UnityEngine.UI;

public class FakeLoading : MonoBehaviour {
	public Image ProgressBar;
	public Text Progress;
	public float FakeLoadingTime=3;

	private float percent; //Прогресс в диапазоне от 0.0 до 1.0
	private float time;
	private float speed;
	private float speedTimer;
	
	private void Awake() {
		time=0;
		
	}
	

	void Update()
	{speedTimer+=Time.deltaTime*Random.Range(0.25f,1.5f);
		if(speedTimer>1)
		{speed=Random.Range(0.1f,3.0f);
			speedTimer=0;}

		// At speed 3, a FakeLoadingTime of 3 fills in 1 real second, and at 0.1 it takes 30.
		time+=Time.deltaTime*speed;
		
		//Получим фактическое время загрузки от 0.0 до 1.0 и
		//Делаем временно холостой, симулируя инициализирующие процессы
		percent = time/FakeLoadingTime;
		ProgressBar.fillAmount=percent;
		Progress.text="LOADING..."+((int)(100*percent)).ToString()+"%";
		
		
		//загрузка игрового уровня
		if (time>FakeLoadingTime)
			Application.LoadLevel("Menu");
	}
}
