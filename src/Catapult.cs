/*
 * Launches olives from an animated spoon. Fire switches the Animator to its firing state and
 * updates the HUD's power arrow. Animation events then call OnSpoonMaxHeight, which releases a
 * pooled olive, and OnEndAnimation_CastOlive, which returns to idle. The hasOlive flag also shows
 * or hides the olive model resting on the spoon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages the spoon
/// </summary>
public class Catapult : MonoBehaviour {

	public const int CATAPULT_MAX_POWER = 2500;

	public Transform olivePrefab;

	public static Vector3 OLIVE_CAST_START_POSITION = new Vector3(-16.45f, 1.7f, -0.96f);
	public static Vector3 OLIVE_CAST_START_ROTATION = new Vector3(21.3f, 90f, 0f);

	private GameObject oliveCatapult;

	private bool hasOlive = true;
	private bool firingOlive = false;

	private AudioSource audioSource;

	void Awake() {
		audioSource = GetComponent<AudioSource>();

		oliveCatapult = GameObject.Find("olive_catapult");

		// Creates the shared OlivesManager here, so NextOliveToCast only works after this Awake
		// has run.
		OlivesManager.Instance = new OlivesManager(olivePrefab);
	}

	public void Fire() {
		GetComponent<Animator>().SetInteger("catapult_state", (int)CatapultStates.Firing);
		firingOlive = true;

		GameObject.Find("hud").GetComponent<Hud>().SetFirePowerArrowPosition();
	}

	public void OnEndAnimation_CastOlive() {
		GetComponent<Animator>().SetInteger("catapult_state", (int)CatapultStates.Idle);
		firingOlive = false;
	}

	public void OnSpoonMaxHeight() {
		SetHasOlive(false);

		var olive = OlivesManager.Instance.NextOliveToCast();

		olive.gameObject.SetActive(true);
		olive.position = OLIVE_CAST_START_POSITION;
		olive.eulerAngles = OLIVE_CAST_START_ROTATION;

		var oliveRigidbody = olive.gameObject.GetComponent<Rigidbody>();

		// The olive may be reused, so leftover motion is cleared before the new force is applied.
		oliveRigidbody.velocity = Vector3.zero;
		oliveRigidbody.angularVelocity = Vector3.zero;

		var oliveScript = olive.gameObject.GetComponent<Olive>();

		oliveScript.SetIsFreeFalling(true);
		oliveScript.SetLastCastTime(System.DateTime.Now);
		oliveScript.InitAutoVanishTimer();

		// For example, an angle of 90 degrees gives a force direction of (0, 1, 0), and 50 percent
		// power scales it to 1250.
		float angle = Hud.CurrentAngle * (Mathf.PI / 180.0f);
		Vector3 force = new Vector3((float) Math.Cos(angle), (float) Math.Sin(angle), Vector3.zero.z);
		olive.gameObject.GetComponent<Rigidbody>().AddForce(force * (CATAPULT_MAX_POWER * Hud.CurrentFirePowerPercent / 100f));
		// Adds a random spin on x and z, each in the range -10 to 10.
		olive.gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3(UnityEngine.Random.value * 20f - 10f, 0f, UnityEngine.Random.value * 20f - 10f));


		// The launch sound plays only above 35 percent power.
		if (Hud.CurrentFirePowerPercent > 35f) {
			audioSource.Play();
		}
	}

	public bool GetHasOlive() {
		return hasOlive;
	}

	public void SetHasOlive(bool _hasOlive) {
		hasOlive = _hasOlive;
		oliveCatapult.SetActive(hasOlive);
	}

	public bool GetIsFiringOlive() {
		return firingOlive;
	}
}
