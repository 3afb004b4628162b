/*
 * Runs the rocket shop. Rockets holds one display object per rocket, and RocketNumber is the shown
 * index, which NextRocket and PreviusRocket step. Update polls PlayerPrefs every frame for the
 * coin balance and for the owned flag "RocketNumber"+index, and sets the price and name from the
 * index. Buy spends coins, marks the shown rocket owned and stores its index under "RocketNumber",
 * which GameManager reads for rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
	public GameObject[] Rockets;
	public int Price;
	public Text PriceT;
	public int NumberBuy;
	public Text Money;
	public Text Moneylvl;
	public int YourMoney;
	public GameObject Purchased;
	public int RocketNumber;
	public GameObject NextButton;
	public GameObject PreviusButton;
	public GameObject ComplexStaff;
	public bool InShop;
	public Text RocketName;
	// Use this for initialization
	void Start () {
		Debug.Log (PlayerPrefs.GetInt ("RocketNumber"));
		YourMoney = PlayerPrefs.GetInt ("YourMoney");
		RocketNumber = 0;
		// Only index 0 is activated, so the other rocket objects need to start inactive in the
		// scene.
		Rockets [RocketNumber].SetActive (true);
	}
	public void NextRocket()
	{
		// This bound keeps RocketNumber at most Rockets.Length - 1; with five rockets it stops at
		// 4.
		if (RocketNumber <= Rockets.Length - 2) {
			RocketNumber++;
			Rockets [RocketNumber].SetActive (true);
			Rockets [RocketNumber - 1].SetActive (false);
		}
	}
	public void PreviusRocket()
	{
		if (RocketNumber >= 1) {
			RocketNumber--;
			Rockets [RocketNumber].SetActive (true);
			Rockets [RocketNumber + 1].SetActive (false);
		}
	}
	public void EnterShop()
	{
		InShop = !InShop;
	}
	public void Buy()
	{
		// Price is the value Update last set for the current index, for example 2000 for index 2.
		if (Price <= PlayerPrefs.GetInt ("YourMoney")) {
			PlayerPrefs.SetInt ("RocketNumber" + RocketNumber, 1);
			PlayerPrefs.SetInt ("RocketNumber", RocketNumber);
			Debug.Log (PlayerPrefs.GetInt ("RocketNumber" + RocketNumber));
			PlayerPrefs.SetInt ("YourMoney", PlayerPrefs.GetInt ("YourMoney") - Price);
			Purchased.SetActive (true);
		}
	}
	// Update is called once per frame
	void Update () {
		YourMoney = PlayerPrefs.GetInt("YourMoney");
		Moneylvl.text = YourMoney.ToString ();
		Money.text = YourMoney.ToString ();
		if (PlayerPrefs.GetInt ("RocketNumber" + RocketNumber) != 0) {
			Purchased.SetActive (true);
		} else {
			Purchased.SetActive (false);
		}
		// Index-to-price table: index 0 is free, then 500, 2000, 6000 and 20000. An index above 4
		// keeps the previous price and name.
		if (RocketNumber == 0) {
			Price = 0;
			RocketName.text = "Yamato";
		}
		if (RocketNumber == 1) {
			Price = 500;
			RocketName.text = "Destiny";
		}
		if (RocketNumber == 2) {
			Price = 2000;
			RocketName.text = "Galactica HS-89";
		}
		if (RocketNumber == 3) {
			Price = 6000;
			RocketName.text = "Serenity";
		}
		if (RocketNumber == 4) {
			Price = 20000;
			RocketName.text = "Neva Bug shuttle";
		}
		PriceT.text = Price.ToString ();
		// The arrow buttons are refreshed only while InShop is true, which EnterShop toggles.
		if (InShop) {
			if (RocketNumber == 0) {
				PreviusButton.SetActive (false);
			} 
			if (RocketNumber == Rockets.Length - 1) {
				NextButton.SetActive (false);
				ComplexStaff.SetActive(false);
			} 
			if (RocketNumber >= 1) {
				PreviusButton.SetActive (true);
			} 
			if (RocketNumber <= Rockets.Length - 2) {
				NextButton.SetActive (true);
				ComplexStaff.SetActive(true);
			}
		}

	}
}
