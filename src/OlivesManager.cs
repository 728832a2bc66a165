using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the olives that the spoon casts, made once from the prefab and hidden until cast
/// </summary>
public class OlivesManager {

	public const int OLIVES_COUNT = 3;

	public static OlivesManager Instance { get; set; }

	private List<Transform> olives = new List<Transform>();

	public OlivesManager(Transform olivePrefab) {
		for (int i = 0; i < OLIVES_COUNT; i++) {
			Transform olive = Object.Instantiate(olivePrefab, Catapult.OLIVE_CAST_START_POSITION, Quaternion.identity) as Transform;
			olive.gameObject.SetActive(false);
			olives.Add(olive);
		}
	}

	/// <summary>
	/// A hidden olive, else the one cast longest ago.
	/// </summary>
	public Transform NextOliveToCast() {
		Transform next = olives[0];

		foreach (Transform olive in olives) {
			if (!olive.gameObject.activeSelf) {
				return olive;
			}
			if (olive.GetComponent<Olive>().GetLastCastTime() < next.GetComponent<Olive>().GetLastCastTime()) {
				next = olive;
			}
		}

		return next;
	}
}
