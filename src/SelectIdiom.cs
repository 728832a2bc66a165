/*
 * Chooses the game's language and moves on to the "Intro" scene, storing 0 for English or 1 for
 * Portuguese under the "idiom" preference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectIdiom : MonoBehaviour
{

    public Transform canvas;

    void Start()
    {
        // A saved choice skips the picker: the canvas hides and Intro loads after a tenth of a
        // second.
        if (PlayerPrefs.HasKey("idiom"))
        {
            canvas.gameObject.SetActive(false);
            StartCoroutine(HideCanvasWithDelay());
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void SelectEnglish()
    {
        PlayerPrefs.SetInt("idiom", 0);
        SceneManager.LoadScene("Intro");

    }
    public void SelectPortugueese()
    {
        PlayerPrefs.SetInt("idiom", 1);
        SceneManager.LoadScene("Intro");

    }

    IEnumerator HideCanvasWithDelay()
    {
        yield return new WaitForSeconds(.1f);
        SceneManager.LoadScene("Intro");

    }
}
