/*
 * Plays the game's ending. After a 20-second wait, a coroutine stretches a black overlay across
 * the screen, fades it in, shows the overlay text and, after another pause, loads the Intro scene.
 * Escape quits the application at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ending : MonoBehaviour {

    public Transform overlay;

    public Transform overlayText;

    // Use this for initialization
    void Start () {
        StartCoroutine(EndGameWithDelay());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    IEnumerator EndGameWithDelay()
    {
        yield return new WaitForSeconds(20f);

        var rect = overlay.GetComponent<RectTransform>();
        rect.localScale = new Vector3(Screen.width, Screen.height, 1);

        overlay.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        var overlayAlpha = 0.0f;

        while (overlayAlpha < 255f)
        {
            yield return new WaitForSeconds(0.03f);
            // Alpha climbs by 13 per second of frame time on each step. It is clamped at 255 so
            // the byte cast below stays in range and the loop ends.
            overlayAlpha += Time.deltaTime * 13f;
            if (overlayAlpha > 255f)
            {
                overlayAlpha = 255f;
            }
            overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte)overlayAlpha);
        }

        yield return new WaitForSeconds(3f);

        overlayText.gameObject.SetActive(true);

        yield return new WaitForSeconds(10f);

        SceneManager.LoadScene("Intro");
    }
}
