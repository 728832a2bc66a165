/*
 * Main-menu screen: Start fills the title and the two button labels with text for the language
 * stored in the "idiom" preference, Escape quits, and the two public methods load the instructions
 * scene or the first level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cover : MonoBehaviour {

	public Transform gameTitle, labelInstructions, labelPlay;


	// Use this for initialization
	void Start () {
		
		Translate();

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	public void ShowInstructions() {

		SceneManager.LoadScene("Instructions");

	}

	public void PlayGame() {

		SceneManager.LoadScene("Level_01");

	} // Play Game



	/////////////
	// Control //
	/////////////

	private void Translate() {


		Text textTitle = gameTitle.GetComponent<Text>();
		Text textInstructions = labelInstructions.GetComponent<Text>();
		Text textPlay = labelPlay.GetComponent<Text>();
		// PlayerPrefs.GetInt returns 0 when the key was never saved, so English is the default;
		// any value other than 0 or 1 leaves the labels with their existing text.
		int idiom = PlayerPrefs.GetInt("idiom");
		switch (idiom) {
		case 0:
			// English
			textTitle.text = "Tomatoes\n        vs.\n            Eggs";
			textInstructions.text = "Instructions";
			textPlay.text = "Play";
			break;
		case 1:
			// Portuguese
			textTitle.text = "Tomates\n        vs.\n            Ovos";
			textInstructions.text = "Instruções";
			textPlay.text = "Jogar";
			break;
		} // Switch

	} // Translate



} // Class Cover
