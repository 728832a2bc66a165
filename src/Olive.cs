using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The olive cast by the spoon ("olive_bullet")
/// </summary>
public class Olive : MonoBehaviour {

	public const float AUTO_VANISH_DELAY = 3f;

	private bool isFreeFalling = false;
	private DateTime lastCastTime = DateTime.MinValue;
	private int castCount = 0;

	public bool GetIsFreeFalling() {
		return isFreeFalling;
	}

	public void SetIsFreeFalling(bool _isFreeFalling) {
		isFreeFalling = _isFreeFalling;
	}

	public DateTime GetLastCastTime() {
		return lastCastTime;
	}

	public void SetLastCastTime(DateTime _lastCastTime) {
		lastCastTime = _lastCastTime;
	}

	public void InitAutoVanishTimer() {
		StartCoroutine(AutoVanish(++castCount));
	}

	IEnumerator AutoVanish(int cast) {
		yield return new WaitForSeconds(AUTO_VANISH_DELAY);

		// A later cast of this olive started the timer again, and that one hides it.
		if (cast == castCount) {
			isFreeFalling = false;
			gameObject.SetActive(false);

			// The spoon gets its next olive.
			GameObject.Find("hud").GetComponent<Hud>().catapult.GetComponent<Catapult>().SetHasOlive(true);
		}
	}
}
