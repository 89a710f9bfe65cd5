using UnityEngine;
//
// Purpose: This file is the tutorial level AI and Player interaction
//

[System.Serializable]
public class TutorialAiming : MonoBehaviour {

	//Numbers
	public Vector2 win;															//Width and Length of sights
	public Texture[] Sights;													//Sight Texutres
	public int sightsClose;														//Sight Close
	public int sightsDis = 0;													//Sight off from mouse placement (to the right)		
	public bool fire = false;													//Firing Boolean		
	public float gunRecoil = 1.5f;												//The amount of sight recoil
	public Vector2 SightsPos;													//Sight placement
	public Vector2 SightsFire;													//Firing placement
	public Transform GunSpot;													//Placement of Gun on Player object
	public Transform ShellPrefab;												//Prefab of a shell
	public float BaseGunX;														//Normal position of gun
	public float TargetGunX;													//Target position of gun
	public float RecoilTimer;													//The timer of recoil
	public float ClipMax = 15;													//The maximum ammo Clip
	public float ClipAmmo = 15;													//The Current Ammo
	public bool reload = true;													//If reloading
	public float ReloadTime = 1;												//How long to reload
	public Texture BulletTexture;												//Texture of bullet
	public float reloadTimer = 0;												//The timer untill reloaded
	public float GunSpotStart;													//The orignal state of the gun
	public bool firing;															//If firing
	public float FiringTimer;													//The Timer untill firing
	public float FireRate = .25f;												//The rate it fires
	public int Score;															//Players score
	
	public Transform Score_Display;												//Instantiate of score prefab display

	public GUIStyle style;														//Skin style
	public GUIStyle style1;														//Skin style
	public GUIStyle style2;														//Skin style

	[System.NonSerialized]
	static public bool PauseObjects;											//If the objects and game are paused	
	public bool PauseFire = true;												//If Player Can fire, meaning it is paused
	public bool PauseTime = true;												//If Game is paused
	public float TotalTime = 60;												//Suppose to be the total time of the game, not used				

	//Hits and misses
	
	public Transform BulletHolePrefab;											//Instantiate bullet hole prefab
	
	//Controls
	
	public int controls;														//Control enumber Normal = 0, Zoom = 1				
	public float control_distance;												//The distance between first touch and second (for zoom and normal)
	public Vector2 lastControl;													//The last touch position (normal only)
	public bool zoom = false;													//If zoomed
	public int zoomIn = 40;														//How close to zoom in
	private bool zoomed = false;
	public int firstTouchFrames;												//Amount of times a frame the finger has been holding the screen, not moving to fire
	private float checkFire;													//Time that the finger is held (in zoom)
	public bool @checked;														//If finger checked and found to be drag not click (zoom)
	public bool fired;															//If the player has already clicked and fired

	//Precision
	public int forgivingNumber = 1;												//The number of rays fired, as its an array
	public float forgivingSize = 5;												//The size of the array circle size
	//Totals
	public float TotalShots;													//Total shots fired
	public float TotalHits;														//Total shots that hit
	public float Accu;															//Calculation of Shots to Targets
	
	//GUI Stuff
	public Material[] TextMaterials;											//Neon red white and black texts
	private Transform lastObj;													//The last object that the player touched with the mouse
	public float XSensitivity = 15;												//Sensitivity for Left and Right
	public float YSensitivity = 20;												//Sesnsitivity for Up and Down
	public Transform[] GunPrefabs;												//All gun prefabs
	public int[] GunClip;														//All guns ammo clips
	public float[] GunFireRate;													//All gun fire rates
	public int[] GunZoom;														//All guns zoom levels
	public float[] Gunrecoil;													//All gun recoils
	public float[] GunReload;													//All guns reload time
	public AudioClip ButtonClick;												//Pause button sound
	public AudioClip ReloadingSound;											//Reloading sound, resume play on this
	public int Stage = 0;														//The Stage the tutorial is at
	public Vector2 Lock = new Vector2(20,40);									//The lock on how high and low the up and down sensitivity is
	public Texture PauseButton;													//The pause button texture
	public Transform PauseMenu;													//The pause meny that is shown
	
	//Shell ejection global variables
	public Transform FlashPrefab;												//Instantiate Gun flash prefab
	public Texture[] FlashTextures;												//Gun Flash textures rotation

	public void Start () {
		// A stored volume of 0 is read the same as no setting, so it is always raised to 1.
		if (PlayerPrefs.GetFloat("Volume") == 0) PlayerPrefs.SetFloat("Volume", 1);				//Set volume if not set
		
		// Screen.width/16 is integer division. On 1280×720 it gives win 80×72, a crosshair gap of
		// 40 and a score box 320 wide.
		win.x = Screen.width/16;												//Window styling
		win.y = Screen.height/10;
		sightsDis = (int)(win.x/2);
		sightsClose = sightsDis;
		SightsPos.x = Screen.width/2;
		SightsPos.y = Screen.height/2;
		
		GunSpotStart = GunSpot.transform.position.y;							//The start reloading point
		
		DifficultySelect();														//Select difficulty settings
		
		// CurrentGun must be a valid index in GunPrefabs and in every Gun* settings array below.
		Transform gun = (Transform)Instantiate(GunPrefabs[PlayerPrefs.GetInt("CurrentGun")], GunSpot.transform.position, Quaternion.identity);
		gun.transform.eulerAngles = new Vector3(270, 0 ,0);						//Choose which gun to instantiate from saved player prefences
		gun.transform.parent = GunSpot.transform;
		
		// Zoom finds the gun by the name CGun to hide and show it.
		gun.transform.name = "CGun";												//Naming the gun (used to find later)
		
		ClipMax = GunClip[PlayerPrefs.GetInt("CurrentGun")];									//Chosing a new gun with gun settings below
		FireRate = GunFireRate[PlayerPrefs.GetInt("CurrentGun")];											
		gunRecoil = Gunrecoil[PlayerPrefs.GetInt("CurrentGun")];
		zoomIn = GunZoom[PlayerPrefs.GetInt("CurrentGun")];
		ReloadTime = GunReload[PlayerPrefs.GetInt("CurrentGun")];
	}
	
	public void Update () {
		if (!PauseFire) {
			Controls();										//The controls for the player aim and touches
			Fire();												//Firing the gun
			GunRecoil();										//Gun recoil smoothing
			if (reload) Reloading();							//Reload when it is called
		}
		else if (reload) Reloading();							//Reload when it is called, once a frame while firing is paused too
		PauseObjs();											//Paused states and pausing menu
	}
	
	
	public void PauseIt () {
		// This toggles: paused resumes and running pauses. Time.timeScale 0 freezes timers driven
		// by deltaTime.
		if (PauseFire) {										//The menu it is clicked to gurantee that the click sound doesnt play again
			Time.timeScale = 1;									//Resume Game object based states
			audio.clip = ReloadingSound;
			PauseObjects = false;
			PauseFire = false;
			// The overlay is hidden by moving it along z, not by disabling it.
			PauseMenu.transform.localPosition = new Vector3(0, .35f, -10);
			firing = false;
		}
		else {													//Pause game based objects states
			Time.timeScale = 0;
			audio.clip = ButtonClick;
			PauseObjects = true;
			PauseFire = true;
			PauseMenu.transform.localPosition = new Vector3(0, .35f, 1.2f);		//Move the pause overlay
		}
	}
	
	public void PauseObjs () {				//Pause menu and states function
		Ray ray = new Ray();
		
		if (Input.touchCount == 1) {
			// A ray is only built for a single touch, and it is used only then.
			ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);			//Chooses position of hit based on width (when ray position is zero) was a bug workaround
		}
		
		RaycastHit hit= new RaycastHit();
		
		if (Input.touchCount == 1) {
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {					//If hit some object by mouse position
				if (lastObj && hit.transform != lastObj.transform ) lastObj.Find("Text").renderer.material = TextMaterials[0]; //If mouse went off of it, set it back to normal
				Debug.DrawLine(ray.origin, hit.point, Color.red);					//Debug the ray
				if (hit.transform.name == "Menu") {									//If we hit the menu text
					if (Input.GetTouch(0).phase == TouchPhase.Ended) {				//If it was clicked
						PauseObjects = false;										//Unpause everything else, set ojbects active.  Not that heavy
						Time.timeScale = 1;											//Set game to play
						Application.LoadLevel(0);									//Load scene
					}
					else {
						// The sound plays only on the first frame of a highlight, while the text
						// is not yet red.
						if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();		//Not constantly supposedly play sound
						lastObj = hit.transform;									//Set the text 3dobject as the last clicked object to reset later
						hit.transform.Find("Text").renderer.material = TextMaterials[1];//Set the text to red to notify the mouse has touched it
					}
				}
				if (hit.transform.name == "Pause") {								//If hit Pause
					if (Input.GetTouch(0).phase == TouchPhase.Ended) PauseIt();		//Pause the game
					else {
						if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();		//If the mouse has never touched the text, play the sound to notify touch
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
					}
				}
			}
			else if (lastObj) lastObj.Find("Text").renderer.material = TextMaterials[0];				//Reset the last object 3d object to normal (sometimes to see it off the text)
			// When the finger lifts, any highlight is cleared whether or not an item was pressed.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && lastObj) lastObj.Find("Text").renderer.material = TextMaterials[0];	//If the mouse dragged off, reset the last object to it
		}
	}
	
	public void OnGUI () {
		if (GUI.Button(new Rect(0, 0, 50, 50), PauseButton, style)) {												//Pause menu button, needs to be clickable now
			PauseIt();
		}
		if (Stage == 0) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "Welcome To Target Practice! To Start Fire your Gun!", style2);	//The various stage descriptions, the comments tell what the stage is for 
		if (Stage == 1) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "Alright! To get points or XP you need to shoot the targets, Try it out!", style2);	//Stage 1 box, needs to be specific for readabliby
		if (Stage == 2) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "You are Good! But Now lets try to Zoom in to get a farther Target.  " +
			"To do so use two fingers and then pinch out!", style2);								//Stage 2 box
		if (Stage == 3) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "Nice you can now shoot more accuracly. Better Guns zoom in farther Shoot a back target!", style2);	//Stage 3 box
		if (Stage == 4) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "It's easier!  Now try moving around while in zoomed in mode.  Swipe with one finger!", style2);	//Stage 4 box
		if (Stage == 5) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "Zoomed in is nice, but lets zoom back out by pinching two fingers in.", style2);		//Stage 5 box
		if (Stage == 6) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "To reload click the bottom right corner.  Fact: Getting more XP and leveling up will unlock more Guns!", style2);	//Stage 6 box
		if (Stage == 7) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "When you are zoomed in you can't shoot automatic, but you can zoomed out.  Click and hold to shoot automatic!", style2);		//Stage 7 box
		if (Stage == 8) GUI.Box(new Rect(10, 10, win.x*10, win.y*3), "Sweet!  I think you are ready!  When you are ready, shoot the pop up target to exit!", style2);	//Stage 8 box

		// The four crosshair bars are placed sightsDis away from SightsPos. Each bar is
		// sightsClose long and one tenth of that thick.
		GUI.DrawTexture(new Rect(SightsPos.x-sightsDis - 1, SightsPos.y-sightsClose/20, sightsClose, sightsClose/10), Sights[0], ScaleMode.StretchToFill);							//Left sight
		GUI.DrawTexture(new Rect(SightsPos.x+sightsDis-sightsClose + 1, SightsPos.y-sightsClose/20, sightsClose, sightsClose/10), Sights[0], ScaleMode.StretchToFill);				//Right sight
		GUI.DrawTexture(new Rect(SightsPos.x-sightsClose/20, SightsPos.y+sightsDis - sightsClose + 3, sightsClose/10, sightsClose), Sights[0], ScaleMode.StretchToFill);				//Top sight
		GUI.DrawTexture(new Rect(SightsPos.x-sightsClose/20, SightsPos.y - sightsDis - 3, sightsClose/10, sightsClose), Sights[0], ScaleMode.StretchToFill);							//Bottom sight
		// Ammo icons are laid out in rows of 20 from the bottom right, one row up for every 20
		// rounds. Each icon steps win.x/4 while being win.x/2 wide, so neighbouring icons overlap
		// by half.
		for (var i = 0; i < ClipAmmo; i++) if (i > 39) GUI.DrawTexture(new Rect(Screen.width - win.x/2 - win.x/4 * (i-40), Screen.height - win.x*1.5f, win.x/2, win.x/2), BulletTexture, ScaleMode.StretchToFill);	//Buttons when we have more then 40 bullets in the clip
		else if (i > 19) GUI.DrawTexture(new Rect(Screen.width - win.x/2 - win.x/4 * (i-20), Screen.height - win.x, win.x/2, win.x/2), BulletTexture, ScaleMode.StretchToFill);												//Buttons when we have more then 20 bullets
		else GUI.DrawTexture(new Rect(Screen.width - win.x/2 - win.x/4 * i, Screen.height - win.x/2, win.x/2, win.x/2), BulletTexture, ScaleMode.StretchToFill);														//When the reload bullets are less than 20
		GUI.Box(new Rect(Screen.width - win.x*4, 0, win.x*4, win.x), "Score: " + Score, style);																										//Draw Score at top right
	}
	
	public void Reloading () {
		reloadTimer += Time.deltaTime;															//Reloading Timer
		
		// Ammo refills in step with the timer. With ClipMax 15 and ReloadTime 1, a timer of 0.4
		// gives 6 rounds, and the clip is full once the timer passes ReloadTime.
		ClipAmmo = Mathf.Round(reloadTimer/ReloadTime * ClipMax);								//Reloads bullets in clip based on ammo
		
		// A half sine wave dips the gun and brings it back. At half of ReloadTime the gun is 0.7
		// below GunSpotStart, and it is back at the start at the end.
		float yPos = GunSpotStart - Mathf.Sin(reloadTimer/ReloadTime * Mathf.PI) * .7f;			//The bend the gun should be when reloading
		Vector3 gunPos = GunSpot.transform.position;
		gunPos.y = yPos;
		GunSpot.transform.position = gunPos;
		
		// The check is strictly greater, so the last frame can overshoot. ClipAmmo is then set to
		// ClipMax to end on an exact full clip.
		if (reloadTimer > ReloadTime) {
			reload = false;																		//Reload ended
			ClipAmmo = ClipMax;																	//Put the ammo in the clip to be maximum
		}
	}
	
	public void DifficultySelect () {
		// More rays widen the area that still counts as a hit. A larger forgivingSize packs those
		// rays closer together.
		if (PlayerPrefs.GetInt("Difficulty") == 0) {											//Different forginess (how much off we should forgive if the ray returns a miss)
			forgivingNumber = 8;
			forgivingSize = 4;
		}
		if (PlayerPrefs.GetInt("Difficulty") == 1) {
			forgivingNumber = 8;
			forgivingSize = 10;
		}
		if (PlayerPrefs.GetInt("Difficulty") == 2) {
			forgivingNumber = 1;
			forgivingSize = 10;
		}
	}
	

	public void GunRecoil () {
		// The timer stops just past 1, so LerpAngle stays at TargetGunX until the next shot resets
		// it.
		if (RecoilTimer < 1) RecoilTimer = RecoilTimer + Time.deltaTime;						//Set a timer to 1 second
		float Pos = Mathf.LerpAngle(BaseGunX, TargetGunX, RecoilTimer);							//lerp the angle to the recoil position
		Vector3 gunAngles = GunSpot.transform.eulerAngles;
		gunAngles.x = Pos;
		GunSpot.transform.eulerAngles = gunAngles;												//Apply
	}
	
	public void Controls () {
		if (Input.touchCount == 0) {
			controls = 0;																		//Set controls to normal mode, when touches are zero
			// Clearing zoomed after the fingers lift lets the next pinch switch modes again.
			zoomed = false;																		//If the player was zoomed, meaning switch mode has happened, dont zoom again
		}
		
		if (Input.touchCount == 1) {
			// The frame count restarts when the first finger touches down. A second finger added
			// within 10 frames is then read as a pinch.
			if (Input.GetTouch(0).phase == TouchPhase.Began) firstTouchFrames = 0;				//First fingered to reset to start, because the second finger has been let go off
			controls = 0;																		//Set controls to normal mode
			zoomed = false;																		//If the player was zoomed, meaning switch mode has happened, dont zoom again
		}

		if (Input.touchCount == 2) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				if (Input.GetTouch(1).phase == TouchPhase.Began) {
					zoomed = false;																					//Player has not zoomed yet
					control_distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);	//Distance of fingers
					lastControl = Input.GetTouch(0).position;														//The last position of the first finger where it stopped moving
					controls = 1;																					//Set controller to zoom mode if both fingers have began at the same touch and count is 2
				}
			}
			else
			if (Input.GetTouch(1).phase == TouchPhase.Began) if (Input.GetTouch(0).phase != TouchPhase.Began && firstTouchFrames < 10) {	//If the player has touch 1 flinger more than 10 frames, set controls to zoom mode but don't fire, otherwise reset distance and last position
				zoomed = false;																					//Player hasn't zoomed yet
				control_distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);	//Distance of fingers
				lastControl = Input.GetTouch(0).position;														//The last position of the first finger where it stopped moving
				controls = 1;																					//Set controller to zoom mode if both fingers have began at the same touch and count is 2
				firing = false;
			}
		}
		
		if (controls == 0) {													//If controller is normal
			firstTouchFrames += 1;												//Count a frame
			for (int i = 0; i < Input.touches.Length; i++) {					//What to do for each finger
				if (Input.touches[i].phase == TouchPhase.Began) {				//When fingers begin, no matter which phase
					lastControl = Input.GetTouch(0).position;					//Set the last position as this position
					// Touch y counts up from the bottom. The bottom strip, win.x high, is kept for
					// the buttons and never aims or fires.
					if (Input.touches[i].position.y > win.x) {					//If clicked not on the buttons
						if (!reload)											//If not reloading
						if (zoom) checkFire = Time.time;						//Start recording when the finger was held, because its a mode when fingers maynot drag
						else {
							SightsPos.x = Input.touches[i].position.x;			//Set the sights to where the click was
							// GUI y counts down from the top while touch y counts up, so the touch
							// is flipped for drawing. SightsFire keeps the raw touch point for the
							// raycast.
							SightsPos.y = Screen.height - Input.touches[i].position.y;	
							SightsFire = Input.touches[i].position;
							fire = true;										//Set firing to true
							FiringTimer = 0;									//Set last firing time to zero
							firing = true;										//If in auto mode, set firing to true to enable continued fire
						}
					}
					else if (Input.touches[i].position.x > Screen.width - win.x*4 && ClipAmmo < ClipMax) {//If we clicked on buttons, where is the obj on screen (x,y start at lower left corner)
							if (Stage == 6) Stage = 7;									//Set to stage 7 when user reloads for the first time (after stage 6)
							audio.Play();												//Play reloading sound
							reload = true;												//Set reloading to true						
							// The timer starts at the fraction of the clip still loaded, so the
							// refill picks up from the current ammo. With 5 of 15 rounds and
							// ReloadTime 1.5, it starts at 0.5 seconds.
							reloadTimer = ClipAmmo/ClipMax * ReloadTime;				//Set a varible timer to the ammo left, so the gun can reload with the amount of bullets unused already
						}
				}
				if (!zoom) {
					if (Input.touches[i].phase == TouchPhase.Stationary || Input.touches[i].phase == TouchPhase.Moved) {	//If a finger is still on the button
						if (Input.touches[i].position.y > win.x) {											//If no on the buttons
							if (!reload) {																	//If not reloading
								SightsPos.x = Input.touches[i].position.x;									//Set the sights to follow mouse
								SightsPos.y = Screen.height - Input.touches[i].position.y;	
								SightsFire = Input.touches[i].position;
								firing = true;																//Continue firing its being held down
							}
						}
					}
				} else if (Time.time > checkFire + Time.deltaTime + 0.01f )										//If it has been held down for more then delta time, which is normally about .01, pass it
						if (!@checked) {																		//If not checked for how much it moved
							@checked = true;																	//Check how much it moved
							// If the finger stayed within 3 pixels, the touch fires once.
							// Otherwise it is treated as a look-around drag until release.
							if (Vector2.Distance(Input.GetTouch(0).position, lastControl) < 3 && Vector2.Distance(Input.GetTouch(0).position, lastControl) > -3)  //If the finger is basically stationary
								if (!reload) {
									SightsPos.x = Input.touches[i].position.x;									//Set the sights
									SightsPos.y = Screen.height - Input.touches[i].position.y;	
									SightsFire = Input.touches[i].position;
									fire = true;																//Fire manually
									FiringTimer = 0;
									fired = true;
								} 
						} else if (!fired) {																	//If finger moved
								if (Stage == 4) Stage = 5;														//Set to stage 5 after user first drags
								// Horizontal drag turns yaw and vertical drag turns pitch. A 30
								// pixel sideways move with YSensitivity 20 turns 1.5 degrees.
								transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - (Input.GetTouch(0).position.x - lastControl.x)/YSensitivity, transform.eulerAngles.z);	//Set the rotation degree based on how far the finger is on screen and the sensitivity
								transform.eulerAngles = new Vector3(transform.eulerAngles.x + (Input.GetTouch(0).position.y - lastControl.y)/XSensitivity, transform.eulerAngles.y, transform.eulerAngles.z);
								// Resetting lastControl each frame makes the rotation follow only
								// this frame's movement, not the whole distance since the touch
								// began.
								lastControl = Input.GetTouch(0).position;										//Set the last position to fix drag bug, this doesn't work if not here
								
								// Euler angles wrap to 0–360, so values under 180 are treated as
								// positive and those above as negative. Yaw is kept within ±Lock.y
								// and pitch within ±Lock.x.
								if (transform.eulerAngles.y > Lock.y) if (transform.eulerAngles.y < 180) transform.eulerAngles = new Vector3(transform.eulerAngles.x, Lock.y, transform.eulerAngles.z);	//Lock to y lock as a max rotation
								if (transform.eulerAngles.y < 360 - Lock.y) if (transform.eulerAngles.y > 180) transform.eulerAngles = new Vector3(transform.eulerAngles.x, 360 - Lock.y, transform.eulerAngles.z);
								if (transform.eulerAngles.x > Lock.x) if (transform.eulerAngles.x < 180) transform.eulerAngles = new Vector3(Lock.x, transform.eulerAngles.y, transform.eulerAngles.z);
								if (transform.eulerAngles.x < 360 - Lock.x) if (transform.eulerAngles.x > 180) transform.eulerAngles = new Vector3(360 - Lock.x, transform.eulerAngles.y, transform.eulerAngles.z);
								}
				//RELEASE
				if (Input.touches[i].phase == TouchPhase.Ended) {												//If the finger was released
					// In zoom mode a touch that never became a drag fires where it was released.
					if	(zoom && !@checked) {																	//If in zoom mode, the player has to click to fire
						SightsPos.x = Input.touches[i].position.x;
						SightsPos.y = Screen.height - Input.touches[i].position.y;
						SightsFire = Input.touches[i].position;
						fire = true;
						FiringTimer = 0;
					}
					// Resetting these per release lets the next touch be judged fresh.
					fired = false;																				//Set fired to false
					@checked = false;																			//Set checked to false
					firing = false;																				//Finger is already released, stop firing.  cannot be fired if not firing
				}
			}
		}
		
		if (controls == 1) {																					//If mode is zoom
			if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {	//If a moved input for finger happens
				if (zoom) {																						//If zoomed
					// The pinch must change by more than win.x pixels before the mode switches, so
					// small finger jitter does not toggle zoom.
					if (control_distance - win.x > Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) Zoom();	//If the zoom has increase to be more outward then what we want, switch modes
				} else if (control_distance + win.x < Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) Zoom();	//If the zoom has increased inward, switch modes
			}
		}
	}
	
	public void Zoom () {
		// zoomed allows only one switch per pinch gesture, even if the distance keeps crossing the
		// threshold.
		if (!zoomed) {								//If player hasnt already switched modes
		if (zoom) {
			zoom = false;							//Set zoom switch modes (turn it off)
			zoomed = true;							//Player has zoomed / switched modes
			camera.fieldOfView = 60;				//Zoom out
			transform.eulerAngles = new Vector3(0, 0, 0);			//Back to normal rotation
			GunSpot.Find("CGun").transform.renderer.enabled = true;	//Show gun
			if (Stage == 5) Stage = 6;							//Switch to stage 6 when the player zoomed out for the first time
		}
		else {
			if (Stage == 2) Stage = 3;							//Switch to stage 3 when the player zoomed in, for the first time
			zoomed = true;
			zoom = true;										//Opposite of above
			// The field of view narrows to the gun's zoom value, and the gun model is hidden while
			// zoomed.
			camera.fieldOfView = zoomIn;
			GunSpot.Find("CGun").transform.renderer.enabled = false;
		}
		}
	}
	
	public void Fire () {
		// The crosshair gap closes by 5 × sightsClose per second. It snaps to sightsClose once it
		// is at or below that value.
		if (sightsDis > sightsClose) sightsDis = (int)(sightsDis - Time.deltaTime*sightsClose*5);	//Lower the sights to close position
		else sightsDis = sightsClose;															
		
		if (!reload && firing) {																//If not reloading and the player is firing
			FiringTimer += Time.deltaTime;														//Set Timer to fire rate
			// With FireRate 0.25, a held finger fires about four times a second. The first shot
			// comes from the touch itself.
			if (FiringTimer > FireRate) {
				if (Stage == 7) Stage = 8;														//Set tO stage 8 when the player fired on his own with continuous fire, after stage 7
				fire = true;																	//Fire the gun
				FiringTimer = 0;
			}
		}
		
		if (fire) {																				//If fire
			fire = false;																		//Set the shot to true
			FireShot();																			//Fire
			// Each shot widens the gap by sightsClose × gunRecoil. With sightsClose 40 and recoil
			// 1.5 that adds 60 pixels, up to a cap of 200.
			sightsDis = (int)(sightsDis + sightsClose* gunRecoil);								//Gun sights recoils	
			if (sightsDis > sightsClose*5) sightsDis = sightsClose*5;							//Dont let recoil extend more then sightsClose * 5
		}
	}
	
	public void FireShot () {																	//Firing the gun
		TotalShots++;																			//Total shots fired adds to Total shot count
		
		Ray ray = Camera.main.ScreenPointToRay (SightsFire);									//Chooses position of hit based on SightsFire
		RaycastHit hit= new RaycastHit();
		RaycastHit centreHit = new RaycastHit();												//The centre ray's hit, kept for the hole and the gun when no ray hits a target
		
		for (int i = 0; i < forgivingNumber; i++) {												//Forgiving start, for each forgivingNumber fire off more rays to go along with the center
			// Ray 0 always goes through the exact touch point. The loop only reaches the offset
			// rays when the centre ray misses a target.
			if (i == 0) ray = Camera.main.ScreenPointToRay (SightsFire);						//FIrst is always center, more to come
			else {
				ray = Camera.main.ScreenPointToRay (SightsFire);									
				// Extra rays are moved around the centre ray by the angle 2π·i/(forgivingNumber-1),
				// spread evenly round the circle. Dividing by forgivingSize shrinks the circle, so
				// size 4 offsets by 0.25 units and size 10 by 0.1.
				ray.origin += new Vector3(Mathf.Cos(2*Mathf.PI*i/(forgivingNumber-1)), Mathf.Sin(2*Mathf.PI*i/(forgivingNumber-1)), 0)/forgivingSize;		//Other rays placed around in a circle, offset from the center, taking into consideration forgivingsize
			}
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {									//If ray is created and it touches something
			Debug.DrawLine(ray.origin, hit.point, Color.red);									//Debug for Unity Desktop

			if (hit.transform.tag == "Finish") {												//If bullseye hit, set animator anim to true to play animation in the position when shot
				if (Stage == 1) Stage = 2;														//Switch to stage 2 when the player shoots, for the first time
				TotalHits += 1;																	//Add to total hits
				// Pushing i to forgivingNumber ends the loop after this ray. A shot therefore
				// counts at most one hit, one score and one popup.
				i = forgivingNumber;															//For Forgivness ending (not running ray again, not  counting towards bullets hit.  To have just one buulet hit animation and hit effect
				hit.transform.parent.transform.GetComponent<TargetMovement>().hit = true;		//Targetmovement call to set it active
				// The hit object's name must be a whole number, because int.Parse throws on any
				// other text.
				Score += int.Parse(hit.transform.name);											//Add score to how much the score was worth in the script
				DisplayScore(int.Parse(hit.transform.name), hit.point);							//Call to display the score popup
			}																					
			
			if (hit.transform.tag == "Player") {												//Second set to hit for 360 rotating target
				if (Stage == 1) Stage = 2;															//Switch to stage 2 when the player shoots, for the first time
				// Hitting this target in the last stage loads scene 0. The rest of this method
				// still runs in the current frame.
				if (Stage == 8) Application.LoadLevel(0);											//If the player is in the last stage and shoots the last target, end the level and load the menu
				TotalHits += 1;
				i = forgivingNumber;
				hit.transform.parent.transform.GetComponent<TargetPop>().hit = true;
				Score += int.Parse(hit.transform.name);
				DisplayScore(int.Parse(hit.transform.name), hit.point);
			}


			if (hit.transform.tag == "Respawn") {												//Third set to hit, for small targets and big targets

				if (Stage == 1) Stage = 2;														//Same as above
				if (Stage == 3) Stage = 4;

				TotalHits += 1;
				i = forgivingNumber;

				// Only objects named TargetA or TargetB set a hit flag. The score is added for any
				// Respawn-tagged object.
				if (hit.transform.name == "TargetA") hit.transform.parent.transform.GetComponent<TargetRotate>().hitA = true;	//If the target is target A
				if (hit.transform.name == "TargetB") hit.transform.parent.transform.GetComponent<TargetRotate>().hitB = true;	//If the target is target B

				Score += hit.transform.parent.transform.GetComponent<TargetRotate>().scoreWorth;							//Displaying Score Same as above
				DisplayScore(hit.transform.parent.transform.GetComponent<TargetRotate>().scoreWorth, hit.point);			//Displaying power Same as above
			}
		}
		if (i == 0) centreHit = hit;															//Keep the centre ray's hit
		if (i == forgivingNumber - 1) hit = centreHit;											//No ray hit a target, so use the centre ray's hit
		}
		
		// The gun turns toward the hit point, and that pitch is where the recoil lerp ends. If
		// the centre ray missed and no ray hit a target, hit keeps its default values and the gun
		// looks at the zero point.
		GunSpot.transform.LookAt(hit.point);													//On the recoil/ gun model, lock it at where the bullet has hit
		TargetGunX = GunSpot.transform.eulerAngles.x;											//Set the recoil targetgunx to the x of where the gun has been turned to lookat
		
		// The gun is kicked up by 4 × gunRecoil degrees, and that kicked pitch is where the lerp
		// starts. GunRecoil then eases it back to TargetGunX over one second.
		GunSpot.transform.eulerAngles = new Vector3(GunSpot.transform.eulerAngles.x - 4 * gunRecoil, GunSpot.transform.eulerAngles.y, GunSpot.transform.eulerAngles.z);		//Set the basegunx to the recoil x start from the gunspot at set sightsdis in recoil value
		BaseGunX = GunSpot.transform.eulerAngles.x;												//how far the recoil will lerp/go up to from the recoil x end
		RecoilTimer = 0;																		//Set timer for how long will it take from the end to start, set it to 0 to go at full speed
		
		///									SHELLS
		Transform obj;
		obj = (Transform)Instantiate(ShellPrefab, GunSpot.transform.position, Quaternion.identity);		//Instiantiate a shell
		obj.transform.eulerAngles = GunSpot.eulerAngles;										//Match the rotation to that of the gun
		obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x + 90, obj.transform.eulerAngles.y, obj.transform.eulerAngles.z);
		obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y + .15f, obj.transform.position.z);	
		obj.rigidbody.velocity = new Vector3(3, obj.rigidbody.velocity.y, obj.rigidbody.velocity.z);	//Velocity to steer the shells in the direction of where the casings should go, hopefully more realistically
		
		///										HOLES
		Transform hole;
		// The hole is lifted a hundredth of the normal off the surface so it draws on top of the
		// surface rather than flickering against it.
		hole = (Transform)Instantiate(BulletHolePrefab, hit.point + hit.normal/100, Quaternion.identity);	//Instatiate a bullet hole on the target
		hole.transform.eulerAngles = new Vector3(hit.normal.z * 90 + hit.normal.x * 90, hole.transform.eulerAngles.y, hole.transform.eulerAngles.z);	//Bulletholes to completly face tangent to the surface its on
		hole.transform.eulerAngles = new Vector3(hole.transform.eulerAngles.x, hit.normal.x * 90, hole.transform.eulerAngles.z);
		// Parenting the hole to the hit object makes it move with moving targets.
		hole.parent = hit.transform;																//Make the target the hole child so it follows the target movement
		
		///							AMMOTIFY
		ClipAmmo -= 1;																			//Remove 1 ammo from the clip
		// An empty clip starts a reload at once from zero, so the whole ReloadTime applies.
		if (ClipAmmo == 0) {																	//If no more ammo in clip
			audio.Play();																		//Play reloading sound
			reloadTimer = 0;																	//Reset timer for reload
			reload = true;																		//Set variables to reload
		}
		
		///							 SHOT SOUND
		obj.audio.clip = GameObject.FindWithTag("GameController").audio.clip;					//Play the selected shot sound
		obj.audio.Play();

		if (Stage == 0) Stage = 1;																//Player has shot so go to stage 1 (players first shot)

		///							GUN FLASH INSTANTIATE
		Transform flash;
		var pos = GameObject.FindWithTag("GameController").transform.Find("Flash").transform.position;	//INstantiate the gun flash at the spot the flash moves around
		flash = (Transform)Instantiate(FlashPrefab, pos, Quaternion.identity);
		flash.transform.renderer.material.mainTexture = FlashTextures[Random.Range(0, FlashTextures.Length)];	//Pick a texture to be random
		//Set it to face the camera (face up)
		flash.transform.eulerAngles = new Vector3(270, flash.transform.eulerAngles.y, flash.transform.eulerAngles.z);
		flash.transform.parent = GameObject.FindWithTag("GameController").transform;													//Set it to be controlled with the controller
	}
	
	/// <summary>
	/// The popup object shows the value and removes itself. This method only creates it.
	/// </summary>
	public void DisplayScore (int scoreValue, Vector3 Pos) {
		Transform obj;
		obj = (Transform)Instantiate(Score_Display, Pos, Quaternion.identity);				//Instantiate Score object, have it calculate and delete itself.  Controller only does the calculations.
		obj.transform.GetComponent<ScoreDisplay>().value = scoreValue;						//Sets the score value the same as this controller
	}
}
