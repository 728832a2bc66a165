/*
 * Fills the instructions screen's seven text labels in the language chosen by the "idiom" player
 * preference, and returns to the "Cover" scene when Escape is pressed or BackToCover is called.
 * Translate runs once from Start, so all label fields must be assigned before the scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Instructions : MonoBehaviour
{
	public Transform label_01;
	public Transform label_02;
	public Transform label_03;
	public Transform label_04;
	public Transform label_05;
	public Transform label_06;
	public Transform label_back;

	void Start ()
	{
		Translate ();
	}

	void Update ()
	{
		// Checked every frame; this does the same scene switch as BackToCover.
		if (Input.GetKeyDown (KeyCode.Escape))
			SceneManager.LoadScene ("Cover");
	}

	/// <summary>
	/// Being public and parameterless lets a UI Button's OnClick list call it.
	/// </summary>
	public void BackToCover ()
	{
		SceneManager.LoadScene ("Cover");
	}

	void Translate ()
	{
		// Each label needs a Text component for the assignments below to succeed.
		Text instruction_01 = label_01.GetComponent<Text> ();
		Text instruction_02 = label_02.GetComponent<Text> ();
		Text instruction_03 = label_03.GetComponent<Text> ();
		Text instruction_04 = label_04.GetComponent<Text> ();
		Text instruction_05 = label_05.GetComponent<Text> ();
		Text instruction_06 = label_06.GetComponent<Text> ();
		Text back = label_back.GetComponent<Text> ();

		// GetInt returns 0 when the key is absent, so a first run falls to case 0, the English
		// texts.
		int idiom = PlayerPrefs.GetInt ("idiom");

		// Any other value matches no case, leaving the labels' texts as set in the scene.
		switch(idiom)
		{
			case 0:
				instruction_01.text = "Protect tomatoes from the eggs and do not let them destroy the milk boxes barricade.";
				instruction_02.text = "Slide your finger on the screen to move the camera.";
				instruction_03.text = "Slide two fingers on the screen to move the zoom.";
				instruction_04.text = "Press the button with a spoon drawed to shoot.";
				instruction_05.text = "Press the buttons \" + \" and \" - \" to change the shot angle.";
				instruction_06.text = "The white bar means the amount of milk remaining in the boxes.";
				back.text = "Back";
				break;

			case 1:
				instruction_01.text = "Proteja os tomates impedindo que os ovos derrubem a barreira de caixas de leite.";
				instruction_02.text = "Deslize um dedo sobre a tela para mover a câmera.";
				instruction_03.text = "Deslize dois dedos sobre a tela para mover o zoom.";
				instruction_04.text = "Pressione o botão com uma colher desenhada para atirar.";
				instruction_05.text = "Pressione os botões \" + \" e \" - \" para alterar o ângulo do tiro.";
				instruction_06.text = "A barra branca representa a quantidade de leite restante nas caixas.";
				back.text = "Voltar";
				break;
		}
	}
}
