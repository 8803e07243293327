/*
 * Holds the cars set in the Inspector and the choices that carry from the menu into a game: level,
 * climate, car, game type and lane type. The first one is kept across scene loads; one that a
 * scene brings again removes itself.
 */
using UnityEngine;

public class ApplicationController : MonoBehaviour {
	public delegate void googleProfileChangedDelegate();
	public static event googleProfileChangedDelegate googleProfileChanged;

	public CarData[] cars;

	public static string selectedLevel = "snow";
	public static string selectedClimate = "sun";
	public static string selectedCar;
	public static int curentcarindex;
	public static GameType gameType = GameType.ENDLESS;
	public static LaneType laneType = LaneType.FOURLANES;

	static ApplicationController _instance;

	void Awake() {
		if (instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		for (int i = 0; i < cars.Length; i++)
			cars[i].index = i;
		curentcarindex = DataController.instance.lastSelectedCarIndex;
		selectedCar = cars[curentcarindex].model;
	}

	public static CarData getCarWithModel(string model) {
		foreach (CarData car in instance.cars) {
			if (car.model == model)
				return car;
		}
		return null;
	}

	public void userSignedOut() {
		if (googleProfileChanged != null)
			googleProfileChanged();
		SettingsController.instance.Logoutsuccess("");
	}

	public static ApplicationController instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ApplicationController>();

			return _instance;
		}
	}
}
