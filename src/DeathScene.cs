/*
 * Runs a timed death cutscene. Start gives the tomato its intense face and starts two coroutines
 * side by side: one tilts the milk-box wall, the other triggers the tomato's animation. At 45
 * degrees the upright tomato is hidden and the smash sequence starts while the wall keeps falling.
 * That sequence plays the sound, slides the smashed tomato left, then fades to black and loads
 * "Intro".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeathScene : MonoBehaviour {

	public Transform milkBoxWall, tomatoRed, smashedTomatoe, overlay;
	public Material materialTomatoFaceTerror, materialTomatoFaceIntense;

	private AudioSource audioSourceFx;

	private int step;
	
	// Use this for initialization
	void Start () {

		audioSourceFx = GetComponent<AudioSource>();
		tomatoRed.FindChild("tomato").GetComponent<SkinnedMeshRenderer>().material = materialTomatoFaceIntense;
		StartCoroutine(BoxesFalling());
		StartCoroutine(TomatoeLookingUp());
		
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();

	}

	IEnumerator TomatoeLookingUp() {

		yield return new WaitForSeconds(0.5f);
		// Sets the Animator's "step" parameter to 1, and 0.8 seconds later swaps in the terror
		// face.
		tomatoRed.GetComponent<Animator>().SetInteger("step", 1);
		yield return new WaitForSeconds(0.8f);
		tomatoRed.FindChild("tomato").GetComponent<SkinnedMeshRenderer>().material = materialTomatoFaceTerror;

	} // TomatoeLookingUp


	IEnumerator BoxesFalling() {

		float fallSpeed = 0.0f;

		// The speed grows every step and the angle grows by that speed, so the tilt accelerates
		// instead of turning at a steady rate.
		while (milkBoxWall.eulerAngles.x < 45) {

			fallSpeed += Time.deltaTime * 10.0f;
			milkBoxWall.eulerAngles = new Vector3(milkBoxWall.eulerAngles.x + (Time.deltaTime * fallSpeed), milkBoxWall.eulerAngles.y, milkBoxWall.eulerAngles.z);
			yield return new WaitForSeconds(0.01f);

		} // While Falling

		// Only the upright tomato is hidden here; the wall keeps tilting from 45 toward 85
		// degrees.
		tomatoRed.gameObject.SetActive(false);
		StartCoroutine(SmashingTomatoe());

		while (milkBoxWall.eulerAngles.x < 85) {

			fallSpeed += Time.deltaTime * 8.0f;
			milkBoxWall.eulerAngles = new Vector3(milkBoxWall.eulerAngles.x + (Time.deltaTime * fallSpeed), milkBoxWall.eulerAngles.y, milkBoxWall.eulerAngles.z);
			yield return new WaitForSeconds(0.01f);

		} // While Falling

		// Snaps to a fixed 87 degrees, so the final pose does not depend on how far the last step
		// overshot 85.
		milkBoxWall.eulerAngles = new Vector3(87, milkBoxWall.eulerAngles.y, milkBoxWall.eulerAngles.z);

	} // BoxesFalling


	IEnumerator SmashingTomatoe() {

		yield return new WaitForSeconds(0.8f);
		audioSourceFx.Play();
		yield return new WaitForSeconds(0.1f);
		smashedTomatoe.gameObject.SetActive(true);
		
		while (smashedTomatoe.position.x > -11.6) {

			smashedTomatoe.position = new Vector3(smashedTomatoe.position.x - (Time.deltaTime * 12.0f), smashedTomatoe.position.y, smashedTomatoe.position.z);
			yield return new WaitForSeconds(0.02f);

		}

		StartCoroutine(FadeOutFinal());

	} // SmashingTomatoe



	IEnumerator FadeOutFinal() {

		yield return new WaitForSeconds(15);
		RectTransform rect = overlay.GetComponent<RectTransform>();
		// Scales the overlay by the screen size in pixels so it covers the view, starting fully
		// transparent.
		rect.localScale = new Vector3(Screen.width, Screen.height, 1.0f);
		overlay.GetComponent<Image>().color = new Color32(0, 0, 0, 0);

		float overlayAlpha = 0.0f;

		while (overlayAlpha < 255) {

			yield return new WaitForSeconds(0.03f);
			// Alpha is in byte units from 0 to 255, at about 60 per second, so the fade takes
			// roughly 4.25 seconds; the clamp keeps the byte cast in range.
			overlayAlpha += Time.deltaTime * 60;
			if (overlayAlpha > 255)
				overlayAlpha = 255;
			overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte)overlayAlpha);

		} // while

		yield return new WaitForSeconds(2.0f);
		SceneManager.LoadScene("Intro");

	} // FadeOutFinal

} // DeathScene
