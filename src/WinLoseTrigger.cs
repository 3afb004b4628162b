/*
 * On Start, finds the object tagged Station and stores its position for the arrow. It activates
 * the rocket model indexed by the "RocketNumber" pref and picks a material from the Mars/Moon
 * prefs set in the menu. Entering a collider tagged Station calls GameManager.Win on CanvasGame;
 * one tagged Earth calls Lose.
 */
using UnityEngine;

public class WinLoseTrigger : MonoBehaviour {

	public Vector3 _direction;
    public GameObject strelka;
    public GameObject[] Rocket;
    public GameObject GH;
    public Material[] Mat;
    public MeshRenderer ThisMat;

    // Use this for initialization
    void Start () {
		_direction = GameObject.FindGameObjectWithTag("Station").transform.position;
        GH = GameObject.FindGameObjectWithTag("Station");
        // "RocketNumber" must be a valid index into Rocket. A missing pref reads as 0, which
        // selects the first model.
        Rocket[PlayerPrefs.GetInt("RocketNumber")].SetActive(true);
        if(PlayerPrefs.GetInt("Mars") == 1)
        {
            // Mars is checked before Moon, matching the scene choice in MenuManager. Mat needs at
            // least three entries: Earth, Mars, Moon.
            ThisMat.material = Mat[1];
        }
        else if (PlayerPrefs.GetInt("Moon") == 1)
        {
            ThisMat.material = Mat[2];
        }
        else
        {
            ThisMat.material = Mat[0];
        }
	}

	void OnTriggerEnter (Collider other) {
		// если ракета попала на орбиту стиции, то выйгрыш
		if (other.CompareTag("Station")) {
            // вкл WIN
            GameObject.Find("CanvasGame").GetComponent<GameManager>().Win();
        }
		if (other.CompareTag("Earth")) {
            // вкл LOSE
            GameObject.Find("CanvasGame").GetComponent<GameManager>().Lose();
        }
	}

	// Update is called once per frame
	void Update () {
        // The target position is taken once in Start, so the arrow keeps pointing at that spot if
        // the station later moves.
        strelka.transform.LookAt(_direction);
    }
}
