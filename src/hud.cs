/*
 * Draws and drives a touch HUD for a catapult game. It lays out the bottom strip of buttons,
 * digits and bars from the screen width, and turns touches (or the mouse in the Windows editor)
 * into fire-button holds, angle steps, camera pans and pinch zooms. It also animates the overlay
 * fade and the milk and fire-power bars. Start resets the shared static values, lays everything
 * out with SetHudSize, then starts the level-text fade and the fruit row. Each frame Update reads
 * input into fingersPositions and the per-button finger ids, advances the hold timers behind the
 * red bar and the angle repeat, drains milk while a leak rate is set, and steps any running fade.
 * Values cached by SetHudSize (hudHeight, hudBarsStartPosX, spoonButtonWidth) feed all later bar,
 * arrow and hit-test math, so it must run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Hud : MonoBehaviour {
	
	/// <summary>
	/// Seconds the fire button must be held for the red bar, and CurrentFirePowerPercent, to reach
	/// their maximum.
	/// </summary>
	public const int TIME_TO_FILL_RED_BAR = 5;
	/// <summary>
	/// Seconds an angle button must be held before it starts repeating; within this class the angle
	/// only changes through that repeat.
	/// </summary>
	public const float LONG_PRESS_BUTTON_ANGLE_DELAY = 0.6f;	// + 0.1f delay for the first move up/down
	
	
	#region public references
	public AudioClip IncreasingPowerFx;
	public AudioClip AngleChangeFx;
	public GameObject mainCamera;
	public GameObject overlay;
	public GameObject overlayText;	// level 1
	public GameObject kitchen;
	public GameObject catapult;
	
	public GameObject milkBoxWall;
	
	public GameObject milk_amount_box_left;
	public GameObject milk_amount_box_center;
	public GameObject milk_amount_box_right;
	public GameObject milk_amount_box_bg;
	public GameObject milk_amount_white_bar;
	
	public GameObject firePowerBox_left;
	public GameObject firePowerBox_center;
	public GameObject firePowerBox_right;
	
	public GameObject fire_power_box_bg;
	public GameObject fire_power_red_bar;
	
	public GameObject angle_number_0;
	public GameObject angle_number_1;
	public GameObject angle_number_2;
	public GameObject angle_symbol;
	
	public GameObject angle_arrow;
	
	public GameObject dots_25;
	public GameObject dots_50;
	public GameObject dots_75;
	
	/// <summary>
	/// Catapult angle in whole degrees, kept within 0..359 because ChangeAngleLess and
	/// ChangeAnglePlus wrap at the ends; static, so every Hud instance shares it.
	/// </summary>
	public static int CurrentAngle { get; set; }

	public GameObject firePowerArrow;
	/// <summary>
	/// Fire power from 0 to 100, set from how long the fire button has been held (see
	/// UpdateFirePowerRedBar) and read by SetFirePowerArrowPosition.
	/// </summary>
	public static float CurrentFirePowerPercent { get; set; }
	
	/// <summary>
	/// Milk level in percent; starts at 100 and is drained by UpdateMilkAmountWhiteBar while it is
	/// above 25.
	/// </summary>
	public static float CurrentMilkAmountPercentage { get; set; }
	/// <summary>
	/// Leak rate; Update drains milk only while this is above zero, and the drain applied is ten
	/// times this value per second, so a rate of 2 removes 20 percent a second.
	/// </summary>
	public static float CurrentMilkLeakPercentPerSecond { get; set; }

	public GameObject bg;
	
	public GameObject btnAngleLess;
	public GameObject btnAnglePlus;
	public GameObject angleBox;
	
	public GameObject iconCow;
	public GameObject iconBomb;
	
	public GameObject buttonFire;
	
	#endregion
	
	#region private fields
	
	// audio
	private AudioSource firePowerAudioSource;
	private AudioSource angleChangeAudioSource;
	private AudioSource bgMusicAudioSource;
	
	// touch fields
	private Dictionary<int, FingerDetails> fingersPositions = new Dictionary<int, FingerDetails>();
	private float timeTouchButtonFire;	// what's the time the spoon fire button is touched
	private float timeTouchButtonAngleLess;
	private float timeTouchButtonAnglePlus;
	/// <summary>
	/// -1 means no finger holds that button; any other value is the fingerId that claimed it, and
	/// only that finger's moves and release affect the button. The mouse simulation uses the fixed
	/// ids 1 and 7.
	/// </summary>
	private int fingerIdTouchingButtonFire = -1;
	private int fingerIdTouchingButtonAngleLess = -1;
	private int fingerIdTouchingButtonAnglePlus = -1;
	
	// overlay and camera fade in/out
	private bool fadingIn;
	/// <summary>
	/// Each fade sets its own flag on its first call so Update keeps calling it every frame, and
	/// clears it when alpha reaches its end value. If both are set, Update runs only the fade-in.
	/// </summary>
	private bool fadingOut;

	// general private
	private int hudHeight = 100;
	/// <summary>
	/// Left edge of the bar area and the fire button width, both stored by SetHudSize and reused by
	/// bar and arrow math and by the touch hit tests.
	/// </summary>
	private float hudBarsStartPosX;
	private float spoonButtonWidth;
	/// <summary>
	/// Overlay alpha on the 0..255 scale of Color32; starts fully opaque so the scene stays hidden
	/// until the first fade-in.
	/// </summary>
	private float currentOverlayAlpha = 255f;
	private string angleStr = string.Empty;
	/// <summary>
	/// Time gathered since the last repeated angle step; shared by both angle buttons.
	/// </summary>
	private float updateAngleTimeAccumulated;
	/// <summary>
	/// Set the first time the milk is no longer above 25 percent, so the leak particles are stopped
	/// only once.
	/// </summary>
	private bool leakStoped = false;
	
	// update/refresh optimizations
	private RectTransform whiteBarRect;	//optimization
	
	#endregion
	
	#region built-in methods
	
	// Use this for initialization
	private void Start () {
		// Statics are not reset by creating a new Hud, so Start sets them; the angle must be set
		// before refreshHudAngleImage draws it.
		CurrentAngle = 60;
		CurrentMilkAmountPercentage = 100f;	// 100% fill level by default
		CurrentMilkLeakPercentPerSecond = 0f;
		InitReferences();
		// Must run before refreshHudAngleImage, which places the degree symbol from hudHeight; it
		// also draws the milk bar from the 100 percent set above.
		SetHudSize();
		refreshHudAngleImage();
		InitOvelay();
		
		// toggle animation on overlay
		StartCoroutine(FadeInWithDelay(2));
		
		// set fruits
		StartCoroutine(SetFruitsWithDelay());
	}
	
	/// <summary>
	/// Everything is sized from hudHeight, one eighth of the screen width with integer truncation
	/// (a 1000 px wide screen gives 125). Elements go left to right: two angle buttons, the angle
	/// box with its digits, the cow and bomb icons, then the milk and fire-power bars up to the
	/// fire button. Pieces drawn at 100 px high are scaled by hudHeight/100, and each bar's
	/// stretched center piece is scaled so left cap, center and right cap span the bar width.
	/// </summary>
	private void SetHudSize () {
		hudHeight = Screen.width * 100 / 800;	// hud height derivates from screen width
		
		
		RectTransform bg_RT = bg.GetComponent<RectTransform>();
		bg_RT.sizeDelta = new Vector2(bg_RT.sizeDelta.x, hudHeight);
		
		// With hudHeight 200 these are integer results: diameter 158, left margin 14, top margin
		// 16. The plus button then starts at 186 and the angle box at 358 (three margins plus two
		// diameters).
		float angleButtonDiameter = hudHeight * 79/100;
		float angleButtonMarginLeft = hudHeight * 7/100;
		float angleButtonMarginTop = hudHeight * 8/100;
		
		RectTransform btnLes_RT = btnAngleLess.GetComponent<RectTransform>();
		btnLes_RT.sizeDelta = new Vector2(angleButtonDiameter, angleButtonDiameter);
		btnLes_RT.anchoredPosition = new Vector2(angleButtonMarginLeft, angleButtonMarginTop);
		
		RectTransform btnPlus_RT = btnAnglePlus.GetComponent<RectTransform>();
		btnPlus_RT.sizeDelta = new Vector2(angleButtonDiameter, angleButtonDiameter);
		btnPlus_RT.anchoredPosition = new Vector2(angleButtonMarginLeft*2 + angleButtonDiameter, angleButtonMarginTop);
		
		// angle box
		RectTransform angleBox_RT = angleBox.GetComponent<RectTransform>();
		angleBox_RT.sizeDelta = new Vector2(hudHeight, hudHeight);
		angleBox_RT.anchoredPosition = new Vector2(angleButtonMarginLeft*3 + angleButtonDiameter*2, 0);
		
		// angle number and symbol		
		float angleNumberWidth = hudHeight * 22.96f/100;
		float angleNumberHeight = hudHeight * 69.9f/100;
		
		// hudHeight/2 is integer division, so the digits are centred vertically to within half a
		// pixel.
		float angleNumberMarginTop = hudHeight/2 - angleNumberHeight/2f;
		
		//0
		RectTransform angleNumImgCenter_RT = angle_number_0.GetComponent<RectTransform>();
		angleNumImgCenter_RT.sizeDelta = new Vector2(angleNumberWidth, angleNumberHeight);

		// The first digit starts at the box's left plus a third of hudHeight, minus one digit
		// width; each later digit is one width further right.
		float angleNumberMarginLeft = angleBox_RT.anchoredPosition.x + hudHeight/3 - angleNumberWidth;
	
		angleNumImgCenter_RT.anchoredPosition = new Vector2(angleNumberMarginLeft, angleNumberMarginTop);
		
		//1
		RectTransform angleNumImgLeft_RT = angle_number_1.GetComponent<RectTransform>();
		angleNumImgLeft_RT.sizeDelta = new Vector2(angleNumberWidth, angleNumberHeight);
		
		angleNumberMarginLeft += angleNumberWidth;
	
		angleNumImgLeft_RT.anchoredPosition = new Vector2(angleNumberMarginLeft, angleNumberMarginTop);
		
		//2
		RectTransform angleNumImgRight_RT = angle_number_2.GetComponent<RectTransform>();
		angleNumImgRight_RT.sizeDelta = new Vector2(angleNumberWidth, angleNumberHeight);

		// Recomputed from the box position rather than incremented, which gives the same spot: two
		// widths past the first digit.
		angleNumberMarginLeft = angleBox_RT.anchoredPosition.x + hudHeight/3 - angleNumberWidth + angleNumberWidth * 2f;
	
		angleNumImgRight_RT.anchoredPosition = new Vector2(angleNumberMarginLeft, angleNumberMarginTop);
		
		//symbol
		RectTransform angleSymbImgRight_RT = angle_symbol.GetComponent<RectTransform>();
		angleSymbImgRight_RT.sizeDelta = new Vector2(angleNumberWidth, angleNumberHeight);
		
		angleNumberMarginLeft += angleNumberWidth;
		// This puts the symbol two widths past the third digit; refreshHudAngleImage later moves
		// it with transform.position according to how many digits are shown.
		float angleSymbolMarginLeft = angleNumberMarginLeft + angleNumberWidth;
	
		angleSymbImgRight_RT.anchoredPosition = new Vector2(angleSymbolMarginLeft, angleNumberMarginTop);
		
		// cow icon
		RectTransform cowIcon_RT = iconCow.GetComponent<RectTransform>();
		// The cow icon sits just right of the angle box, flush with the HUD top; the bomb below it
		// sits on the HUD bottom. Both are 80 percent of hudHeight wide.
		cowIcon_RT.sizeDelta = new Vector2(hudHeight * 80/100, hudHeight * 60/100);
		cowIcon_RT.anchoredPosition = new Vector2(angleBox_RT.anchoredPosition.x + hudHeight, hudHeight - cowIcon_RT.sizeDelta.y);
		
		// bomb icon
		RectTransform bombIcon_RT = iconBomb.GetComponent<RectTransform>();
		bombIcon_RT.sizeDelta = new Vector2(hudHeight * 80/100, hudHeight * 42/100);
		bombIcon_RT.anchoredPosition = new Vector2(angleBox_RT.anchoredPosition.x + hudHeight, 0);
		
		float fireButtonWidth = hudHeight * 110.19f/100;
		float fireButtonHeight = hudHeight * 85.8f/100;
		float fireButtonMarginTop = hudHeight * 5.1f/100;
		
		// fire button
		RectTransform fireButton_RT = buttonFire.GetComponent<RectTransform>();
		fireButton_RT.sizeDelta = new Vector2(fireButtonWidth, fireButtonHeight);
		fireButton_RT.anchoredPosition = new Vector2(-fireButtonWidth, fireButtonMarginTop);
		
		// Kept so touches can later be hit-tested against this width measured from the right
		// screen edge.
		spoonButtonWidth = fireButtonWidth;
		
		// HUD screen start posX
		float hudBarsAreaStartPosX = cowIcon_RT.anchoredPosition.x + cowIcon_RT.sizeDelta.x;
		// The bars start right after the cow icon's right edge.
		hudBarsStartPosX = hudBarsAreaStartPosX;
		
		// screen width - spoon button
		float milkBarMaxWidth = Screen.width - hudBarsAreaStartPosX - fireButtonWidth; 
		
		//**********************
		// milk amount box and bar
		//**********************
		
		float milkBarMarginTop = hudHeight * 42/100;
		float scale = hudHeight / 100f; // box height is 100px
		
		// milk_amount_box_left
		RectTransform milkBoxLeft_RT = milk_amount_box_left.GetComponent<RectTransform>();
		milkBoxLeft_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX, milkBarMarginTop);
		milkBoxLeft_RT.localScale = new Vector3(scale, scale, 1);
		
		// milk_amount_box_center
		float milkBoxCenterPosX = hudHeight * 13/100;
		float milkBoxCenterX = hudBarsAreaStartPosX + milkBoxCenterPosX;
		
		RectTransform milkBoxCenter_RT = milk_amount_box_center.GetComponent<RectTransform>();	
		milkBoxCenter_RT.anchoredPosition = new Vector3(milkBoxCenterX, milkBarMarginTop);
		// Example with hudHeight 200 and a 1000 px milk bar: each cap is 26 px (13 percent), so
		// the 82 px center piece is scaled to (1000 - 52) / 82 = 11.56.
		float scaleX = (milkBarMaxWidth - milkBoxCenterPosX * 2f) / 82f; // center box's width is 82px
		milkBoxCenter_RT.localScale = new Vector3(scaleX, scale);
		
		// milk_amount_box_right
		RectTransform milkBoxRight_RT = milk_amount_box_right.GetComponent<RectTransform>();
		// The right cap starts one cap width before the bar's right end.
		milkBoxRight_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + milkBarMaxWidth - milkBoxCenterPosX, milkBarMarginTop);
		milkBoxRight_RT.localScale = new Vector3(scale, scale, 1);	// right box's width is 13px
		
		// milk_amount_box_bg
		float milkBarBgMarginTop = hudHeight * 51.50f/100f;
		float barBgPosX = hudHeight * 3.20f/100;
		RectTransform milkBarBg_RT = milk_amount_box_bg.GetComponent<RectTransform>();
		milkBarBg_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + barBgPosX, milkBarBgMarginTop);
		// The background is inset by barBgPosX (3.2 percent of hudHeight) on both sides.
		scaleX = (milkBarMaxWidth - barBgPosX * 2f) / 47f;		// bg rect width is 47px
		milkBarBg_RT.localScale = new Vector3(scaleX, scale);
		
		// milk_amount_white_bar
		float milkBarMarginWhiteBarTop = hudHeight * 52.10f/100f;
		RectTransform milkBarWhite_RT = milk_amount_white_bar.GetComponent<RectTransform>();
		milkBarWhite_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + barBgPosX, milkBarMarginWhiteBarTop);
		// This x scale only lasts until the next line; UpdateMilkAmountWhiteBar sets it from the
		// milk level. It reads hudBarsStartPosX and spoonButtonWidth, which are stored above and
		// must be set before this call.
		milkBarWhite_RT.localScale = new Vector3(2f, scale, 1);
		
		UpdateMilkAmountWhiteBar();
		
		// *****************************
		// fire power button and bar
		// *****************************
	
		float firePowerBarMaxWidth = Screen.width - hudBarsAreaStartPosX - spoonButtonWidth * 0.7f; 
		
		//**********************
		// fir power box and bar
		//**********************
		
		float firePowerBarMarginTop = hudHeight * 0.1f/100;
		
		// firePowerBox_left
		RectTransform firePowerBoxLeft_RT = firePowerBox_left.GetComponent<RectTransform>();
		firePowerBoxLeft_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX, firePowerBarMarginTop);
		firePowerBoxLeft_RT.localScale = new Vector3(scale, scale, 1);
		
		// firePowerBox_center
		RectTransform firePowerBoxCenter_RT = firePowerBox_center.GetComponent<RectTransform>();	
		// Reuses the milk center's x and cap width, so both bars start at the same place.
		firePowerBoxCenter_RT.anchoredPosition = new Vector3(milkBoxCenterX, firePowerBarMarginTop);
		float scaleX2 = (firePowerBarMaxWidth - milkBoxCenterPosX * 2f) / 82f; // center box's width is 82px
		firePowerBoxCenter_RT.localScale = new Vector3(scaleX2, scale, 1);
		
		// firePowerBox_right
		RectTransform firePowerBoxRight_RT = firePowerBox_right.GetComponent<RectTransform>();
		firePowerBoxRight_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + firePowerBarMaxWidth - milkBoxCenterPosX, firePowerBarMarginTop);
		firePowerBoxRight_RT.localScale = new Vector3(scale, scale, 1);	// right box's width is 13px
		
		// firePowerBox_bg
		float firePowerBarBgMarginTop = hudHeight * 10.50f/100f;
		RectTransform firePowerBarBg_RT = fire_power_box_bg.GetComponent<RectTransform>();
		firePowerBarBg_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + barBgPosX, firePowerBarBgMarginTop);
		float scaleX3 = (firePowerBarMaxWidth - barBgPosX * 2f) / 47f;		// bg rect width is 47px
		firePowerBarBg_RT.localScale = new Vector3(scaleX3, scale);
		
		// fire_power_red_bar
		float firePowerBarRedBarMarginTop = hudHeight * 10.50f/100f;
		RectTransform firePowerBarRed_RT = fire_power_red_bar.GetComponent<RectTransform>();
		firePowerBarRed_RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + barBgPosX, firePowerBarRedBarMarginTop);
		// The red bar starts with zero width; UpdateFirePowerRedBar grows it while the fire button
		// is held.
		firePowerBarRed_RT.localScale = new Vector3(0, scale, 1);	// 0 = default bar width
		
		// bar pieces marks
		float dotsPosY = hudHeight * 9.90f/100;
		
		RectTransform dots25RT = dots_25.GetComponent<RectTransform>();
		// Marks sit at a quarter, half and three quarters of the fire-power bar width, measured
		// from the bar area start.
		dots25RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + firePowerBarMaxWidth * 25f/100f, dotsPosY);
		
		RectTransform dots50RT = dots_50.GetComponent<RectTransform>();
		dots50RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + firePowerBarMaxWidth * 50f/100f, dotsPosY);
		
		RectTransform dots75RT = dots_75.GetComponent<RectTransform>();
		dots75RT.anchoredPosition = new Vector2(hudBarsAreaStartPosX + firePowerBarMaxWidth * 75f/100f, dotsPosY);
		
		dots_25.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
		dots_50.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
		dots_75.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);

		// firePowerArrow
		RectTransform firePowerArrow_RT = firePowerArrow.GetComponent<RectTransform>();
		// Subtracting half the arrow's scaled width centres the arrow on the left edge of the bar
		// background.
		float arrowMarginLeft = hudBarsAreaStartPosX + barBgPosX - firePowerArrow_RT.sizeDelta.x/2f * scale;
		float arrowMarginTop = hudHeight * 8/100;
		firePowerArrow_RT.anchoredPosition = new Vector2(arrowMarginLeft, arrowMarginTop);
		firePowerArrow_RT.localScale = new Vector3(scale, scale, 1);
	}
	
	/// <summary>
	/// Shows "Level N", with N one more than the kitchen's current level, and keeps the black
	/// overlay up for delay seconds. It then hides the text and makes the first FadeIn call, which
	/// sets fadingIn so Update finishes the fade.
	/// </summary>
	private IEnumerator FadeInWithDelay (float delay) {
		overlayText.GetComponent<Text>().text = "Level " + (kitchen.GetComponent<Kitchen>().GetCurrentLevel() + 1);
		yield return new WaitForSeconds(delay);
		overlayText.SetActive(false);
		FadeIn();
	}
	
	/// <summary>
	/// The fire-power sound comes from this object's AudioSource, the angle click from the object
	/// named hud_bg, and the music from the kitchen; FadeOut lowers that music volume.
	/// </summary>
	private void InitReferences() {
		firePowerAudioSource = GetComponent<AudioSource>();
		angleChangeAudioSource = GameObject.Find("hud_bg").GetComponent<AudioSource>();
		bgMusicAudioSource = kitchen.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	private void Update () {
		
		// Any exception inside is swallowed, and the remaining steps are skipped for this frame
		// only.
		try{
			
			// In Unity the Android back button also reports as Escape.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
			
			// Runs first, so the hold timers below see button ids claimed or released this frame.
			UpdateTouchInfo ();
			
			if (fingerIdTouchingButtonFire > -1) {	// is spoon button touched
				timeTouchButtonFire += Time.deltaTime;
				
				UpdateFirePowerRedBar ();
			}
			
			if (fingerIdTouchingButtonAngleLess > -1) {
				timeTouchButtonAngleLess += Time.deltaTime;
				
				UpdateAngleLessLongPress ();
			}
			
			if (fingerIdTouchingButtonAnglePlus > -1) {
				timeTouchButtonAnglePlus += Time.deltaTime;
				
				UpdateAnglePlusLongPress ();
			}
			
			// At zero leak the bar keeps its last drawn width.
			if (CurrentMilkLeakPercentPerSecond > 0) {
				UpdateMilkAmountWhiteBar();
			}
			
			if (fadingIn) {
				FadeIn();
			}
			else if (fadingOut) {
				FadeOut();
			}
		}
		catch (Exception) {
		}
	}
	#endregion
	
	#region specific methods
	
	/// <summary>
	/// The overlay covers the screen by scaling it to the screen size in pixels, not by resizing
	/// its rect.
	/// </summary>
	private void InitOvelay () {
		RectTransform overlay_RT = overlay.GetComponent<RectTransform>();
		overlay_RT.localScale = new Vector3(Screen.width, Screen.height, 1);
	}
	
	/// <summary>
	/// Each call lowers alpha by 80 per second of frame time, so going from 255 to clear takes
	/// about 3.2 seconds. The byte cast drops the fraction.
	/// </summary>
	private void FadeIn () {
		fadingIn = true;
		
		currentOverlayAlpha -= Time.deltaTime * 80f;
		
		if (currentOverlayAlpha <= 0) {
			currentOverlayAlpha = 0f;
			fadingIn = false;
		}
		
		overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte)currentOverlayAlpha);

	}
	
	// fade in/out game animation
	public void FadeOut () {
		// One outside call sets fadingOut, and Update then repeats this until alpha reaches 255,
		// rising by 25 per second (about 10 seconds from clear to black). Music volume drops by
		// 0.001 per call, so its rate follows frame rate: 60 frames a second lowers it by 0.06 a
		// second. Math.Max keeps the volume from going negative.
		fadingOut = true;
		
		currentOverlayAlpha += Time.deltaTime * 25f;
		
		bgMusicAudioSource.volume = Math.Max(0f, bgMusicAudioSource.volume - 1f / 1000f);
		
		if (currentOverlayAlpha >= 255f) {
			currentOverlayAlpha = 255f;
			fadingOut = false;
		}
		
		overlay.GetComponent<Image>().color = new Color32(0, 0, 0, (byte)currentOverlayAlpha);
	}
	
	/// <summary>
	/// Once the plus button has been held past LONG_PRESS_BUTTON_ANGLE_DELAY, this adds frame time
	/// and steps the angle up each time more than 0.1 seconds has gathered, roughly every seventh
	/// frame at 60 frames a second.
	/// </summary>
	private void UpdateAnglePlusLongPress () {
		if (timeTouchButtonAnglePlus > LONG_PRESS_BUTTON_ANGLE_DELAY) {
			updateAngleTimeAccumulated += Time.deltaTime;
			
			if (updateAngleTimeAccumulated > 0.1f) {	// update CatapultAngle every 0.1 sec   (0.1f delay because of the first plus/less touch event)
				updateAngleTimeAccumulated = 0;

				ChangeAnglePlus();
			}
		}
	}
	
	/// <summary>
	/// Same as the plus version but steps down. The accumulator is shared, so switching buttons
	/// carries over its leftover time.
	/// </summary>
	private void UpdateAngleLessLongPress () {
		if (timeTouchButtonAngleLess > LONG_PRESS_BUTTON_ANGLE_DELAY) {
			updateAngleTimeAccumulated += Time.deltaTime;
			
			if (updateAngleTimeAccumulated > 0.1f) {		// update CatapultAngle every 0.1 sec
				updateAngleTimeAccumulated = 0;
				
				ChangeAngleLess();
			}
		}
	}
	
	/// <summary>
	/// Steps down one degree, wrapping 0 to 359, redraws the digits and arrow, and plays the click.
	/// </summary>
	public void ChangeAngleLess () {
		if (CurrentAngle == 0) {
			CurrentAngle = 359;
		}
		else {
			CurrentAngle--;
		}	
		
		refreshHudAngleImage();
		
		angleChangeAudioSource.Play();
	}
	
	/// <summary>
	/// Steps up one degree, wrapping 359 to 0; unlike ChangeAngleLess it also turns looping off on
	/// the click source before playing.
	/// </summary>
	public void ChangeAnglePlus () {
		if (CurrentAngle == 359) {
			CurrentAngle = 0;
		}
		else {
			CurrentAngle++;
		}
		
		refreshHudAngleImage();
		
		angleChangeAudioSource.loop = false;
		angleChangeAudioSource.Play();
	}
	
	/// <summary>
	/// Shows one, two or three digit images depending on the angle. It picks each digit's slice of
	/// the number texture through getNumberTexCoordX, moves the degree symbol past the last shown
	/// digit, and sets the arrow's z rotation to the angle minus 90. Example: 135 shows all three
	/// digits, puts the symbol at 2.57 hudHeights, and turns the arrow to 45.
	/// </summary>
	private void refreshHudAngleImage () {
		
		// hide/show right cifers
		
		if (CurrentAngle > 9) {
			angle_number_1.SetActive(true);
		}
		else {
			angle_number_1.SetActive(false);
		}
		
		if (CurrentAngle > 99) {
			angle_number_2.SetActive(true);
		}
		else {
			angle_number_2.SetActive(false);
		}
		
		// update angle cifers and symbol, description 
		// implemented as condition because different coordinates
		
		float angleSymbolMarginTop = hudHeight * 69.75f/100f;
		
		// Digits are read from the decimal string, so angleStr[1] and [2] are only read when the
		// checks below show there are that many digits.
		angleStr = CurrentAngle.ToString();
		
		angle_number_0.GetComponent<RawImage>().uvRect = new Rect(getNumberTexCoordX(angleStr[0].ToString()), 0.1f, 0.08f, 0.9f);
		
		// The later checks overwrite the symbol position, so the last one that matches decides it.
		if (CurrentAngle <= 9) {	// one cifer    111/310
			float angleSymbolMarginLeft = hudHeight * 209/100f;
			angle_symbol.transform.position = new Vector3(angleSymbolMarginLeft, angleSymbolMarginTop);
		}

		
		if (CurrentAngle > 9) {	// two cifers    147/310
			float angleSymbolMarginLeft2 = hudHeight * 233/100f;
			angle_symbol.transform.position = new Vector3(angleSymbolMarginLeft2, angleSymbolMarginTop);
			angle_number_1.GetComponent<RawImage>().uvRect = new Rect(getNumberTexCoordX(angleStr[1].ToString()), 0.1f, 0.08f, 0.9f);
		}
		
		if (CurrentAngle > 99) {	// three cifers    184/310
			float angleSymbolMarginLeft3 = hudHeight * 257/100f;
			angle_symbol.transform.position = new Vector3(angleSymbolMarginLeft3, angleSymbolMarginTop);
			angle_number_2.GetComponent<RawImage>().uvRect = new Rect(getNumberTexCoordX(angleStr[2].ToString()), 0.1f, 0.08f, 0.9f);
		}
		
		// rotate arrow
		angle_arrow.transform.eulerAngles = new Vector3(angle_arrow.transform.eulerAngles.x, angle_arrow.transform.eulerAngles.y, CurrentAngle - 90);
	}
	
	/// <summary>
	/// Returns the left u offset of a digit's slice in the number texture. The offsets are uneven,
	/// so a table is used instead of a multiple. Anything other than "0" to "9" gets the same
	/// offset as "0".
	/// </summary>
	private float getNumberTexCoordX (string numberStr) {
		switch (numberStr) {
		case "0":
			return 0f;
		case "1":
			return 0.09f;
		case "2":
			return 0.18f;
		case "3":
			return 0.285f;
		case "4":
			return 0.386f;
		case "5":
			return 0.492f;
		case "6":
			return 0.59f;
		case "7":
			return 0.695f;
		case "8":
			return 0.805f;
		case "9":
			return 0.909f;
		default:
			return 0f;
		}
	}
	
	/// <summary>
	/// Moves the fire-power arrow right from the start spot used by SetHudSize, by
	/// CurrentFirePowerPercent of the bar width. That width also subtracts both background insets.
	/// Example: hudHeight 100 gives insets of 3.2 each, so with 600 px left after the start and 0.7
	/// button widths, 50 percent moves the arrow (600 - 6.4) / 2 = 296.8 px.
	/// </summary>
	public void SetFirePowerArrowPosition() {
		RectTransform firePowerArrow_RT = firePowerArrow.GetComponent<RectTransform>();
		float barBgPosX = hudHeight * 3.20f/100;
		float scale = hudHeight / 100f; // box height is 100px
		float arrowMarginLeft = hudBarsStartPosX + barBgPosX - firePowerArrow_RT.sizeDelta.x/2f * scale;
		float arrowMarginTop = hudHeight * 8/100;
		
		float firePowerBarMaxWidth = Screen.width - hudBarsStartPosX - spoonButtonWidth * 0.7f - barBgPosX * 2; 
		float newPosX = arrowMarginLeft + CurrentFirePowerPercent * firePowerBarMaxWidth / 100f;
		
		firePowerArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(newPosX, arrowMarginTop);
	}

	/// <summary>
	/// On Android, sorts this frame's touches into added, moved (stationary counts as moved) and
	/// removed. It then drops tracked fingers that were not reported at all and runs zoom once,
	/// after all positions are updated. In the Windows editor the mouse stands in; on other
	/// platforms this reads no input.
	/// </summary>
	private void UpdateTouchInfo () {

		if (Application.platform == RuntimePlatform.Android) {
			fingerIdsFound.Clear();
			
			// fingerIdsFound collects ids still down this frame; ended or canceled ids are left
			// out because FingerRemoved has already handled them.
			foreach (Touch touch in Input.touches) {
				switch(touch.phase) {
				case TouchPhase.Began:
					FingerAdded(touch);
					fingerIdsFound.Add(touch.fingerId);
					break;
				case TouchPhase.Moved:
					FingerMoved(touch);
					fingerIdsFound.Add(touch.fingerId);
					break;
				case TouchPhase.Stationary:
					FingerMoved(touch);
					fingerIdsFound.Add(touch.fingerId);
					break;
				case TouchPhase.Ended:
					FingerRemoved(touch.fingerId);
					break;
				case TouchPhase.Canceled:
					FingerRemoved(touch.fingerId);
					break;
				}
			}
			
			// remove those fingers that dissappeared silently (without TouchPhase: Ended or Canceled)
			fingersRemovedSilently.Clear();
			foreach (KeyValuePair<int, FingerDetails> pair in fingersPositions) {
				if (!fingerIdsFound.Contains(pair.Key)) {
					fingersRemovedSilently.Add(pair.Key);
				}
			}
			
			for (int i = 0; i < fingersRemovedSilently.Count; i++) {
				FingerRemoved(fingersRemovedSilently[i]);
			}
			
			RefreshCameraZoom();
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor) {
			simulateTouchWithMouse();
		}
	}

	/// <summary>
	/// Tracks a new finger and, if it lands in the HUD strip, claims whichever free button it is
	/// over. For a new finger, Last and Current both end at the touch point, so its first frame
	/// shows zero movement.
	/// </summary>
	private void FingerAdded(Touch touch) {
		if (!fingersPositions.ContainsKey(touch.fingerId)) {
			fingersPositions.Add(touch.fingerId, new FingerDetails {
				CurrentPosition = new Vector2(touch.position.x, touch.position.y)
				});
		}
		
		fingersPositions[touch.fingerId].LastPosition = fingersPositions[touch.fingerId].CurrentPosition;
		fingersPositions[touch.fingerId].CurrentPosition = new Vector2(touch.position.x, touch.position.y);
		
		
		// Each button is claimed only while no other finger holds it, so a second finger on a held
		// button is ignored.
		if (touch.position.y <= hudHeight) {	// HUD zone
			
			//********************************************
			// SpoonButtonFire logics
			//********************************************
			
			if (fingerIdTouchingButtonFire == -1) {
				
				// Fire only arms while the catapult holds an olive and is not already firing;
				// otherwise this touch does nothing for the fire button.
				if (touch.position.x > Screen.width - spoonButtonWidth) {	// spoon button touched
					
					if (catapult.GetComponent<Catapult>().GetHasOlive() && !catapult.GetComponent<Catapult>().GetIsFiringOlive()) {
						
						firePowerAudioSource.clip = IncreasingPowerFx;
						firePowerAudioSource.loop = true;
						firePowerAudioSource.Play();
						
						fingerIdTouchingButtonFire = touch.fingerId;
						// The timer restarts so the red bar and the pitch begin from zero.
						timeTouchButtonFire = 0;
					
					}
					
				}
				
			}
			
			//********************************************
			// AngleButtons logics
			//********************************************
			
			float angleButtonLessRightX = hudHeight * 86/100;
			// The minus button ends at 0.86 HUD heights and the plus button at 1.72 (margins of 0.07,
			// diameters of 0.79, as laid out in SetHudSize). A touch exactly at 0.86 hits neither.
			float angleButtonPlusRightX = hudHeight * 172/100;
			
			//AngleButtonToMinus || AngleButtonToMinus
			if (fingerIdTouchingButtonAngleLess == -1) {
				
				// The fire area starts at about 86 percent of the screen width and the angle
				// buttons end at about 22 percent, so at most one button claims a touch.
				if (touch.position.x < angleButtonLessRightX) {	// AngleButtonToMinus touched
					
					fingerIdTouchingButtonAngleLess = touch.fingerId;
					timeTouchButtonAngleLess = 0;
					
				}
				
			}
			
			//AngleButtonToPlus || AngleButtonToMinus
			if (fingerIdTouchingButtonAnglePlus == -1) {
				
				if (touch.position.x > angleButtonLessRightX) {	// AngleButtonToPlus touched

					if (touch.position.x < angleButtonPlusRightX) {
						
						fingerIdTouchingButtonAnglePlus = touch.fingerId;
						timeTouchButtonAnglePlus = 0;
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Updates a tracked finger and releases any button it slides off. Sliding off the fire button
	/// fires the catapult, just as lifting does, while sliding off an angle button only ends the
	/// hold. A finger not tracked yet is handled as newly added instead.
	/// </summary>
	private void FingerMoved(Touch touch) {
		
		try {
			if (!fingersPositions.ContainsKey(touch.fingerId)) {	// this is to repair bugs
								
				FingerAdded(touch);
				
				return;
			}
			
			fingersPositions[touch.fingerId].LastPosition = fingersPositions[touch.fingerId].CurrentPosition;
			fingersPositions[touch.fingerId].CurrentPosition = new Vector2(touch.position.x, touch.position.y);
			
			
			//********************************************
			// SpoonButtonFire logics
			//********************************************
			
			if (touch.fingerId == fingerIdTouchingButtonFire) {
				
				// Leaving means going above the HUD, left of the button, or to the screen's right
				// or bottom edge.
				if (touch.position.y > hudHeight || touch.position.x < Screen.width - spoonButtonWidth || touch.position.x >= Screen.width || touch.position.y <= 0) {
					
					catapult.GetComponent<Catapult>().Fire();		// fire the catapult
					firePowerAudioSource.Stop();
					
					fingerIdTouchingButtonFire = -1;
					timeTouchButtonFire = 0;
				}
			}
			
			//********************************************
			// AngleButtons logics
			//********************************************
			
			float angleButtonLessRightX = hudHeight * 86/100;
			float angleButtonPlusRightX = hudHeight * 172/100;
			
			//AngleButtonToMinus || AngleButtonToMinus
			if (touch.fingerId == fingerIdTouchingButtonAngleLess) {
				
				if (touch.position.y > hudHeight || touch.position.x > angleButtonLessRightX || touch.position.y <= 0) {
					
					fingerIdTouchingButtonAngleLess = -1;
					timeTouchButtonAngleLess = 0;
					
				}
			}
			
			//AngleButtonToPlus || AngleButtonToMinus
			if (touch.fingerId == fingerIdTouchingButtonAnglePlus) {
				
				// Plus is released when the finger goes above the HUD or leaves the x range
				// between 0.86 and 1.72 hudHeights.
				if (touch.position.y > hudHeight || touch.position.x < angleButtonLessRightX || touch.position.x > angleButtonPlusRightX) {
					
					fingerIdTouchingButtonAnglePlus = -1;
					timeTouchButtonAnglePlus = 0;
					
				}
			}
			

			//********************************************
			// MainScreen touch logics
			//********************************************
			
			if (touch.position.y > hudHeight) {
				
				// A finger resting on the fire button never pans. Zoom runs once a frame, in
				// UpdateTouchInfo, after every finger has moved.
				if (touch.fingerId != fingerIdTouchingButtonFire) {
					RefreshCameraHorizontalPosition();
				}
			}	
		}
		catch(Exception) {
			
		}
	}

	/// <summary>
	/// Stops tracking the finger and frees any button it held. Only the fire button acts on
	/// release: it fires the catapult and stops the power sound.
	/// </summary>
	private void FingerRemoved(int fingerRemovedId) {
		
		if (fingersPositions.ContainsKey(fingerRemovedId)) {		// remove fingerRemoved
			fingersPositions.Remove(fingerRemovedId);
		}
		
		
		//********************************************
		// SpoonButtonFire logics
		//********************************************
		
		if (fingerRemovedId == fingerIdTouchingButtonFire) {
			
			// A removed id of -1 would match the idle fire id; this check keeps that case from
			// firing.
			if (fingerIdTouchingButtonFire > -1) {
				catapult.GetComponent<Catapult>().Fire();		// fire the catapult only if it was
				firePowerAudioSource.Stop();
			}
			
			fingerIdTouchingButtonFire = -1;
			timeTouchButtonFire = 0;
		}
		
		//********************************************
		// AngleButtons logics
		//********************************************
		
		if (fingerRemovedId == fingerIdTouchingButtonAngleLess) {	// press less
			fingerIdTouchingButtonAngleLess = -1;
			timeTouchButtonAngleLess = 0;
		}
		
		if (fingerRemovedId == fingerIdTouchingButtonAnglePlus) {	// press plus
			fingerIdTouchingButtonAnglePlus = -1;
			timeTouchButtonAnglePlus = 0;
		}
		
	}
	
	
	/// <summary>
	/// Scratch lists for UpdateTouchInfo, kept as fields and cleared before each use. The second is
	/// filled while the dictionary is enumerated and applied afterwards, because removing from a
	/// Dictionary inside its foreach throws.
	/// </summary>
	private List<int> fingerIdsFound = new List<int>();
	private List<int> fingersRemovedSilently = new List<int>();
	
	/// <summary>
	/// Counts tracked fingers whose current position is above the HUD strip; pan and zoom use this
	/// to leave HUD fingers out.
	/// </summary>
	private int FingersOnMainScreen() {
		int fingers = 0;
		
		foreach (KeyValuePair<int, FingerDetails> pair in fingersPositions) {
			if (pair.Value.CurrentPosition.y > hudHeight) {
				fingers++;
			}
		}
		
		return fingers;
	}
	
	/// <summary>
	/// Pans the camera on x by the movement of the one finger above the HUD since last frame.
	/// Pixels are divided by 100, and when the camera is further back than z -2 the step is also
	/// multiplied by |z|/3: 30 px at z -9 gives 0.3 * 3 = 0.9 units. Dragging right lowers x, which
	/// is then clamped to -40..40.
	/// </summary>
	private void RefreshCameraHorizontalPosition() {
		try {
			// With none or several fingers above the HUD there is no pan; two or more are left to
			// RefreshCameraZoom.
			if (FingersOnMainScreen() != 1) {	// if fingers touches have changed -> exit the methot before touch is processed for this one frame
				return;
			}
			
			int lonelyFingerId = -1;
			
			
			// While a finger is held in the HUD (fire or angle button), the one above the HUD is
			// found. Otherwise the first entry in dictionary enumeration order is the only one.
			if(fingersPositions.Count > FingersOnMainScreen()) {	// if MainScreen is touched *besides the HUD* find the finger above it
				foreach(KeyValuePair<int, FingerDetails> pair in fingersPositions) {
					if(pair.Key != fingerIdTouchingButtonFire && pair.Value.CurrentPosition.y > hudHeight) {
						lonelyFingerId = pair.Key;
						break;
					}
				}
			}
			else {
				IEnumerator a = fingersPositions.GetEnumerator();
				a.MoveNext();
				lonelyFingerId = ((KeyValuePair<int, FingerDetails>)(a.Current)).Key;
			}
			
			float diffX_percent = (fingersPositions[lonelyFingerId].CurrentPosition.x - fingersPositions[lonelyFingerId].LastPosition.x);
			
			// camera mobbile position strenght percentage
			diffX_percent /= 100f;
			
			// change speed depending on mobbile camera position
			if (mainCamera.transform.position.z < -2) {
				diffX_percent = Mathf.Abs(mainCamera.transform.position.z) * diffX_percent / 3;
			}
			
			float newPosX = mainCamera.transform.position.x - diffX_percent;	//! don't forget that the higher the Z is, the lower the X is

			// set mobbile position boundries
			newPosX = Mathf.Min(40, newPosX);
			newPosX = Mathf.Max(-40, newPosX);
			
			mainCamera.transform.position = new Vector3(newPosX, mainCamera.transform.position.y, mainCamera.transform.position.z);
		}
		catch(Exception) {
		}
	}
	
	/// <summary>
	/// Moves the camera on z by how much the distance between two fingers above the HUD changed
	/// since last frame: spreading raises z toward 0 and pinching lowers it. The pixel change is
	/// divided by 100 and, beyond z -5, multiplied by |z|/3. Example: fingers going from 200 to 260
	/// px apart at z -30 give 0.6 * 10 = 6, so z becomes -24. The result is clamped to -90..0.
	/// </summary>
	private void RefreshCameraZoom() {
		try {
			
			// Zoom needs two or more fingers above the HUD. While a finger is held in the HUD, the
			// first two above it are chosen; otherwise the first two dictionary entries.
			if (FingersOnMainScreen() > 1) {	// if there are more than 1 finger on MainScreen
			
				int fingerId1 = -1;
				int fingerId2 = -1;
				
				if(fingersPositions.Count > FingersOnMainScreen()) {
					foreach(KeyValuePair<int, FingerDetails> pair in fingersPositions) {	// find one finger (HUD excluded)
						if(pair.Key != fingerIdTouchingButtonFire && pair.Value.CurrentPosition.y > hudHeight) {
							fingerId1 = pair.Key;
							break;
						}
					}
					
					foreach(KeyValuePair<int, FingerDetails> pair in fingersPositions) {	// find lonley second finger (HUD and fingerId1 excluded)
						if(pair.Key != fingerIdTouchingButtonFire && pair.Key != fingerId1 && pair.Value.CurrentPosition.y > hudHeight) {
							fingerId2 = pair.Key;
							break;
						}
					}
				}
				
				else {
					// Here every tracked finger is above the HUD and there are at least two, so
					// both MoveNext calls land on entries.
					IEnumerator a = fingersPositions.GetEnumerator();
					a.MoveNext();
					fingerId1 = ((KeyValuePair<int, FingerDetails>)(a.Current)).Key;
					a.MoveNext();
					fingerId2 = ((KeyValuePair<int, FingerDetails>)(a.Current)).Key;
				}
				
				
				float distanceBetweenFingers_lastFrame = Vector2.Distance(fingersPositions[fingerId1].LastPosition, fingersPositions[fingerId2].LastPosition);
				float distanceBetweenFingers_currentFrame = Vector2.Distance(fingersPositions[fingerId1].CurrentPosition, fingersPositions[fingerId2].CurrentPosition);
				
				float diffZoom_percent = Mathf.Abs(distanceBetweenFingers_currentFrame - distanceBetweenFingers_lastFrame);
				diffZoom_percent /= 100f;
				
				
				
				// change speed depending on mobbile camera position
				if (mainCamera.transform.position.z < -5) {
					diffZoom_percent = Mathf.Abs(mainCamera.transform.position.z) * diffZoom_percent / 3;
				}
				
				float newPosZ = (distanceBetweenFingers_currentFrame > distanceBetweenFingers_lastFrame) ? mainCamera.transform.position.z + diffZoom_percent : mainCamera.transform.position.z - diffZoom_percent;
				
				// pay attention the numbers are a mirrow-ish (because of Z position)
				// set mobbile zomm strenght boundries
				newPosZ = Mathf.Min(0, newPosZ);
				newPosZ = Mathf.Max(-90, newPosZ);	// -100 causes particle systems to disappear
				
				mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, newPosZ);
			}
			
			
			
		}
		catch(Exception) {
		}
	}
	
	private void simulateTouchWithMouse () {
		try {
			
			//********************************************
			// SpoonButtonFire logics
			//********************************************
			bool fireButtonTouched = false;
			
			if (Input.GetMouseButton(0)) {
				if (Input.mousePosition.y <= hudHeight) {		// HUD zone
					if (Input.mousePosition.x > Screen.width - spoonButtonWidth) {	// spoon touched
						
						if (catapult.GetComponent<Catapult>().GetHasOlive() && !catapult.GetComponent<Catapult>().GetIsFiringOlive()) {
							if (fingerIdTouchingButtonFire == -1) {
								firePowerAudioSource.clip = IncreasingPowerFx;
								firePowerAudioSource.loop = true;
								firePowerAudioSource.Play();
							}
							
							// The fire timer is not reset here; the last release left it at 0, and
							// Update counts it up while the id is set.
							fingerIdTouchingButtonFire = 1;		// simulate finger id
							fireButtonTouched = true;
						}
					}
				}
			}
			
			if (!fireButtonTouched) {
				if (fingerIdTouchingButtonFire > -1) {
					catapult.GetComponent<Catapult>().Fire();		// fire the catapult
					firePowerAudioSource.Stop();
				}
				
				fingerIdTouchingButtonFire = -1;
				timeTouchButtonFire = 0;
			}
			
			float angleButtonLessRightX = hudHeight * 86/100;
			float angleButtonPlusRightX = hudHeight * 172/100;
			
			// AngleButtonToMinus || AngleButtonToMinus
			bool angleLessTouched = false;
			
			if (Input.GetMouseButton(0)) {
				if (Input.mousePosition.y <= hudHeight) {		// HUD zone
					if (Input.mousePosition.x < angleButtonLessRightX) {	// less
						if (fingerIdTouchingButtonAngleLess == -1) {
							fingerIdTouchingButtonAngleLess = 7;		// simulate finger id
							timeTouchButtonAngleLess = 0;
						}
						
						angleLessTouched = true;
					}
				}
			}
			
			if (!angleLessTouched && fingerIdTouchingButtonAngleLess > -1) {
				fingerIdTouchingButtonAngleLess = -1;
				timeTouchButtonAngleLess = 0;
			}
			
			//AngleButtonToPlus || AngleButtonToMinus
			bool anglePlusTouched = false;
			
			if (Input.GetMouseButton(0)) {
				if (Input.mousePosition.y <= hudHeight) {		// HUD zone
					if (Input.mousePosition.x > angleButtonLessRightX) {	// plus
						// This upper bound is inclusive, while the touch code uses a strict
						// less-than.
						if (Input.mousePosition.x <= angleButtonPlusRightX) {
							if (fingerIdTouchingButtonAnglePlus == -1) {
								fingerIdTouchingButtonAnglePlus = 7;		// simulate finger id
								timeTouchButtonAnglePlus = 0;
							}
							
							anglePlusTouched = true;
						}
					}
				}
			}
			
			if (!anglePlusTouched && fingerIdTouchingButtonAnglePlus > -1) {
				fingerIdTouchingButtonAnglePlus = -1;
				timeTouchButtonAnglePlus = 0;
			}
			
			// mouse is pressed
			if (Input.GetMouseButton(0)) {
				// The first pressed frame only records finger 9 with equal positions; panning
				// starts next frame, once there is a delta.
				if (!fingersPositions.ContainsKey(9)) {
					fingersPositions.Add(9, new FingerDetails {
						CurrentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y),
						LastPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
						});
				}
				else {
					fingersPositions[9].LastPosition = fingersPositions[9].CurrentPosition;
					fingersPositions[9].CurrentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					
					RefreshCameraHorizontalPosition();
				}
			}
			else {
				if (fingersPositions.ContainsKey(9)) {
					fingersPositions.Remove(9);
				}
			}
			
			
			// A key is pressed (zoom)
			if (Input.GetKey(KeyCode.A)) {
				if (fingersPositions.ContainsKey(8)) {
					// Finger 8 stays at (5, 200), so the zoom distance changes only as the mouse
					// moves toward or away from that point. It counts as above the HUD only while
					// hudHeight is below 200, and zoom also needs the mouse held above the HUD.
					fingersPositions[8].LastPosition = new Vector2(5, 200);
				}
				else {
					fingersPositions.Add(8, new FingerDetails {
						CurrentPosition = new Vector2(5, 200),
						LastPosition = new Vector2(5, 200)
						});
				}
				
				RefreshCameraZoom();
			}
			else {
				if (fingersPositions.ContainsKey(8)) {
					fingersPositions.Remove(8);
				}
			}
		}
		catch(Exception) {
		}
	}
	
	#endregion
		
		
	/// <summary>
	/// Grows the red bar with hold time, reaching the maximum x scale after TIME_TO_FILL_RED_BAR
	/// seconds. Example: a 2 s hold gives 2/5 of the maximum, CurrentFirePowerPercent 40, and a
	/// sound pitch of 2/4 + 1.2 = 1.7. Past 5 s the bar stays full, but the percent and pitch keep
	/// their last values from before the limit.
	/// </summary>
	private void UpdateFirePowerRedBar () {
		float barBgPosX = hudHeight * 3.20f/100;
		float scale = hudHeight / 100f; // box height is 100px
		float scaleX = 0;
		// When timeTouchButtonFire is 0 the X scale stays 0, so the bar collapses to nothing.
		if (timeTouchButtonFire > 0) {
			float firePowerBarMaxWidth = Screen.width - hudBarsStartPosX - spoonButtonWidth * 0.7f - barBgPosX * 2; 
			float maxScaleX = firePowerBarMaxWidth / 34;
			
			if (timeTouchButtonFire > TIME_TO_FILL_RED_BAR) {
				scaleX = maxScaleX;
			}
			else {
				scaleX = timeTouchButtonFire * maxScaleX / TIME_TO_FILL_RED_BAR;
				firePowerAudioSource.pitch = timeTouchButtonFire/4 + 1.2f;
				CurrentFirePowerPercent = 100f * scaleX / maxScaleX;
			}
		}
		
		fire_power_red_bar.GetComponent<RectTransform>().localScale = new Vector3(scaleX, scale);
	}
	
	/// <summary>
	/// Drains the milk at ten times the leak rate per second and redraws the white bar and the
	/// wall's Rigidbody mass to match (1 at full, 0.5 at half). The drain only runs while the level
	/// is above 25. The last step may take it below 25, after which the bar is frozen and the leak
	/// particles are stopped once.
	/// </summary>
	private void UpdateMilkAmountWhiteBar () {
		// Looked up on first use and cached, since Update may call this every frame.
		if (whiteBarRect == null) {
			whiteBarRect = milk_amount_white_bar.GetComponent<RectTransform>();
		}
		
		if (CurrentMilkAmountPercentage > 25) {
			CurrentMilkAmountPercentage -= CurrentMilkLeakPercentPerSecond * Time.deltaTime * 10;
			
			// The white bar's full width is the milk bar's, less 6 percent of hudHeight; at 50
			// percent the x scale is half of that width divided by 34.
			float milkBarMaxWidth = Screen.width - hudBarsStartPosX - spoonButtonWidth; 
		
			milkBarMaxWidth -= hudHeight * 6/100; // correction
		
			float maxScaleX = milkBarMaxWidth / 34;
		
			float scaleX = maxScaleX * CurrentMilkAmountPercentage / 100;

			whiteBarRect.localScale = new Vector3(scaleX, whiteBarRect.localScale.y);
			
			milkBoxWall.GetComponent<Rigidbody>().mass = CurrentMilkAmountPercentage / 100;
		}
		else {
			if (!leakStoped) {
				leakStoped = true;
				// stop leak particle system
				milkBoxWall.GetComponent<MilkBoxWall>().StopLeakingParticleSystem();
			}
		}
	
	}
	
	/// <summary>
	/// Waits 0.3 s before laying out the fruit row.
	/// </summary>
	private IEnumerator SetFruitsWithDelay () {
		yield return new WaitForSeconds(0.3f);
		SetFruits();
	}
	
	/// <summary>
	/// Finds the fifteen fruit images by name and shows only the first N, where N is the saved
	/// difficulty; if none was saved N is 0 and all are hidden. Each shown fruit is a square one
	/// fifteenth of the screen wide, integer-divided (800 px gives 53 px), placed left to right at
	/// height hudHeight. The rest are deactivated.
	/// </summary>
	private void SetFruits () {
		List<GameObject> fruitList = new List<GameObject>();
		fruitList.Add(GameObject.Find("fruit_01_cherry"));
		fruitList.Add(GameObject.Find("fruit_02_strawberry"));
		fruitList.Add(GameObject.Find("fruit_03_pear"));
		fruitList.Add(GameObject.Find("fruit_04_red_apple"));
		fruitList.Add(GameObject.Find("fruit_05_green_apple"));
		fruitList.Add(GameObject.Find("fruit_06_mango"));
		fruitList.Add(GameObject.Find("fruit_07_coconut"));
		fruitList.Add(GameObject.Find("fruit_08_banana"));
		fruitList.Add(GameObject.Find("fruit_09_orange"));
		fruitList.Add(GameObject.Find("fruit_10_green_lime"));
		fruitList.Add(GameObject.Find("fruit_11_yellow_lime"));
		fruitList.Add(GameObject.Find("fruit_12_watermelon"));
		fruitList.Add(GameObject.Find("fruit_13_pineapple"));
		fruitList.Add(GameObject.Find("fruit_14_blueberry"));
		fruitList.Add(GameObject.Find("fruit_15_grape"));
		
		int difficulty = PlayerPrefs.GetInt("difficulty");
		
		float fruitWidth = Screen.width / fruitList.Count;
		
		for (int i = 0; i < fruitList.Count; i++) {	// first X fruits
			GameObject fruitGO = fruitList[i];
			
			if (difficulty >= i+1) {
				fruitGO.GetComponent<RectTransform>().sizeDelta = new Vector2(fruitWidth, fruitWidth);
				fruitGO.GetComponent<RectTransform>().position = new Vector3(fruitWidth * i, hudHeight, 0);
			}
			else {
				fruitGO.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// A tracked finger's position this frame and the previous one; pan and zoom work from the
	/// difference.
	/// </summary>
	private class FingerDetails {
		public Vector2 CurrentPosition {get;set;}
		public Vector2 LastPosition {get;set;}
	}
	
}
