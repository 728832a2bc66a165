/*
 * Plays a scripted intro cutscene as a chain of coroutines and then loads the "Cover" scene. Start
 * launches two independent chains. In the main one, each coroutine starts the next once its loop
 * reaches a target position, volume or alpha, so control runs from the title fade and camera slide
 * through the shadow, the egg box, the olive and egg push, the tomatoes' escape and a fade, then
 * the milk-box push and a last fade. Two flags link the chains: tomatoesPlayingRunPassed ends the
 * early run, and stopTomatoRedRunningTerrified ends the big tomato's run. Most moves add
 * Time.deltaTime per wait step rather than per second, so speeds vary with frame rate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroScene : MonoBehaviour {
	public Transform mainCamera;
	public Transform textGameTitle;
	public Transform tomatoRed;
	public Transform tomatoesPlayingBall;
	public Transform personShadow;
	public Transform eggsBox;
	public Transform oliveRoll;
	public Transform tomatoChild_0;
	public Transform tomatoChild_1;
	public Transform tomatoChild_2;
	public Transform tomatoChild_3;
	public Transform eggOutsideBox;
	public Transform eggWillVanish;
	public Transform eggWillVanish2;
	public Transform overlay;
	public Transform milkBox_0;
	public Transform milkBox_1;
	public Transform milkBox_2;
	public Transform milkBox_3;
	public Transform milkBox_4;
	public Transform skipButton;
	/// <summary>
	/// Materials assigned onto SkinnedMeshRenderers found by child name ("tomato" or
	/// "tomato_child_1") to change a character's face.
	/// </summary>
	public Material materialTomatoFaceOpenMouth;
	public Material materialTomatoFaceIntense;
	public Material materialTomatoFaceFear;
	public Material materialTomatoChildLookingDown;
	public Material materialTomatoChildTerror;
	public AudioClip audioClipSteps;
	public AudioClip audioClipScreamFalling;
	public AudioClip audioClipFart;
	public AudioClip audioClipDoor1;
	public AudioClip audioClipDoor2;
	public AudioClip musicReadyAimFire;
	/// <summary>
	/// This object's own AudioSource, which carries the background music: it is faded out early,
	/// reused for musicReadyAimFire in CloseUpBadEggs, and faded again in EndIntro. The camera's
	/// source plays the one-shot clips, each replacing the last.
	/// </summary>
	private AudioSource audioSourceKitchen;
	private AudioSource audioSourceMainCamera;
	/// <summary>
	/// Clone of tomatoRed created in FadeInBeforePushingBoxes, which runs before PushingBoxes uses
	/// it.
	/// </summary>
	private Transform tomatoRed2;
	/// <summary>
	/// Set by EggsBoxArrive to end the loop in TomatoesPlayingRun.
	/// </summary>
	private bool tomatoesPlayingRunPassed = false;
	/// <summary>
	/// Keeps the skip button activation to the first input only.
	/// </summary>
	private bool skipButtonVisible = false;
	private int ssIndex = 0;

	void Start () {
		// Both this object and mainCamera need an AudioSource, or later Play calls fail.
		audioSourceKitchen = GetComponent<AudioSource> ();
		audioSourceMainCamera = mainCamera.GetComponent<AudioSource>();
		// These two chains run side by side; the title chain drives the story, while
		// TomatoesPlayingRun begins on its own timer after 8 s.
		StartCoroutine (HideTitleWithDelay());
		StartCoroutine (TomatoesPlayingRun());
		Translate ();

		// resize skip button for phones
		RectTransform skipButtonRect = skipButton.GetComponent<RectTransform>();
		// Narrows the skip button to 80% of the screen when it is wider than the screen, e.g. a
		// 600-wide button on a 480-pixel screen becomes 384.
		if (Screen.width < skipButtonRect.sizeDelta.x) {
			skipButtonRect.sizeDelta = new Vector2(Screen.width * 0.8f, skipButtonRect.sizeDelta.y);
		}
	}
	
	// trocar de idioma
	private void Translate () {
		Text titleText = textGameTitle.GetComponent<Text>();
		Text skipButtonText = skipButton.FindChild("Text").GetComponent<Text>();
		// GetInt returns 0 when the key is unset, so English is the default; any value other than
		// 0 or 1 leaves the texts as set in the scene.
		int idiom = PlayerPrefs.GetInt("idiom");
		switch (idiom) {
		case 0:
			// The leading spaces stagger the three lines of the title.
			titleText.text = "Tomatoes\n        vs.\n            Eggs";
			skipButtonText.text = "SKIP INTRO";
			break;
		case 1:
			titleText.text = "Tomates\n        vs.\n            Ovos";
			skipButtonText.text = "PULAR INTRODUÇÃO";
			break;
		}
	}

	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		ssIndex++;

		// The skip button appears on the first touch; on WebGL a held left mouse button also
		// counts.
		if (!skipButtonVisible && Input.touchCount > 0) {
			skipButtonVisible = true;
			skipButton.gameObject.SetActive(true);
		}
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			if (!skipButtonVisible && Input.GetMouseButton(0)) {
				skipButtonVisible = true;
				skipButton.gameObject.SetActive(true);
			}
		}
	}
	private Text _gameTitleText;
	private IEnumerator HideTitleWithDelay () {
		_gameTitleText = textGameTitle.GetComponent<Text>();
		// The title stays for 3 s, then loses 0.01 alpha per step, about 100 steps. Each step also
		// resets the colour to a fixed grey.
		yield return new WaitForSeconds (3f);
		while (_gameTitleText.color.a > 0f) {
			_gameTitleText.color = new Color(0.2f, 0.2f, 0.2f, Mathf.Max(0f, _gameTitleText.color.a - 0.01f));
			yield return new WaitForSeconds (0.02f);
		}
		// The camera slide starts only after the title is fully transparent.
		StartCoroutine(SlideDownCameraFromTitle());
	}

	private IEnumerator SlideDownCameraFromTitle () {
		// Lowers the camera until y is at most 2.5, while z drifts back at a third of that rate
		// and is clamped so it never goes below -7.
		while (mainCamera.position.y > 2.5) {
			mainCamera.position = new Vector3 (
				mainCamera.position.x, 
				mainCamera.position.y - Time.deltaTime,
				Mathf.Max(-7f, mainCamera.position.z - Time.deltaTime/3));
			yield return new WaitForSeconds (0.02f);
		}
		// Hands control to the second part of the intro.
		StartCoroutine(StepsAndShadow());
	}
	
	private IEnumerator TomatoesPlayingRun () {
		// Eight seconds after Start, children 2 and 3 switch to animator step 3 and drift along +x
		// until EggsBoxArrive sets the flag.
		yield return new WaitForSeconds (8f);
		tomatoChild_2.GetComponent<Animator>().SetInteger("step", 3);
		tomatoChild_3.GetComponent<Animator>().SetInteger("step", 3);

		// The flag is checked before each move, so once it is set these two tomatoes stop before
		// EggsBoxArrive's repositioning can be overwritten.
		while (!tomatoesPlayingRunPassed) {
			tomatoChild_2.position = new Vector3 (
				tomatoChild_2.position.x + Time.deltaTime * 1.6f,
				tomatoChild_2.position.y,
				tomatoChild_2.position.z);
			tomatoChild_3.position = new Vector3 (
				tomatoChild_3.position.x + Time.deltaTime * 1.6f,
				tomatoChild_3.position.y,
				tomatoChild_3.position.z);

			yield return new WaitForSeconds (0.03f);
		}
	}

	// som dos passos e sombra do personagem, inicia a segunda parte da "intro"
	private IEnumerator StepsAndShadow () {
		yield return new WaitForSeconds (2f);
		audioSourceMainCamera.clip = audioClipSteps;
		audioSourceMainCamera.Play();

		// The music fade and the shadow rise run alongside this coroutine, which only waits 5 s
		// more to open the big tomato's mouth.
		StartCoroutine(DecreaseVolumeMusLollypop ());
		StartCoroutine(RisePersonShadow());
		yield return new WaitForSeconds (5f);
		// tomate abre a boca
		SkinnedMeshRenderer tomatoRedRenderer = tomatoRed.FindChild("tomato").GetComponent<SkinnedMeshRenderer>();
		tomatoRedRenderer.material = materialTomatoFaceOpenMouth;
	}

	// diminui o volume da música de fundo da primeira parte
	private IEnumerator DecreaseVolumeMusLollypop () {
		yield return new WaitForSeconds (2f);
		// From volume 1 at 0.015 per 0.05 s step this takes about 67 steps, over 3 s.
		while (audioSourceKitchen.volume > 0f) {
			audioSourceKitchen.volume = Mathf.Max(0f, audioSourceKitchen.volume - 0.015f);
			yield return new WaitForSeconds (0.05f);
		}
		audioSourceKitchen.Stop();
	}

	// sobe a Sombra do personagem
	private IEnumerator RisePersonShadow () {
		yield return new WaitForSeconds (3f);

		// Fixed 0.4 steps, not time-scaled, so the shadow can end up to 0.4 above y 6; from y -2
		// this takes 20 steps.
		while (personShadow.position.y < 6f) {
			personShadow.position = new Vector3 (
				personShadow.position.x,
				personShadow.position.y + 0.4f,
				personShadow.position.z);
			yield return new WaitForSeconds (0.05f);
		}

		StartCoroutine(TomatoesChildrenLookAtShadow());
	}

	// os dois tomates correm ao encontro da sombra e dao olhada
	private IEnumerator TomatoesChildrenLookAtShadow () {
		yield return new WaitForSeconds (0.05f);
		// The ball-playing group gets animator step 1 just before the egg box arrives.
		tomatoesPlayingBall.GetComponent<Animator>().SetInteger("step", 1);

		StartCoroutine(EggsBoxArrive());
	}

	// aqui a caixa de ovos entra, e os tomatinhos se movem para a lateral
	private IEnumerator EggsBoxArrive () {
		yield return new WaitForSeconds (0.05f);
		// Ends the earlier run loop before the children are snapped to fixed spots and turned
		// below.
		tomatoesPlayingRunPassed = true;

		tomatoChild_2.position = new Vector3 (
			27f,
			tomatoChild_2.position.y,
			tomatoChild_2.position.z);
		tomatoChild_3.position = new Vector3 (
			26f,
			tomatoChild_3.position.y,
			tomatoChild_3.position.z + 4f);

		tomatoChild_2.eulerAngles = new Vector3 (
			tomatoChild_2.eulerAngles.x,
			250f,
			tomatoChild_2.eulerAngles.z);
		tomatoChild_3.eulerAngles = new Vector3 (
			tomatoChild_3.eulerAngles.x,
			225f,
			tomatoChild_3.eulerAngles.z);
		tomatoChild_2.GetComponent<Animator>().SetInteger("step", 0);
		tomatoChild_3.GetComponent<Animator>().SetInteger("step", 0);

		// Four movements start at once; only EggsBoxArriveFromBack continues the chain when it
		// finishes.
		StartCoroutine(EggsBoxArriveFromUp());
		StartCoroutine(EggsBoxArriveFromBack());
		StartCoroutine(RotateCameraToEggsBox());
		StartCoroutine(MoveCameraRightToEggsBox());
	}

	private IEnumerator EggsBoxArriveFromUp () {
		// Each step changes only y from the current position, so it does not undo the z changes
		// EggsBoxArriveFromBack makes to the same transform.
		while (eggsBox.position.y > 0f) {
			eggsBox.position = new Vector3 (
				eggsBox.position.x,
				eggsBox.position.y - Time.deltaTime,
				eggsBox.position.z);
			yield return new WaitForSeconds (0.01f);
		}
	}
	private IEnumerator EggsBoxArriveFromBack () {
		// At twice deltaTime per step the box slides forward until z reaches 4, then
		// HandLeaveEggsBox takes over.
		while (eggsBox.position.z < 4f) {
			eggsBox.position = new Vector3 (
				eggsBox.position.x,
				eggsBox.position.y,
				eggsBox.position.z + Time.deltaTime*2f);
			yield return new WaitForSeconds (0.01f);
		}
		StartCoroutine(HandLeaveEggsBox());
	}
	private IEnumerator RotateCameraToEggsBox () {
		// eulerAngles.y reads back in 0 to 360, so a starting yaw such as -10 reads as 350 and the
		// loop does not run.
		while (mainCamera.eulerAngles.y < 25) {
			mainCamera.eulerAngles = new Vector3 (
				mainCamera.eulerAngles.x,
				mainCamera.eulerAngles.y + Time.deltaTime*3,
				mainCamera.eulerAngles.z);
			yield return new WaitForSeconds (0.01f);
		}
	}
	private IEnumerator MoveCameraRightToEggsBox () {
		while (mainCamera.position.x < 17f) {
			mainCamera.position = new Vector3 (
				mainCamera.position.x + Time.deltaTime,
				mainCamera.position.y,
				mainCamera.position.z);
			yield return new WaitForSeconds (0.01f);
		}
	}
	private IEnumerator HandLeaveEggsBox () {
		// The box animator moves to step 1 after 0.7 s and to step 2 five seconds later, when the
		// close-up and the latch sound begin.
		yield return new WaitForSeconds (0.7f);
		eggsBox.GetComponent<Animator>().SetInteger("step", 1);

		StartCoroutine(DownPersonShadow());
		yield return new WaitForSeconds (5f);
		eggsBox.GetComponent<Animator>().SetInteger("step", 2);
		StartCoroutine(CloseUpBadEggs());
		StartCoroutine(EggsBoxOpeningSounds());

		// muda o rosto do tomate
		SkinnedMeshRenderer tomatoRedRenderer = tomatoRed.FindChild("tomato").GetComponent<SkinnedMeshRenderer>();
		tomatoRedRenderer.material = materialTomatoFaceIntense;

		// vira tomatinho assustado
		tomatoChild_1.eulerAngles = new Vector3(
			tomatoChild_1.eulerAngles.x,
			130f,
			tomatoChild_1.eulerAngles.z);
	}
	
	// durante a animação da tampa, toca o som de ferrolho baixando
	private IEnumerator EggsBoxOpeningSounds () {
		yield return new WaitForSeconds (2.5f);
		audioSourceMainCamera.clip = audioClipDoor2;
		audioSourceMainCamera.Play();
	}

	// fim da sombra ao chegar da caixa de ovos
	private IEnumerator DownPersonShadow () {
		yield return new WaitForSeconds (3f);
		// Sinks in fixed 0.6 steps until y is at most -20, then the shadow object is switched off.
		while (personShadow.position.y > -20f) {
			personShadow.position = new Vector3 (
				personShadow.position.x,
				personShadow.position.y - 0.6f,
				personShadow.position.z);
			yield return new WaitForSeconds (0.05f);
		}
		personShadow.gameObject.SetActive(false);
	}

	// zoomza na caixa de ovos estragados
	private IEnumerator CloseUpBadEggs () {
		// Swaps the ball-playing group for the separate child tomatoes 0 and 1 used in the rest of
		// the scene.
		tomatoesPlayingBall.gameObject.SetActive(false);
		tomatoChild_0.gameObject.SetActive(true);
		tomatoChild_1.gameObject.SetActive(true);

		// After 8 s the new music starts at volume 0.6 and the camera jumps by (+4, -1.2, +2) and
		// turns to yaw 55.
		yield return new WaitForSeconds (8f);
		audioSourceKitchen.clip = musicReadyAimFire;
		audioSourceKitchen.volume = 0.6f;
		audioSourceKitchen.Play();
		mainCamera.position = new Vector3(
			mainCamera.position.x + 4,
			mainCamera.position.y - 1.2f,
			mainCamera.position.z + 2);
		mainCamera.eulerAngles = new Vector3 (
			mainCamera.eulerAngles.x,
			55f,
			mainCamera.eulerAngles.z);
		// If the jump already puts z at 2.3 or more, the creep is skipped and the olive scene
		// starts at once.
		while (mainCamera.position.z < 2.3f) {
			yield return new WaitForSeconds (0.01f);
			mainCamera.position = new Vector3(
				mainCamera.position.x,
				mainCamera.position.y,
				mainCamera.position.z + Time.deltaTime/3);
		}

		StartCoroutine(FollowRollingOlive());
	}

	private IEnumerator FollowRollingOlive () {
		// The olive needs a Rigidbody; a single impulse of -5 on z sends it rolling toward the
		// camera.
		eggOutsideBox.gameObject.SetActive(true);
		eggWillVanish.gameObject.SetActive(false);
		oliveRoll.gameObject.SetActive(true);
		oliveRoll.GetComponent<Rigidbody>().AddForce(0, 0, -5, ForceMode.Impulse);

		mainCamera.eulerAngles = new Vector3(-10f, 0f, 0f);

		tomatoChild_0.position = new Vector3(
			tomatoChild_0.position.x,
			tomatoChild_0.position.y,
			tomatoChild_0.position.z - Time.deltaTime);
		tomatoChild_0.eulerAngles = new Vector3(
			0f,
			140f,
			0f);
		// The camera tracks the olive's x at height 0.3 and stays 7 units behind child 0 on z.
		mainCamera.position = new Vector3( 
			oliveRoll.position.x, 
			0.3f,
			tomatoChild_0.position.z - 7);

		// After 1.8 s child 0 turns to face -z, the egg starts pushing alongside, and the child
		// walks with animator step 1.
		yield return new WaitForSeconds (1.8f);
		tomatoChild_0.eulerAngles = new Vector3(
			0f,
			180f,
			0f);

		StartCoroutine(EggBadPushingTomatoeChild());

		// rosto do tomatinho preocupado
		SkinnedMeshRenderer tomatoChildRenderer = tomatoChild_0.FindChild("tomato_child_1").GetComponent<SkinnedMeshRenderer>();
		tomatoChildRenderer.material = materialTomatoChildLookingDown;
		tomatoChild_0.GetComponent<Animator>().SetInteger("step", 1);

		// Child 0 walks until z is at most -4.5, with the camera follow recomputed each step, then
		// returns to animator step 0.
		while (tomatoChild_0.position.z > -4.5) {
			tomatoChild_0.position = new Vector3(
				tomatoChild_0.position.x,
				tomatoChild_0.position.y,
				tomatoChild_0.position.z - Time.deltaTime);
			mainCamera.position = new Vector3( 
				oliveRoll.position.x, 
				0.3f,
				tomatoChild_0.position.z - 7);
			yield return new WaitForSeconds (0.01f);
		}
		tomatoChild_0.GetComponent<Animator>().SetInteger("step", 0);
	}
	
	private IEnumerator EggBadPushingTomatoeChild () {
		yield return new WaitForSeconds (0.01f);

		eggOutsideBox.GetComponent<Animator>().SetInteger("step", 1);
		// LookAt each step keeps the egg heading at child 0 while it moves, so its path bends as
		// the child walks; this slow phase ends at z -1.
		while (eggOutsideBox.position.z > -1f) {
			eggOutsideBox.LookAt(tomatoChild_0);
			eggOutsideBox.position += eggOutsideBox.forward * (Time.deltaTime/2);
			yield return new WaitForSeconds (0.03f);
		}
		eggOutsideBox.GetComponent<Animator>().SetInteger("step", 0);

		yield return new WaitForSeconds (0.5f);
		// After a 0.5 s pause, animator step 7 drives a phase six times faster until z is at most
		// -3.6.
		eggOutsideBox.GetComponent<Animator>().SetInteger("step", 7);
		while (eggOutsideBox.position.z > -3.6) {
			eggOutsideBox.LookAt(tomatoChild_0);
			eggOutsideBox.position += eggOutsideBox.forward * (Time.deltaTime*3);
			yield return new WaitForSeconds (0.03f);
		}
		eggOutsideBox.GetComponent<Animator>().SetInteger("step", 0);
		eggOutsideBox.eulerAngles = new Vector3(
			eggOutsideBox.eulerAngles.x,
			180,
			eggOutsideBox.eulerAngles.z);

		// Hands child 0 to physics. AddForce uses its default Force mode here, so this single call
		// acts over one physics step, lifting it and pushing it along -z.
		Rigidbody rb = tomatoChild_0.GetComponent<Rigidbody>();
		rb.isKinematic = false;
		rb.useGravity = true;
		rb.AddForce(new Vector3(0, 200, -80));

		// assusta o tomatinho
		SkinnedMeshRenderer tomatoChildRenderer = tomatoChild_0.FindChild("tomato_child_1").GetComponent<SkinnedMeshRenderer>();
		tomatoChildRenderer.material = materialTomatoChildTerror;
		tomatoChild_0.GetComponent<Animator>().SetInteger("step", 4);

		// som do grito de assustado do tomate desequilibrado
		audioSourceMainCamera.clip = audioClipScreamFalling;
		audioSourceMainCamera.Play();
		StartCoroutine(EggFartSoundAfterFall ());

		// assusta demais os outros tomatinhos e o tomatao
		tomatoRed.FindChild("tomato").GetComponent<SkinnedMeshRenderer>().material = materialTomatoFaceFear;
		tomatoChild_1.FindChild("tomato_child_1").GetComponent<SkinnedMeshRenderer>().material = materialTomatoChildTerror;

		tomatoChild_1.eulerAngles = new Vector3(
			tomatoChild_1.eulerAngles.x,
			155,
			tomatoChild_1.eulerAngles.z);
	}

	// som do ovo peidorreiro ao cair no chão apos a queda do tomate
	// junto com o som do peido, inicia a corrida dos tomates
	private IEnumerator EggFartSoundAfterFall () {
		yield return new WaitForSeconds (3.8f);
		audioSourceMainCamera.clip = audioClipFart;
		audioSourceMainCamera.Play();
		StartCoroutine(TomatoesRunningTerrified());
	}

	// todos os tomates correm assustados
	private IEnumerator TomatoesRunningTerrified () {
		// The big tomato runs on its own timer, starting 9 s later; the children turn to yaw 270
		// and run with animator step 4 almost at once.
		StartCoroutine(TomatoRedRunningTerrified());
		yield return new WaitForSeconds (0.05f);
		tomatoChild_1.transform.eulerAngles = new Vector3(0f, 270f, 0);
		tomatoChild_1.GetComponent<Animator>().SetInteger("step", 4);

		tomatoChild_2.transform.eulerAngles = new Vector3(0f, 270f, 0);
		tomatoChild_2.FindChild("tomato_child_1").GetComponent<SkinnedMeshRenderer>().material = materialTomatoChildTerror;
		tomatoChild_2.GetComponent<Animator>().SetInteger("step", 4);
		tomatoChild_2.position = new Vector3(
			tomatoChild_2.position.x,
			tomatoChild_2.position.y,
			4.2f);

		tomatoChild_3.transform.eulerAngles = new Vector3(0f, 270f, 0);
		tomatoChild_3.FindChild("tomato_child_1").GetComponent<SkinnedMeshRenderer>().material = materialTomatoChildTerror;
		tomatoChild_3.GetComponent<Animator>().SetInteger("step", 4);
		// Child 3 also moves 4 units along x so the two children do not overlap.
		tomatoChild_3.position = new Vector3(
			tomatoChild_3.position.x + 4,
			tomatoChild_3.position.y,
			4.2f);

		// Local z copies drift toward 0 once each child passes x 21, child 3 twice as fast as
		// child 2, and stop after crossing 0; e.g. from 4.2 at about 0.004 per step child 3 needs
		// about 1000 steps.
		float child2Z = tomatoChild_2.position.z;
		float child3Z = tomatoChild_3.position.z;
		// Only child 1 reaching x -30 ends the loop and starts the fade; children 2 and 3 simply
		// move alongside.
		while (tomatoChild_1.position.x > -30f) {
			tomatoChild_1.position = new Vector3(
				tomatoChild_1.position.x - Time.deltaTime*2,
				tomatoChild_1.position.y,
				tomatoChild_1.position.z);

			if (tomatoChild_2.position.x < 21 && child2Z > 0) {
				child2Z -= Time.deltaTime/4;
			}
			if (tomatoChild_3.position.x < 21 && child3Z > 0) {
				child3Z -= Time.deltaTime/2;
			}
			
			tomatoChild_2.position = new Vector3(
				tomatoChild_2.position.x - Time.deltaTime*2,
				tomatoChild_2.position.y,
				child2Z);
			tomatoChild_3.position = new Vector3(
				tomatoChild_3.position.x - Time.deltaTime*2,
				tomatoChild_3.position.y,
				child3Z);
			
			yield return new WaitForSeconds (0.03f);
		}
		StartCoroutine(FadeOutBeforePushingBoxes());
	}

	// tomate maior corre assustado
	private bool stopTomatoRedRunningTerrified = false;
	private IEnumerator TomatoRedRunningTerrified () {
		yield return new WaitForSeconds (9f);
		tomatoRed.eulerAngles = new Vector3(
			tomatoRed.eulerAngles.x,
			250f,
			tomatoRed.eulerAngles.z);
		tomatoRed.GetComponent<Animator>().SetInteger("step", 2);

		while (tomatoRed.position.x > -30f && !stopTomatoRedRunningTerrified) {
			yield return new WaitForSeconds (0.03f);
			tomatoRed.position = new Vector3(
				tomatoRed.position.x - Time.deltaTime*2,
				tomatoRed.position.y,
				tomatoRed.position.z);
		}
	}

	// escurece a tela antes de empurrar as caixas de leite
	private IEnumerator FadeOutBeforePushingBoxes () {
		RectTransform rect = overlay.GetComponent<RectTransform>();
		// Scale is set in screen pixels; the overlay then fades from fully transparent black.
		rect.localScale = new Vector3(Screen.width, Screen.height, 1);
		overlay.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
		float overlayAlpha = 0f;

		// Alpha is kept as a float in 0 to 255 and clamped before the byte cast, so it never wraps
		// past 255; with deltaTime 0.02 each step adds 1.2, about 213 steps.
		while (overlayAlpha < 255) {
			yield return new WaitForSeconds (0.03f);
			overlayAlpha += Time.deltaTime*60;
			if (overlayAlpha > 255) {
				overlayAlpha = 255;
			}
			overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte) overlayAlpha);
		}

		// FadeInBeforePushingBoxes creates tomatoRed2 before its first yield, and it is started
		// first, so the clone exists when PushingBoxes runs right after.
		StartCoroutine(FadeInBeforePushingBoxes());
		StartCoroutine(PushingBoxes());
	}
	private IEnumerator FadeInBeforePushingBoxes () {
		tomatoRed2 = Instantiate(tomatoRed, new Vector3(-15.7f, 0, -4), Quaternion.identity) as Transform;
		// The screen stays black for 1 s while PushingBoxes rearranges the scene out of view.
		yield return new WaitForSeconds (1f);
		float overlayAlpha = 255f;
		
		while (overlayAlpha > 0) {
			yield return new WaitForSeconds (0.03f);
			overlayAlpha -= Time.deltaTime*60;
			// Clamping at 0 keeps the byte cast from wrapping below zero.
			if (overlayAlpha < 0) {
				overlayAlpha = 0;
			}
			overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte) overlayAlpha);
		}
	}
	private IEnumerator PushingBoxes () {
		milkBox_0.eulerAngles = new Vector3(0f, 180f, 0f);
		milkBox_1.eulerAngles = new Vector3(0f, 180f, 0f);
		milkBox_2.eulerAngles = new Vector3(0f, 180f, 0f);
		milkBox_3.eulerAngles = new Vector3(0f, 180f, 0f);
		milkBox_4.eulerAngles = new Vector3(0f, 180f, 0f);

		// Boxes 0 to 2 already sit at x -6, the stop line in MovingCameraLeftAndBoxesRight; boxes
		// 3 and 4 start 5 and 8 units back so they get pushed.
		milkBox_0.position = new Vector3 (-6f, 0, 4f);
		milkBox_1.position = new Vector3 (-6f, 0, 2f);
		milkBox_2.position = new Vector3 (-6f, 0, 0f);
		milkBox_3.position = new Vector3 (-11f, 0, -2f);
		milkBox_4.position = new Vector3 (-14f, 0, -4f);
		mainCamera.position = new Vector3(
			-4f,
			mainCamera.position.y,
			-16f);
		mainCamera.LookAt(milkBox_2);
		
		// The children are no longer needed; their run loop has already ended, since it is what
		// started this fade.
		Destroy(tomatoChild_0.gameObject);
		Destroy(tomatoChild_1.gameObject);
		Destroy(tomatoChild_2.gameObject);
		Destroy(tomatoChild_3.gameObject);
		stopTomatoRedRunningTerrified = true;
		// Places the big tomato 1.7 units behind box 3 on the same z, facing +x with animator step
		// 1 for pushing; tomatoRed2 sits likewise 1.7 behind box 4.
		tomatoRed.position = new Vector3(
			-12.7f,
			0f,
			-2f);
		tomatoRed.eulerAngles = new Vector3(
			0f,
			90f,
			0f);
		tomatoRed.GetComponent<Animator>().SetInteger("step", 1);
		tomatoRed2.eulerAngles = new Vector3(
			0f,
			90f,
			0f);
		tomatoRed2.GetComponent<Animator>().SetInteger("step", 1);

		StartCoroutine(MovingCameraLeftAndBoxesRight());
		yield return new WaitForSeconds (1f);
	}

	// aqui as caixas de leite são empurradas, e as aqui do centro nem se movem
	private IEnumerator MovingCameraLeftAndBoxesRight () {
		float pushingMoveSize = 0f;
		bool fadingOut = false;
		bool box_3_positioned = false;
		bool box_4_positioned = false;
		// The camera pans left at deltaTime/2 per step, re-aimed at box 2, while boxes 3 and 4 and
		// their pushers advance by deltaTime/4 each step. Each box stops once its x reaches -6,
		// and its pusher then steps back 0.2 and idles.
		while (mainCamera.position.x > -50) {
			mainCamera.position = new Vector3 (
				mainCamera.position.x - (Time.deltaTime/2),
				mainCamera.position.y,
				mainCamera.position.z);
			mainCamera.LookAt(milkBox_2);
			pushingMoveSize = Time.deltaTime/4;
			if (!box_3_positioned) {
				if (milkBox_3.position.x < -6f) {
					milkBox_3.position = new Vector3 (
						milkBox_3.position.x + pushingMoveSize,
						milkBox_3.position.y,
						milkBox_3.position.z);
					tomatoRed.position = new Vector3 (
						tomatoRed.position.x + pushingMoveSize,
						tomatoRed.position.y,
						tomatoRed.position.z);
				}else{
					if (!box_3_positioned) {
						box_3_positioned = true;
						tomatoRed.GetComponent<Animator>().SetInteger("step", 0);
						tomatoRed.position = new Vector3 (
							tomatoRed.position.x - 0.2f,
							tomatoRed.position.y,
							tomatoRed.position.z);
					}
				}
			}
			if (!box_4_positioned) {
				if (milkBox_4.position.x < -6f) {
					milkBox_4.position = new Vector3(
						milkBox_4.position.x + pushingMoveSize,
						milkBox_4.position.y,
						milkBox_4.position.z);
					tomatoRed2.position = new Vector3(
						tomatoRed2.position.x + pushingMoveSize,
						tomatoRed2.position.y,
						tomatoRed2.position.z);
				}else{
					if (!box_4_positioned) {
						box_4_positioned = true;
						tomatoRed2.GetComponent<Animator>().SetInteger("step", 0);
						tomatoRed2.position = new Vector3 (
							tomatoRed2.position.x - 0.2f,
							tomatoRed2.position.y,
							tomatoRed2.position.z);
					}
				}
			}
			yield return new WaitForSeconds (0.02f);
			// fadingOut makes the last fade start once, when the camera passes x -15; the pan
			// keeps running until the new scene loads.
			if (!fadingOut) {
				if (mainCamera.position.x < -15) {
					fadingOut = true;
					StartCoroutine(LastFadeOut());
				}
			}
		}
	}

	// escurece nas caixas empurradas pra fazer menu
	private IEnumerator LastFadeOut () {
		float overlayAlpha = 0f;
		while (overlayAlpha < 255) {
			yield return new WaitForSeconds (0.03f);
			// At deltaTime*30 per step this fade is half as fast as FadeOutBeforePushingBoxes.
			overlayAlpha += Time.deltaTime * 30;
			if (overlayAlpha > 255) {
				overlayAlpha = 255;
			}
			overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte) overlayAlpha);
		}
		StartCoroutine(EndIntro());
	}

	// desce o volume da cozinha, e carrega a tela do menu
	private IEnumerator EndIntro () {
		// AudioSource.volume is clamped at 0, so the loop ends; e.g. from 0.6 at about 0.0017 per
		// step it takes about 360 steps before "Cover" loads.
		while (audioSourceKitchen.volume > 0) {
			audioSourceKitchen.volume -= Time.deltaTime/10;
			yield return new WaitForSeconds (0.03f);
		}
		SceneManager.LoadScene("Cover");
	}

	// botao "pular intro", carrega a tela do menu direto
	public void SkipIntro () {
		// Loads the menu at once with no fade; the running coroutines end with this scene.
		SceneManager.LoadScene("Cover");
	}
}
