using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Directs a level: plays its rounds of eggs, then fades out to the next level, or to the ending
/// after the last one
/// </summary>
public class Kitchen : MonoBehaviour {

	// Right of x 30.6 and below y 1.8: the eggs land on the plate there, then walk in.
	public static Vector3 ENEMY_START_POSITION = new Vector3(34f, 0f, 0f);

	public int level;	// 0-based, set by the scene

	public Transform toothPickPrefab;
	public Transform toothPickShieldedPrefab;
	public Transform toothPickNoShieldPrefab;
	public Transform knifePrefab;
	public Transform forkPrefab;

	private Hud hud;

	private int round;
	private float roundTime;
	private bool levelCleared = false;

	void Start() {
		hud = GameObject.Find("hud").GetComponent<Hud>();

		StartRound(0);
	}

	void Update() {
		if (levelCleared) {
			// Hud's Update carries the fade out on; the next scene waits for a dark screen.
			if (hud.overlay.GetComponent<Image>().color.a >= 1f) {
				LoadNextScene();
			}
			return;
		}

		roundTime += Time.deltaTime;

		foreach (EnemyDetails enemy in EnemiesManager.Instance.GetCurrentEnemiesData()) {
			if (!enemy.Created && roundTime >= enemy.RoundTimeInSeconds) {
				enemy.Instance = Instantiate(GetPrefab(enemy.Type), ENEMY_START_POSITION, Quaternion.identity) as Transform;
				enemy.Created = true;
			}
		}

		if (EnemiesManager.Instance.IsRoundClear()) {
			if (round + 1 < EnemiesManager.Instance.LevelRoundsCount(level)) {
				StartRound(round + 1);
			}
			else {
				levelCleared = true;
				hud.FadeOut();
			}
		}
	}

	public int GetCurrentLevel() {
		return level;
	}

	private void StartRound(int _round) {
		round = _round;
		roundTime = 0f;
		EnemiesManager.Instance.LoadRoundEnemiesData(level, round);
	}

	private Transform GetPrefab(EnemyType type) {
		switch (type) {
		case EnemyType.ToothPickShielded:
			return toothPickShieldedPrefab;
		case EnemyType.ToothPickNoShield:
			return toothPickNoShieldPrefab;
		case EnemyType.Knife:
			return knifePrefab;
		case EnemyType.Fork:
			return forkPrefab;
		default:
			return toothPickPrefab;
		}
	}

	private void LoadNextScene() {
		if (level + 1 < EnemiesManager.Instance.LevelsCount()) {
			SceneManager.LoadScene("Level_" + (level + 2).ToString("00"));
		}
		else {
			// The last level won: the next game comes harder.
			PlayerPrefs.SetInt("difficulty", PlayerPrefs.GetInt("difficulty") + 1);
			SceneManager.LoadScene("Ending");
		}
	}
}
