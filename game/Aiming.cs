/*
 * Runs a timed touch-screen shooting round from the object that holds the zooming camera. Start
 * reads the chosen gun's stats and saved settings from PlayerPrefs and starts a coroutine that
 * counts down 3-2-1, then sets Stage from 0 to 1 and unpauses firing and the clock. While play is
 * unpaused, each Update turns touches into aiming, pinch zoom and reload presses, fires on a
 * timer, and eases the gun back from recoil. When the clock runs out, Stage becomes 2: shot
 * totals, the accuracy bonus and high scores go to PlayerPrefs, and the end panel counts score and
 * XP up frame by frame before its buttons load a scene. OnGUI draws the countdown, crosshair,
 * ammo, timer and score from the same fields that Update changes.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Aiming : MonoBehaviour
{
	/// <summary>
	/// Layout unit taken from the screen size; win.x is used for icon sizes, the bottom touch strip
	/// and pinch thresholds. Integer division applies, so a 1000-pixel-wide screen gives 62, not
	/// 62.5.
	/// </summary>
	public Vector2 win;
	public Texture[] Sights;
	/// <summary>
	/// Base crosshair bar length, and also the smallest spread; sightsDis is the current spread,
	/// which recoil widens and Fire shrinks back.
	/// </summary>
	public int sightsClose;

	public int sightsDis ;
	/// <summary>
	/// One-shot request, set by Controls and consumed by Fire on the same Update.
	/// </summary>
	public bool fire = false;
	public float gunRecoil = 1.5f;
	public Vector2 SightsPos;
	public Vector2 SightsFire;
	public Transform GunSpot;
	public Transform ShellPrefab;
	
	/// <summary>
	/// GunRecoil turns the gun's pitch from BaseGunX (kicked) to TargetGunX (aimed) as RecoilTimer
	/// runs from 0 to 1.
	/// </summary>
	public float BaseGunX;
	public float TargetGunX;
	public float RecoilTimer;
	
	public float ClipMax = 15;
	public float ClipAmmo = 15;
	/// <summary>
	/// Starts true, so the clip fills with the reload animation during the countdown before the
	/// first shot.
	/// </summary>
	public bool reload = true;
	public float ReloadTime = 1f;
	public Texture BulletTexture;

	public float reloadTimer;
	
	/// <summary>
	/// Resting height of GunSpot; Reloading dips the gun below it and brings it back.
	/// </summary>
	public float GunSpotStart;
	
	
	public bool firing;
	public float FiringTimer;
	public float FireRate = .25f;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads; PauseObjs clears it before loading the
	/// menu scene.
	/// </summary>
	public static bool PauseObjects;
	/// <summary>
	/// Both start paused; CountDown clears them when the round begins, and PauseIt and the round
	/// end set them again.
	/// </summary>
	public bool PauseFire = true;
	public bool PauseTime = true;
	
	public int Score;
	public Transform Score_Display;
	public GUIStyle style;
	public GUIStyle style1;
	public float TotalTime = 60;
	
	/// <summary>
	/// 0 is the countdown, 1 is play, 2 is the end panel; Update and OnGUI each branch on it.
	/// </summary>
	public int Stage;
	public int countDown = 3;
	
	public Transform BulletHolePrefab;
	
	/// <summary>
	/// 0 means single-finger aiming, 1 means a two-finger pinch is in progress.
	/// </summary>
	public int controls;
	public float control_distance;
	public Vector2 lastControl;
	public bool zoom;
	public int zoomIn = 40;

	/// <summary>
	/// Latch so that one pinch toggles zoom only once; it is cleared only when fewer than two
	/// fingers are down.
	/// </summary>
	private bool zoomed;
	
	public int firstTouchFrames;
	
	private float checkFire;
	public bool @checked;
	public bool fired = false;
	/// <summary>
	/// Number of rays cast per shot and the inverse of their offset; DifficultySelect sets both.
	/// </summary>
	public int forgivingNumber =1;
	public float forgivingSize =5;
		
	
	public Transform EndGame;
	private bool newHighScore;
	private bool newBestScore;
	private float DisplayRoundScore;
	private float DisplayAcc;
	private float TotalAccBonus;
	
	public Transform EndScore;
	public Transform EndAcc;
	public Transform EndTotal;
	public float TotalShots=0;
	public float TotalHits=0;
	
	public float Accu;
	
	
	public Transform XpBar;
	
	/// <summary>
	/// XP[n] is the XP needed to leave level n. Index LVL reaches 30, so the array needs at least
	/// 31 entries.
	/// </summary>
	public int[] XP;
	private int oldXP;
	public Transform newHighObj;
	public Transform newBestObj;
	public Transform submitOjb;
	public Transform MainMenuObj;
	private Transform lastObj;
	public Material[] TextMaterials;
	
	
	public float XSensitivity = 15;
	public float YSensitivity = 20;
	
	public Transform LevelObj;
	
	/// <summary>
	/// Score multiplier, indexed by the saved Difficulty value.
	/// </summary>
	public float[] Multiplyer;
	
	
	/// <summary>
	/// Parallel per-gun arrays, all indexed by the saved CurrentGun value.
	/// </summary>
	public Transform[] GunPrefabs;
	public int[] GunClip;
	public float[] GunFireRate;
	public int[] GunZoom;
	public float[] Gunrecoil;
	public float[] GunReload;
	
	public AudioClip BeepClip;
	public AudioClip ScoreCounter;
	public AudioClip ButtonClick;
	public AudioClip ReloadingSound;
	
	/// <summary>
	/// Maximum turn from straight ahead while zoomed, in degrees: x limits pitch and y limits yaw.
	/// </summary>
	public Vector2 Lock = new Vector2(20,40);
	public Texture PauseButton;
	public Transform PauseMenu;
	public Transform FlashPrefab;
	public Texture[] FlashTextures;
	public Transform HasSubmited;
	
	public bool attemptedAdCall;
	
	// Use this for initialization
	public void Start ()
	{
		// GetInt returns 0 for a key never saved, so a first run starts at level 1; the XP bar
		// reads XP[LVL-1], which needs LVL of at least 1.
		if(PlayerPrefs.GetInt("LVL")==0)
		 PlayerPrefs.SetInt("LVL",1);
		
		
		
		win.x = Screen.width/16;
		win.y = Screen.height/10;
		// Crosshair spread starts equal to the bar length, i.e. fully closed; for win.x 80 both
		// are 40.
		sightsDis = (int)(win.x/2);
		sightsClose = sightsDis;
		SightsPos.x = Screen.width/2;
		SightsPos.y = Screen.height/2;
		GunSpotStart = GunSpot.transform.position.y;
		// The coroutine only reaches its first wait here; the rest of Start, including
		// DifficultySelect, still runs in this frame.
		StartCoroutine(CountDown());
		DifficultySelect();
		XSensitivity = PlayerPrefs.GetFloat("XSens");
		YSensitivity = PlayerPrefs.GetFloat("YSens");
		// The gun is named "CGun" so Zoom and the end stage can find it under GunSpot to hide or
		// show it.
		Transform CurrentGun = (Transform)Instantiate(GunPrefabs[PlayerPrefs.GetInt("CurrentGun")],GunSpot.transform.position,Quaternion.identity);
		CurrentGun.transform.eulerAngles = new Vector3(270,0,0);
		CurrentGun.transform.parent = GunSpot.transform;
		CurrentGun.transform.name = "CGun";
		
		ClipMax = GunClip[PlayerPrefs.GetInt("CurrentGun")];
		FireRate = GunFireRate[PlayerPrefs.GetInt("CurrentGun")];
		gunRecoil = Gunrecoil[PlayerPrefs.GetInt("CurrentGun")];
		zoomIn = GunZoom[PlayerPrefs.GetInt("CurrentGun")];
		ReloadTime = GunReload[PlayerPrefs.GetInt("CurrentGun")];
		
		// Requires an active object named "adsManager" in the scene; its x is set to 1 here and
		// its y to 1 when the round ends.
		GameObject ad = GameObject.Find("adsManager");
		Vector3 adPos = ad.transform.position;
		adPos.x = 1;
		ad.transform.position = adPos;
	}
	
	public void Update ()
	{
		// Runs in every stage and every pause state, so the 3D Pause and Menu buttons always
		// respond.
		PauseObjs();
		if(PauseTime ==false)
		{
		TotalTime-=Time.deltaTime;
		// This block runs once per round: it sets PauseTime to true, and the clock stops being
		// updated from then on.
		if(TotalTime<0)
		{
		if(attemptedAdCall == false)
		{
			attemptedAdCall = true;
			GameObject ad = GameObject.Find("adsManager");
			Vector3 adPos = ad.transform.position;
			adPos.y = 1;
			ad.transform.position = adPos;
		}
		
		// Leaves the zoomed view through Zoom, which resets the field of view and shows the gun,
		// unless its zoomed latch is still set.
		if(zoom)
		Zoom();
		
		TotalTime=0;
		PauseFire = true;
		PauseTime =true;
		Stage = 2;
		// XP before this round; AddXp counts from here, and the buttons wait for the saved XP to
		// reach this plus the grand total.
		oldXP = (int)PlayerPrefs.GetFloat("XP");
		// With no shots, no per-gun totals are written and accuracy is 0, which also avoids
		// dividing by zero.
		if(TotalShots >0)
		{
		// Each gun index from 0 to 7 adds to its own hits/shots key pair; any other index adds to
		// none.
		if(PlayerPrefs.GetInt("CurrentGun") == 0)
		{
		PlayerPrefs.SetInt("GlockHits",(int)(PlayerPrefs.GetInt("GlockHits")+TotalHits));
		PlayerPrefs.SetInt("GlockTotal",(int)(PlayerPrefs.GetInt("GlockTotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 1)
		{
		PlayerPrefs.SetInt("UziHits",(int)(PlayerPrefs.GetInt("UziHits")+TotalHits));
		PlayerPrefs.SetInt("UziTotal",(int)(PlayerPrefs.GetInt("UziTotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 2)
		{
		PlayerPrefs.SetInt("M16Hits",(int)(PlayerPrefs.GetInt("M16Hits")+TotalHits));
		PlayerPrefs.SetInt("M16Total",(int)(PlayerPrefs.GetInt("M16Total")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 3)
		{
		PlayerPrefs.SetInt("DEHits",(int)(PlayerPrefs.GetInt("DEHits")+TotalHits));
		PlayerPrefs.SetInt("DETotal",(int)(PlayerPrefs.GetInt("DETotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 4)
		{
		PlayerPrefs.SetInt("AK74UHits",(int)(PlayerPrefs.GetInt("AK74UHits")+TotalHits));
		PlayerPrefs.SetInt("AK74UTotal",(int)(PlayerPrefs.GetInt("AK74UTotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 5)
		{
		PlayerPrefs.SetInt("ScarHits",(int)(PlayerPrefs.GetInt("ScarHits")+TotalHits));
		PlayerPrefs.SetInt("ScarTotal",(int)(PlayerPrefs.GetInt("ScarTotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 6)
		{
		PlayerPrefs.SetInt("MP5KHits",(int)(PlayerPrefs.GetInt("MP5KHits")+TotalHits));
		PlayerPrefs.SetInt("MP5KTotal",(int)(PlayerPrefs.GetInt("MP5KTotal")+TotalShots));
		}
		if(PlayerPrefs.GetInt("CurrentGun") == 7)
		{
		PlayerPrefs.SetInt("M4Hits",(int)(PlayerPrefs.GetInt("M4Hits")+TotalHits));
		PlayerPrefs.SetInt("M4Total",(int)(PlayerPrefs.GetInt("M4Total")+TotalShots));
		}
		// Percent with one decimal: 7 hits of 9 shots gives 0.7778 × 1000 = 777.8, rounded to 778,
		// then 77.8.
		Accu = Mathf.Round(TotalHits/TotalShots *1000)/10;
		}
		else
		Accu = 0;
		// FindAccScore must run first, because CheckScores reads TotalAccBonus.
		FindAccScore();
		CheckScores();
		}
		}
		
		if(PauseFire ==false)
		{
			Controls();
			Fire();
			GunRecoil();
			// A reload that has started keeps animating and refilling alongside aiming.
			if(reload == true)
			Reloading();
		}
		
		// During the countdown, only the opening reload runs, filling the clip before play.
		if(Stage == 0 && reload == true)
		{
			Reloading();
		}
		
		if(Stage == 2)
		{
			// Runs every frame of the end stage, so the counters below advance once per frame.
			EndGame.transform.localPosition = new Vector3(.5f,.35f,1.2f);
			
			GunSpot.Find("CGun").transform.renderer.enabled = false;
			AddScores();
			LevelObj.transform.GetComponent<TextMesh>().text = "Lvl: "+PlayerPrefs.GetInt("LVL");
			EndScore.transform.GetComponent<TextMesh>().text = "Score: "+DisplayRoundScore;
			EndAcc.transform.GetComponent<TextMesh>().text = "Accuracy Bonus ("+Accu+"%): "+DisplayAcc;
			// The grand total is the same rounded (DisplayRoundScore + DisplayAcc) × multiplier in
			// both branches; for difficulty 0 only the label adds ".0" after the multiplier.
			if(PlayerPrefs.GetInt("Difficulty") == 0)
			EndTotal.transform.GetComponent<TextMesh>().text = "Grand Total(Difficulty *"+Multiplyer[PlayerPrefs.GetInt("Difficulty")]+".0): "+Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]);
			else
			EndTotal.transform.GetComponent<TextMesh>().text = "Grand Total(Difficulty *"+Multiplyer[PlayerPrefs.GetInt("Difficulty")]+"): "+Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]);
			// Bar width is the fraction of the way from this level's threshold to the next, times
			// the full width 14.3. With XP[1] 1000, XP[2] 3000, LVL 2 and 2000 XP, this gives 0.5
			// × 14.3 = 7.15.
			if(PlayerPrefs.GetInt("LVL") <31)
			{
			Vector3 barScale = XpBar.transform.localScale;
			barScale.x = (PlayerPrefs.GetFloat("XP") - XP[PlayerPrefs.GetInt("LVL")-1])/(XP[PlayerPrefs.GetInt("LVL")]-XP[PlayerPrefs.GetInt("LVL")-1]) * 14.3f;
			XpBar.transform.localScale = barScale;
			}
			else
			{
			
			Vector3 barScale = XpBar.transform.localScale;
			barScale.x = 14.3f;
			XpBar.transform.localScale = barScale;
			}
			
			// XP starts counting only once both displayed counters have reached their targets.
			if(DisplayRoundScore+DisplayAcc == Score +TotalAccBonus)
			AddXp();
			

				
			// The end buttons appear only when the saved XP equals the old XP plus the grand
			// total; until then the else branch loops the counting sound.
			if(oldXP + Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]) == PlayerPrefs.GetFloat("XP"))
			{
			
			// From here, audio.Play in the hover branches plays the button click once, not looped.
			audio.clip = ButtonClick;
			audio.loop = false;
			
			// The end buttons are brought into place by setting their local z to 0.
			Vector3 menuPosition = MainMenuObj.transform.localPosition;
			menuPosition.z = 0;
			MainMenuObj.transform.localPosition = menuPosition;
			Vector3 submitPosition = submitOjb.transform.localPosition;
			submitPosition.z = 0;
			submitOjb.transform.localPosition = submitPosition;
			if(newHighScore)
			{
			Vector3 highPosition = newHighObj.transform.localPosition;
			highPosition.z = 0;
			newHighObj.transform.localPosition = highPosition;
			}
			
			// A new best turns the first button into "Submit" and shows HasSubmited; otherwise the
			// same button is "Play Again" and reloads the current scene.
			if(newBestScore)
			{
			Vector3 bestPosition = newBestObj.transform.localPosition;
			bestPosition.z = 0;
			newBestObj.transform.localPosition = bestPosition;
			submitOjb.transform.Find("Text").transform.GetComponent<TextMesh>().text = "Submit";
			Vector3 submittedPosition = HasSubmited.transform.localPosition;
			submittedPosition.z = 0;
			HasSubmited.transform.localPosition = submittedPosition;
			}
			else
			submitOjb.transform.Find("Text").transform.GetComponent<TextMesh>().text = "Play Again";
			
			// A finger on a button highlights it, and lifting the finger on it acts; objects are
			// told apart by name.
			if(Input.touchCount == 1)
				{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);     
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast (ray, out hit, Mathf.Infinity))
				{       
					// Moving onto a different object restores the old highlight to
					// TextMaterials[0].
					if(lastObj && hit.transform != lastObj.transform)
					lastObj.Find("Text").renderer.material = TextMaterials[0];
						
					Debug.DrawLine (ray.origin, hit.point, Color.red);
					if(hit.transform.name == "Submit")
					{
						if( Input.GetTouch(0).phase == TouchPhase.Ended)
						{
							if(newBestScore)
							{
							PlayerPrefs.SetString("LeaderLocation","Submit");
							PlayerPrefs.SetString("LeaderMap","Range");
							
							// Difficulty 0, 1 and 2 become the text Easy, Medium and Hard; any
							// other value leaves LeaderDifficulty unchanged.
							if(PlayerPrefs.GetInt("Difficulty") == 0)
							PlayerPrefs.SetString("LeaderDifficulty","Easy");
							if(PlayerPrefs.GetInt("Difficulty") == 1)
							PlayerPrefs.SetString("LeaderDifficulty","Medium");
							if(PlayerPrefs.GetInt("Difficulty") == 2)
							PlayerPrefs.SetString("LeaderDifficulty","Hard");
							// The stored leaderboard score is rounded, as the shown total is.
							PlayerPrefs.SetInt("LeaderScore",(int)Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
							Application.LoadLevel(3);
							}
							else
							Application.LoadLevel(Application.loadedLevel);
							
							
						}
						else
						{
						// The sound plays only when the label is not already red; if
						// TextMaterials[1] is red, this gives one click per hover, not one per
						// frame.
						if(hit.transform.Find("Text").renderer.material.color != Color.red)
						audio.Play();
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					
					if(hit.transform.name == "Menu")
					{
						if( Input.GetTouch(0).phase == TouchPhase.Ended)
						{
							Application.LoadLevel(0);
						}
						else
						{
						if(hit.transform.Find("Text").renderer.material.color != Color.red)
						audio.Play();
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
				}
				else if (lastObj)
				lastObj.Find("Text").renderer.material = TextMaterials[0];
				
				// Releasing anywhere clears the last highlight.
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
					if(lastObj)
				{
					lastObj.Find("Text").renderer.material = TextMaterials[0];
				}
				}
			}
			else
			{
				// Starts the looping counter sound once and leaves it running until the buttons
				// appear.
				if(!audio.isPlaying)
				{
					audio.loop=true;
					audio.clip = ScoreCounter;
					audio.Play();
				}
			}
		}
	}
	
	public void AddXp()
	{
	// XP goes up by 250 per frame, never past oldXP plus the grand total, and then it is set to
	// that exact sum. The end menu waits for this equality, so the final value must land
	// exactly.
	if(oldXP +Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]) > PlayerPrefs.GetFloat("XP"))
	PlayerPrefs.SetFloat("XP",Mathf.Min(PlayerPrefs.GetFloat("XP")+250,oldXP+Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")])));
	else
	PlayerPrefs.SetFloat("XP",oldXP+Mathf.Round((DisplayRoundScore+DisplayAcc)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
	// At most one level per call, so a gain that spans several thresholds rises over several
	// frames. With LVL 3, XP[3] 5000 and 5200 XP, LVL becomes 4.
	if(PlayerPrefs.GetInt("LVL") < 31)
	if(PlayerPrefs.GetFloat("XP") > XP[PlayerPrefs.GetInt("LVL")])
	PlayerPrefs.SetInt("LVL",PlayerPrefs.GetInt("LVL")+1);
	}
	
	
	public void AddScores()
	{
	// Counts up in steps and then snaps to the target, overshooting for one frame: a Score of 620
	// shows 0, 250, 500, 750, then 620. The end check in Update needs the snap to be exact.
	if(DisplayRoundScore < Score)
	DisplayRoundScore+=250;
	else
	DisplayRoundScore = Score;
	if(DisplayAcc < TotalAccBonus)
	DisplayAcc+=100;
	else
	DisplayAcc = TotalAccBonus;
	}
	
	public void FindAccScore()
	{
	// Thirty points per accuracy percent, e.g. 77.8% gives 2334.
	TotalAccBonus = Mathf.Round(30*Accu);
	}

	
	/// <summary>
	/// For the saved difficulty, a high score is stored at once, rounded, while a best score is
	/// only flagged for the Submit button. The unrounded product is compared with the saved
	/// integer, and a difficulty outside 0–2 flags nothing.
	/// </summary>
	public void CheckScores()
	{
		if(PlayerPrefs.GetInt("Difficulty") == 0)
		{
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeEasyHigh"))
			{
			newHighScore = true;
			PlayerPrefs.SetInt("RangeEasyHigh",(int)Mathf.Round((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
			}
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeEasyBest"))
			{
			newBestScore = true;
			}
		}
		if(PlayerPrefs.GetInt("Difficulty") == 1)
		{
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeMediumHigh"))
			{
			newHighScore = true;
			PlayerPrefs.SetInt("RangeMediumHigh",(int)Mathf.Round((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
			}
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeMediumBest"))
			{
			newBestScore = true;
			}
		}
		if(PlayerPrefs.GetInt("Difficulty") == 2)
		{
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeHardHigh"))
			{
			newHighScore = true;
			PlayerPrefs.SetInt("RangeHardHigh",(int)Mathf.Round((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
			}
			if((Score+TotalAccBonus)*Multiplyer[PlayerPrefs.GetInt("Difficulty")] > PlayerPrefs.GetInt("RangeHardBest"))
			{
			newBestScore = true;
			}
		}
	}
	
	
	public IEnumerator CountDown()
	{
			// countDown is shown as 3, 2, 1, 0 one second apart, each tick playing the current
			// clip; the last tick plays BeepClip and starts the round.
			audio.Play();
			yield return new WaitForSeconds(1);
			audio.Play();
			countDown--;
			yield return new WaitForSeconds(1);
			audio.Play();
			countDown--;
			yield return new WaitForSeconds(1);
			audio.clip = BeepClip;
			audio.Play();
			countDown--;
			Stage = 1;
			
			PauseFire = false;
			PauseTime = false;
			// After the beep, the clip becomes the reload sound that Controls and FireShot play
			// with audio.Play.
			yield return new WaitForSeconds(audio.clip.length);
			audio.clip = ReloadingSound;
	}
	
	
	
	
	/// <summary>
	/// Immediate-mode GUI, drawn per Stage; GUI coordinates have their origin at the top left.
	/// </summary>
	public void OnGUI ()
	{
	if(Stage == 0)
		{
		GUI.Box (new Rect (0, 0, Screen.width, Screen.height), ""+countDown,style1);
		
		GUI.Box (new Rect (Screen.width-win.x*4,0,win.x*4,win.x),"Score: "+Score,style);
		
		// Ammo icons run leftward from the right edge, win.x/4 apart, with rows of 20 stacked
		// upward. For win.x 80, bullet 0 is at width − 40 and bullet 1 at width − 60 on the bottom
		// row, and bullet 20 starts the row 40 pixels higher.
		for(int X=0;X<ClipAmmo;X++)
		{
		if(X >39)
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*(X-40), Screen.height-win.x*1.5f,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		else if(X> 19)
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*(X-20), Screen.height-win.x,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		else
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*X, Screen.height-win.x/2,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		}
		
		
		
		
		}
		
		if(Stage ==1)
		{
		// Four bars, each sightsClose long and a tenth as thick. At rest (sightsDis equal to
		// sightsClose) their inner ends meet at SightsPos, and each point of extra spread moves
		// them one pixel outward.
		GUI.DrawTexture(new Rect(SightsPos.x-sightsDis-1,SightsPos.y-sightsClose/20,sightsClose,sightsClose/10),Sights[0],ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(SightsPos.x+sightsDis-sightsClose+1,SightsPos.y-sightsClose/20,sightsClose,sightsClose/10),Sights[0],ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(SightsPos.x-sightsClose/20,SightsPos.y+sightsDis-sightsClose+3,sightsClose/10,sightsClose),Sights[0],ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(SightsPos.x-sightsClose/20,SightsPos.y-sightsDis-3,sightsClose/10,sightsClose),Sights[0],ScaleMode.StretchToFill);
		
		for(int A=0;A<ClipAmmo;A++)
		{
		if(A >39)
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*(A-40), Screen.height-win.x*1.5f,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		else if(A> 19)
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*(A-20), Screen.height-win.x,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		else
		GUI.DrawTexture(new Rect(Screen.width-(win.x)/2-win.x/4*A, Screen.height-win.x/2,win.x/2,win.x/2),BulletTexture,ScaleMode.StretchToFill);
		}
		
		// Remaining time to one decimal.
		GUI.Box (new Rect (Screen.width/2-win.x*1.5f,0,win.x*3,win.x*2), ""+(Mathf.Round(TotalTime*10))/10,style1);
		
		GUI.Box (new Rect (Screen.width-win.x*4,0,win.x*4,win.x),"Score: "+Score,style);
		
		
		if(PauseObjects ==false)
		{
			// The tap on this button also lands where Controls reads a shot (touch y above win.x),
			// so one shot and one round are given back.
			if(GUI.Button(new Rect (0,0,50,50),PauseButton,style))
			{
				PauseIt();
				TotalShots-=1;
				ClipAmmo+=1;
			}
		}
		
		}
		
		if(Stage ==2)
		{
		}
	}
	
	/// <summary>
	/// Toggles pause. Resuming moves PauseMenu to z −10 and restores the reload sound; pausing
	/// moves it to z 1.2 and sets the click sound for the menu.
	/// </summary>
	public void PauseIt()
	{
		if(PauseTime == true)
		{
		audio.clip = ReloadingSound;
		PauseTime = false;
		PauseObjects = false;
		PauseFire = false;
		PauseMenu.transform.localPosition = new Vector3(0,.35f,-10);
		}
		else
		{
		audio.clip = ButtonClick;
		PauseTime = true;
		PauseObjects = true;
		PauseFire = true;
		
		PauseMenu.transform.localPosition = new Vector3(0,.35f,1.2f);
		}
	}
	
	
	
	
	/// <summary>
	/// Hover and release handling for the 3D Menu and Pause objects, in the same pattern as the
	/// end-panel buttons.
	/// </summary>
	public void PauseObjs()
	{
		
		if(Input.touchCount == 1)
		{
		Ray ray = new Ray();
		if(Input.touchCount == 1)
		ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);     
		RaycastHit hit = new RaycastHit();
		if(Input.touchCount == 1)
		{
		if (Physics.Raycast (ray, out hit, Mathf.Infinity))
		{  
		
			 if(lastObj && hit.transform != lastObj.transform)
			lastObj.Find("Text").renderer.material = TextMaterials[0];
					
					
			Debug.DrawLine (ray.origin, hit.point, Color.red);
			if(hit.transform.name == "Menu")
			{
				if( Input.GetTouch(0).phase == TouchPhase.Ended)
				{
				// Cleared before leaving, because a static field keeps its value in the next
				// scene.
				PauseObjects = false;
				Application.LoadLevel(0);
				}
				else
				{
				if(hit.transform.Find("Text").renderer.material.color != Color.red)
				audio.Play();
				
				
		lastObj = hit.transform;
				hit.transform.Find("Text").renderer.material = TextMaterials[1];
				}
			}
		
			// Releasing on the Pause object calls PauseIt, which resumes if paused.
			if(hit.transform.name == "Pause")
			{
				if( Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					PauseIt();
				}
				else
				{
					
				if(hit.transform.Find("Text").renderer.material.color != Color.red)
				audio.Play();
				
		lastObj = hit.transform;
				hit.transform.Find("Text").renderer.material = TextMaterials[1];
				}
			}
		}
		else if (lastObj)
				lastObj.Find("Text").renderer.material = TextMaterials[0];
		
		
		if(Input.GetTouch(0).phase == TouchPhase.Ended)
		if(lastObj)
		{
			lastObj.Find("Text").renderer.material = TextMaterials[0];
		}
		}
		}
	}
	
	
	/// <summary>
	/// Ammo follows the reload fraction: with ReloadTime 1 and ClipMax 15, at 0.4 s the clip shows
	/// round(6) = 6. The gun dips along half a sine wave, 0.7 deep at the midpoint. reloadTimer is
	/// set by callers, so a reload can resume partway.
	/// </summary>
	public void Reloading()
	{
		reloadTimer+=Time.deltaTime;
		ClipAmmo = Mathf.Round(reloadTimer/ReloadTime*ClipMax);
		Vector3 gunPosition = GunSpot.transform.position;
		gunPosition.y = GunSpotStart- Mathf.Sin(reloadTimer/ReloadTime*Mathf.PI)*.7f;
		GunSpot.transform.position = gunPosition;
		// Ends once the time is passed and sets the clip full, whatever the last rounded value
		// was.
		if(reloadTimer>ReloadTime)
		{
		reload =false;
		ClipAmmo = ClipMax;
		}
	}
	
	/// <summary>
	/// Difficulty 0 casts 8 rays offset by 0.25, difficulty 1 casts 8 rays offset by 0.1, and
	/// difficulty 2 casts only the aim ray; other values keep the inspector defaults.
	/// </summary>
	public void DifficultySelect()
	{
		if(PlayerPrefs.GetInt("Difficulty") == 0)
		{forgivingNumber = 8;forgivingSize = 4;}
		
		if(PlayerPrefs.GetInt("Difficulty") == 1)
		{forgivingNumber = 8;forgivingSize = 10;}
		
		if(PlayerPrefs.GetInt("Difficulty") == 2)
		{forgivingNumber = 1;forgivingSize = 10;}
	}
	
	public void GunRecoil()
	{
		// The timer stops just past 1; LerpAngle clamps t to 1, so the gun settles at the aimed
		// pitch.
		if(RecoilTimer <1)
		RecoilTimer += Time.deltaTime;
		Vector3 gunAngles = GunSpot.transform.eulerAngles;
		gunAngles.x = Mathf.LerpAngle(BaseGunX,TargetGunX,RecoilTimer);
		GunSpot.transform.eulerAngles = gunAngles;
	}
	
	public void Controls ()
	{
		// With fewer than two fingers, any pinch ends and the zoom latch is released.
		if(Input.touchCount ==0)
		{
		controls =0;
		zoomed=false;
		}
		
		if(Input.touchCount ==1)
		{
		// The two-finger grace window starts when the first finger touches down. A second finger
		// counts as a pinch only within 10 frames of that.
		if(Input.GetTouch(0).phase == TouchPhase.Began)
		firstTouchFrames = 0;
		controls =0;
		zoomed=false;
		}
		
		if(Input.touchCount ==2)
		{
			
			// Two fingers landing in the same frame start a pinch, recording the start distance
			// for the thresholds below.
			if(Input.GetTouch(0).phase == TouchPhase.Began && Input.GetTouch(1).phase == TouchPhase.Began)
			{
				zoomed = false;
				control_distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				lastControl = Input.GetTouch(0).position;
				controls =1;
				
			}
			else if(Input.GetTouch(1).phase == TouchPhase.Began)
			{
				// A second finger arriving within 10 frames of the first still starts a pinch, and
				// firing is turned off so the first finger's automatic fire stops.
				if(Input.GetTouch(0).phase != TouchPhase.Began && firstTouchFrames < 10)
				{
				zoomed = false;
				control_distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				lastControl = Input.GetTouch(0).position;
				controls =1;
				firing = false;
				}
			}
		}
		
		if(controls ==0)
		{
			// Counts frames in single-finger mode, for the grace check above.
			firstTouchFrames++;
			foreach (Touch touch in Input.touches) 
			{
				if(touch.phase == TouchPhase.Began)
				{
				
				lastControl = Input.GetTouch(0).position;
				// Touches above the bottom strip, which is win.x tall in bottom-origin touch
				// coordinates, aim and fire; in the strip, the right-hand 4 × win.x area starts a
				// reload when the clip is not full.
				if(touch.position.y > win.x)
				{
					if(reload == false)
					{
						// Zoomed, a touch-down only records its time; the check below decides
						// whether it was a tap or a drag.
						if(zoom == true)
						checkFire = Time.time;				
						else
						{
							SightsPos.x =touch.position.x;
							// Touch y has its origin at the bottom and GUI y at the top, so y is
							// flipped for the crosshair. SightsFire keeps the touch coordinates
							// for the raycast.
							SightsPos.y =Screen.height-touch.position.y;
							SightsFire = touch.position;
							fire = true;
							FiringTimer=0;
							firing = true;
						}
					}
				}
				else if(touch.position.x > Screen.width-win.x*4 && ClipAmmo <ClipMax)
				{
				audio.Play();
				reload =true;
				// Resumes from the current fill: 5 of 15 rounds with ReloadTime 1.5 starts the
				// timer at 0.5 s, leaving 1 s to fill.
				reloadTimer = ClipAmmo/ClipMax*ReloadTime;
				}
				}
				
				if(zoom == true)
				{
					// Once, just over 0.01 s plus a frame after touch-down, a finger still within
					// 3 pixels of where it landed fires; after that check, movement pans the view
					// instead.
					if(Time.time > checkFire+.01f +Time.deltaTime)
					{
						if(! @checked)
						{
							@checked = true;
							if(Vector2.Distance(Input.GetTouch(0).position,lastControl) < 3)
							{
								if(reload == false)
								{
									SightsPos.x =touch.position.x;
									SightsPos.y =Screen.height-touch.position.y;
									SightsFire = touch.position;
									fire = true;
									FiringTimer=0;
									fired = true;
								}
							}
						}
						else if(fired == false)
						{
							Vector3 angles = transform.eulerAngles;
							// Horizontal movement turns yaw by dx/YSensitivity and vertical
							// movement turns pitch by dy/XSensitivity. A 30-pixel move right with
							// YSensitivity 20 turns yaw by −1.5°.
							angles.y-=(Input.GetTouch(0).position.x-lastControl.x)/YSensitivity;
							transform.eulerAngles = angles;
							angles = transform.eulerAngles;
							angles.x+=(Input.GetTouch(0).position.y-lastControl.y)/XSensitivity;
							transform.eulerAngles = angles;
							lastControl = Input.GetTouch(0).position;
							
							// Euler angles read from 0 to 360, so values above 180 are turns the
							// other way. With Lock.y 40, a yaw of 50 becomes 40 and a yaw of 300
							// becomes 320.
							if(transform.eulerAngles.y > Lock.y)
							{
								if(transform.eulerAngles.y < 180)
								{
								angles = transform.eulerAngles;
								angles.y = Lock.y;
								transform.eulerAngles = angles;
								}
							}
							if(transform.eulerAngles.y < 360-Lock.y)
							{
								if(transform.eulerAngles.y >180)
								{
								angles = transform.eulerAngles;
								angles.y = 360-Lock.y;
								transform.eulerAngles = angles;
								}
							}	
							
							// The same clamp for pitch: with Lock.x 20, 345 stays and 330 becomes
							// 340.
							if(transform.eulerAngles.x > Lock.x)
							{
								if(transform.eulerAngles.x < 180)
								{
								angles = transform.eulerAngles;
								angles.x = Lock.x;
								transform.eulerAngles = angles;
								}
							}	
							if(transform.eulerAngles.x <360- Lock.x)
							{
								if(transform.eulerAngles.x >180)
								{
								
								angles = transform.eulerAngles;
								angles.x = 360-Lock.x;
								transform.eulerAngles = angles;
								}
							}
						}
					}
				}
				
				// Unzoomed, a held finger drags the crosshair and keeps firing set, so Fire
				// repeats every FireRate.
				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					if(zoom == false)
					{
						if(touch.position.y > win.x)
						{
							if(reload == false)
							{
							SightsPos.x =touch.position.x;
							SightsPos.y =Screen.height-touch.position.y;
							SightsFire = touch.position;
							firing = true;
							}
						}
					}
				}
				
				if(touch.phase == TouchPhase.Ended)
				{
					// A zoomed tap released before the delayed check still fires, at the release
					// point.
					if(zoom ==true && @checked == false)
					{
						SightsPos.x =touch.position.x;
						SightsPos.y =Screen.height-touch.position.y;
						SightsFire = touch.position;
						fire = true;
						FiringTimer=0;
					}
				
				// Every release clears the tap and fire state for the next touch.
				fired = false;
				@checked = false;
				firing = false;
				}
			}
		}
		
		if(controls ==1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				if(zoom == true)
				{
					// A pinch that closes by more than win.x from its start distance zooms out;
					// one that spreads by more than win.x zooms in. With win.x 80 and a start
					// distance of 200, zooming in needs more than 280.
					if(control_distance-win.x >Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position))
					Zoom();
				}
				
				else
				{
					if(control_distance+win.x <Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position))
					Zoom();
				}
			}
		}
		
		
	}
	public void Zoom ()
	{
			// The latch lets each pinch toggle once. Zooming out also resets the camera rotation
			// that dragging changed.
			if(zoomed == false)
			{
				if(zoom ==true)
				{
					zoom = false;
					zoomed = true;
					camera.fieldOfView = 60 ;
					transform.eulerAngles = new Vector3(0,0,0);
					GunSpot.Find("CGun").transform.renderer.enabled = true;
				}
				else
				{
					zoomed = true;
					zoom = true;
					camera.fieldOfView = zoomIn ;
					GunSpot.Find("CGun").transform.renderer.enabled = false;
				}
			}
	}
	public void Fire ()
	{
		// Spread shrinks by 5 × sightsClose per second, truncated to int; from the 5× cap it is
		// back to rest in 0.8 s.
		if(sightsDis > sightsClose)
		sightsDis = (int)(sightsDis - Time.deltaTime*sightsClose*5);
		else
		sightsDis=sightsClose;
		
		if(reload == false)
		{
			if(firing == true)
			{
				FiringTimer+= Time.deltaTime;
				// A touch-down sets fire with the timer at 0, so the first shot is immediate and
				// the following ones come each time the timer passes FireRate.
				if(FiringTimer >FireRate)
				{
				fire = true;
				FiringTimer=0;
				}
			}
		}
		if(fire == true)
		{
			fire = false;				
			FireShot();
			// Each shot widens the spread by sightsClose × gunRecoil, capped at 5 × sightsClose:
			// with 40 and 1.5, it goes up by 60 up to 200.
			sightsDis = (int)(sightsDis + sightsClose*gunRecoil);
			if(sightsDis >sightsClose*5)
			sightsDis = sightsClose*5;
		}
	}
	
	public void FireShot()
	{
		// Counted before any ray is cast, so misses lower the accuracy.
		TotalShots+=1;
		Ray ray = Camera.main.ScreenPointToRay (SightsFire);     
		RaycastHit hit = new RaycastHit();
		RaycastHit centreHit = new RaycastHit();
		// X 0 is the aim ray itself; with forgivingNumber 1 only that ray is cast and it serves as
		// its own centre hit.
		for(int X=0;X<forgivingNumber;X++)
		{
			if(X==0)
			{
			ray = Camera.main.ScreenPointToRay (SightsFire);  
			}
			else
			{
			ray = Camera.main.ScreenPointToRay (SightsFire); 
			// Extra ray X is moved from the aim ray by 1/forgivingSize along the angle
			// 2π·X/(forgivingNumber-1), so the extra rays are spread evenly round the circle. The
			// first hit ends the loop by setting X to forgivingNumber, so one shot scores at most
			// once.
			ray.origin+=new Vector3(Mathf.Cos(2*Mathf.PI*X/(forgivingNumber-1)),Mathf.Sin(2*Mathf.PI*X/(forgivingNumber-1)),0)/forgivingSize;
			}
			if (Physics.Raycast (ray, out hit, Mathf.Infinity))
			{       
			
			
			
				Debug.DrawLine (ray.origin, hit.point, Color.red);
				// For "Finish" and "Player" tags, the hit object's name is parsed as its score, so
				// it must be integer text; "Respawn" targets take their score from TargetRotate
				// instead.
				if(hit.transform.tag == "Finish")
				{
				TotalHits+=1;
					X=forgivingNumber;
					hit.transform.parent.transform.GetComponent<TargetMovement>().hit = true;
					Score+=int.Parse(hit.transform.name);
					DisplayScore(int.Parse(hit.transform.name),hit.point);
				}
				if(hit.transform.tag =="Player")
				{
				TotalHits+=1;
					X=forgivingNumber;
					hit.transform.parent.transform.GetComponent<TargetPop>().hit = true;
					Score+=int.Parse(hit.transform.name);
					DisplayScore(int.Parse(hit.transform.name),hit.point);
				}
				if(hit.transform.tag == "Respawn")
				{
				TotalHits+=1;
					X=forgivingNumber;
					if(hit.transform.name =="TargetA")
					hit.transform.parent.transform.GetComponent<TargetRotate>().hitA = true;
					if(hit.transform.name =="TargetB")
					hit.transform.parent.transform.GetComponent<TargetRotate>().hitB = true;
					Score+=hit.transform.parent.transform.GetComponent<TargetRotate>().scoreWorth;
					DisplayScore(hit.transform.parent.transform.GetComponent<TargetRotate>().scoreWorth,hit.point);
				}
				
			}
			// When no ray hits a target, the hole and the gun's aim use the centre ray's hit.
			if(X==0)
			centreHit = hit;
			if(X==forgivingNumber-1)
			hit = centreHit;
		}
		// If the centre ray missed and no ray hit a target, hit stays default. The gun then aims
		// at the origin, and the hole is placed there with no parent.
		GunSpot.transform.LookAt(hit.point);
		TargetGunX = GunSpot.transform.eulerAngles.x;		 
		Vector3 gunAngles = GunSpot.transform.eulerAngles;
		gunAngles.x = GunSpot.transform.eulerAngles.x -4*gunRecoil;
		GunSpot.transform.eulerAngles = gunAngles;
		BaseGunX = GunSpot.transform.eulerAngles.x;
		
		RecoilTimer = 0;
		// The shell prefab needs a Rigidbody and an AudioSource; it starts 0.15 above the gun,
		// turned 90° in pitch, moving at 3 along x.
		Transform ejectShell = (Transform)Instantiate(ShellPrefab, GunSpot.transform.position, Quaternion.identity);
		ejectShell.eulerAngles = GunSpot.eulerAngles;
		Vector3 shellAngles = ejectShell.eulerAngles;
		shellAngles.x += 90;
		ejectShell.eulerAngles = shellAngles;
		Vector3 shellPosition = ejectShell.position;
		shellPosition.y +=.15f;
		ejectShell.position = shellPosition;
		Vector3 shellVelocity = ejectShell.rigidbody.velocity;
		shellVelocity.x = 3;
		ejectShell.rigidbody.velocity = shellVelocity;
		
		// The hole sits a hundredth of the normal off the surface and is turned from the normal:
		// (0,0,1) gives pitch 90, and (1,0,0) gives pitch 90 and yaw 90. It is parented to the hit
		// object so it moves with that object.
		Transform holeShot = (Transform)Instantiate(BulletHolePrefab, hit.point+hit.normal/100, Quaternion.identity);
		Vector3 holeAngles = holeShot.eulerAngles;
		holeAngles.x = hit.normal.z*90+hit.normal.x*90;
		holeShot.eulerAngles = holeAngles;
		
		holeAngles = holeShot.eulerAngles;
		holeAngles.y = hit.normal.x*90;
		holeShot.eulerAngles = holeAngles;
		
		holeShot.parent = hit.transform;
		
		ClipAmmo-=1;
		// Emptying the clip plays the current clip and starts a full reload from 0.
		if(ClipAmmo == 0)
		{
			audio.Play();
			reloadTimer = 0;
			reload = true;
		}
		
		// The shell plays the clip of the object tagged "GameController", and the flash is spawned
		// at that object's child "Flash" with a random texture and parented to it.
		ejectShell.audio.clip = GameObject.FindWithTag("GameController").audio.clip;
	
		ejectShell.audio.Play();
		
		Transform flash = (Transform)Instantiate(FlashPrefab, GameObject.FindWithTag("GameController").transform.Find("Flash").transform.position, Quaternion.identity);
			
			flash.transform.renderer.material.mainTexture = FlashTextures[UnityEngine.Random.Range(0, FlashTextures.Length)];
			
		Vector3 flashAngles = flash.transform.eulerAngles;
		flashAngles.x = 270;
		flash.transform.eulerAngles = flashAngles;
		
		flash.transform.parent = GameObject.FindWithTag("GameController").transform;
	}
	
	/// <summary>
	/// The Score_Display prefab must carry a ScoreDisplay component; it is spawned at the hit point
	/// with the points scored.
	/// </summary>
	public void DisplayScore (int scoreValue, Vector3 Pos)
	{
		Transform display = (Transform)Instantiate(Score_Display,Pos,Quaternion.identity);
		display.transform.GetComponent<ScoreDisplay>().value = scoreValue;
	}
}
