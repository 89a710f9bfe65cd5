/*
 * Drives a 3D main menu in which a SmoothFollow component on this object moves the view between
 * screen anchors, and the static CurrentLocation string picks which screen's touch handling runs
 * each frame. Start fills in PlayerPrefs defaults, returns to the last screen and spawns the
 * chosen gun model. Update calls CastIt, which raycasts the single touch against named buttons,
 * highlights a button while it is held and acts when the touch ends. Volume, sensitivity,
 * difficulty, map, gun and username all live in PlayerPrefs, which also carries the leaderboard
 * choice into build index 3. OnGUI draws a username editor whenever EditUserName is set, and
 * nameValid checks each name it accepts.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour 
{ 
	/// <summary>
	/// Size of one cell of a 16 by 10 grid over the screen, set in Start; every OnGUI rectangle is
	/// a multiple of it.
	/// </summary>
	public Vector2 win;
	/// <summary>
	/// Camera anchors for the screens, by index: 0 is the main menu, 1 play, 2 settings, 3 combat
	/// report. The CastIt branches compare CurrentLocation with "MainMenu", "PlayGame", "Settings"
	/// and "CombatReport", so each anchor's name must match the string its branch tests.
	/// </summary>
	public Transform[] Locations;
	/// <summary>
	/// Static, so it keeps its value across scene loads within one run; Start uses it to put the
	/// camera back on the screen it was showing before another scene was loaded.
	/// </summary>
	[System.NonSerialized]
	public static string CurrentLocation;
	/// <summary>
	/// Button whose "Text" child now has the highlight material, so it can be restored when the
	/// touch moves off it or ends.
	/// </summary>
	Transform lastObj;
	/// <summary>
	/// Index 0 is the normal text material and index 1 is the highlight material.
	/// </summary>
	public Material[] TextMaterials;
	/// <summary>
	/// 0, 1 or 2, set by the Easy, Medium and Hard buttons and mirrored in the "Difficulty" pref.
	/// </summary>
	int Difficulty;
	public Transform[] difficultyObjs;
	public Transform VolumeBar;
	public Transform XBar;
	public Transform YBar;
	/// <summary>
	/// Sensitivity values picked by the bar position. The settings bars index these arrays with 0
	/// to 10.
	/// </summary>
	public int[] XSensLevels;
	public int[] YSensLevels;
	/// <summary>
	/// Holds a bar index from 0 to 10, not a fraction: Start sets it to the matching XSensLevels
	/// index, and the settings screen sets it from the touch position.
	/// </summary>
	float PercentageX;
	public float PercentageY;
	public Transform SubmitObj;
	public Transform XPBar;
	/// <summary>
	/// XP needed for each level. The combat report bar reads XP[LVL-1] and XP[LVL] for levels below
	/// 31.
	/// </summary>
	public int[] XP;
	public Transform LevelObj;
	public Transform UserNameObj;
	public bool EditUserName;
	public string newUsername = string.Empty;
	public GUIStyle style;
	public Transform ScoreObj;
	float lastAudioPlay;
	public Transform GunSpot;
	public Transform[] CombatGuns;
	/// <summary>
	/// Level needed to use each gun, by gun index. A gun is usable when this value is at most the
	/// "LVL" pref.
	/// </summary>
	public int[] GunUnlocks;
	public Transform UnlockText;
	public string[] GunNames;
	public Transform GunObj;
	public Transform MapBest;
	public Texture[] MapTextures;
	public string[] badNames;
	public Transform MapPicture;
	/// <summary>
	/// High score from the combat report frame, kept so the Submit button can store it as
	/// "LeaderScore".
	/// </summary>
	int NewBestScore;
	public GUIStyle style1;
	public GUIStyle style2;
	public Transform ChangeMaps;
	public Transform ChangeGuns;
	public Transform PlayLeader;
	public string usernameMainString = "Enter A User Name, You can Edit it later in your combat report menu";
	void Start()
	{
		// Tells the analytics service that this screen opened, but only if its instance exists.
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Main Menu");
		
		// GetInt gives 0 for a missing key, so a new install starts at level 1. The XP bar reads
		// XP[LVL-1], which needs a level of at least 1.
		if(PlayerPrefs.GetInt("LVL")==0)
			PlayerPrefs.SetInt("LVL",1);
		
		// With no stored name, the editor opens at once and camera following is turned off, so
		// that OnGUI can move this object without SmoothFollow pulling it back.
		if(PlayerPrefs.GetString("User")==string.Empty || PlayerPrefs.GetString("User")=="Click to edit")
		{
			EditUserName=true;

			(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).enabled=false;
			newUsername="Click to edit";
		}
		// Null or empty means the menu was never left in this run, so it starts on the main menu
		// screen.
		if(CurrentLocation==string.Empty || string.IsNullOrEmpty(CurrentLocation))
			CurrentLocation="MainMenu";
		// Integer division. A 1280 by 800 screen gives win = (80, 80), so the prompt box below is
		// drawn at (240, 40) and is 800 by 200.
		win.x=Screen.width/16;
		win.y=Screen.height/10;
		// Points the camera at the anchor whose name matches CurrentLocation. If none matches, the
		// target stays as set in the scene.
		for(int i=0;i<Locations.Length;i++)
			if(Locations[i].transform.name==CurrentLocation)
				(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[i];
		Difficulty=PlayerPrefs.GetInt("Difficulty");
		// A stored 0 counts as unset and becomes full volume, so mute is stored as -1 rather than
		// 0. A 0 would be reset to 1 at the next Start.
		if(PlayerPrefs.GetFloat("Volume")==0)
			PlayerPrefs.SetFloat("Volume",1);
		if(PlayerPrefs.GetFloat("XSens")==0)
			PlayerPrefs.SetFloat("XSens",17);
		if(PlayerPrefs.GetFloat("YSens")==0)
			PlayerPrefs.SetFloat("YSens",22);
		// Finds the bar index of each stored sensitivity. A value not in its array leaves the
		// index at 0. The loop is bounded by XSensLevels but also indexes YSensLevels, so
		// YSensLevels must be at least as long. For example, if XSensLevels[3] is 17, PercentageX
		// becomes 3.
		for(int i=0;i<XSensLevels.Length;i++)
			{
				if(PlayerPrefs.GetFloat("XSens")==XSensLevels[i])
					PercentageX=i;
				if(PlayerPrefs.GetFloat("YSens")==YSensLevels[i])
					PercentageY=i;
			}
		// -1 is the mute value written by the volume bar, so it maps to a volume of 0.
		if(PlayerPrefs.GetFloat("Volume")==-1)
			(transform.GetComponent(typeof(AudioSource)) as AudioSource).volume=0;
		else
			(transform.GetComponent(typeof(AudioSource)) as AudioSource).volume=PlayerPrefs.GetFloat("Volume");
		Transform TempGunObject;
		// The gun is named "CGun" so that ChangeCombatGun can find and destroy it. It is parented
		// to GunSpot, so it spins with the rotation applied in CastIt.
		TempGunObject = (GameObject.Instantiate(CombatGuns[PlayerPrefs.GetInt("CurrentGun")],GunSpot.position,Quaternion.identity)) as Transform;
		TempGunObject.name = "CGun";
		TempGunObject.eulerAngles = new Vector3(270,0,0);
		TempGunObject.parent = GunSpot;
	}
	void Update () 
	{
		// All menu input and display refresh happens here, once per frame.
		CastIt();
	}
	void OnGUI()
	{
		// OnGUI can run more than once per frame, and each call puts this object at z = -3 while
		// the editor is open. The move lasts only because SmoothFollow was disabled when the
		// editor opened.
		if(EditUserName==true)
		{
			Vector3 tempPosition = transform.position;
			tempPosition.z=-3;
			transform.position = tempPosition;
			GUI.Box(new Rect(win.x*3,win.y*.5f,win.x*10,win.y*2.5f),string.Empty+usernameMainString,style2);
			// The field takes at most 15 characters.
			newUsername=GUI.TextField(new Rect(win.x*4,win.y*4,win.x*8,win.y),newUsername,15,style);
			// With no stored name only Accept is drawn, so the player can't leave without a valid
			// name. With a stored name, Back and Accept each take half of the row.
			if(PlayerPrefs.GetString("User")==string.Empty)
			{
				if(GUI.Button(new Rect(win.x*4,win.y*6,win.x*8,win.y),"Accept",style))
				{
					if(nameValid(newUsername))
					{
						// Putting the default prompt back means an earlier error message isn't
						// shown the next time the editor opens.
						usernameMainString = "Enter A User Name, You can Edit it later in your combat report menu";
						audio.Play();
						PlayerPrefs.SetString("User",newUsername);
						EditUserName=false;

						(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).enabled=true;
					}
					else
					{
						usernameMainString = "Invaild User Name, Please Try Again";
					}
				}
			}
			else
			{
				// Back leaves without saving, so the stored name stays as it was.
				if(GUI.Button(new Rect(win.x*8,win.y*6,win.x*4,win.y),"Back",style))
				{
					audio.Play();
					EditUserName=false;

					(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).enabled=true;
				}
				if(GUI.Button(new Rect(win.x*4,win.y*6,win.x*4,win.y),"Accept",style))
				{
					if(nameValid(newUsername))
					{
						usernameMainString = "Enter A User Name, You can Edit it later in your combat report menu";
						audio.Play();
						PlayerPrefs.SetString("User",newUsername);
						EditUserName=false;

						(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).enabled=true;
					}
					else
					{
						usernameMainString = "Invaild User Name, Please Try Again";
					}
				}
			}
		}
	}
	/// <summary>
	/// Rejects the placeholder, an empty name, and any name containing a badNames entry. Both the
	/// entry and each stretch of tempName are lowercased before comparison, so case doesn't matter.
	/// </summary>
	public bool nameValid(string tempName)
	{
		// The placeholder and the empty string are refused before the bad-name scan starts.
		if(tempName=="Click to edit")
			return false;
		else
			if(tempName==string.Empty)
				return false;
			else
			{
				// For each entry, every substring of the same length is compared. If the entry is
				// longer than the name, the inner loop doesn't run. For example, an entry "ab" and
				// the name "xAB" test "xA" and then "AB", and "AB" matches.
				for(int i=0;i<badNames.Length;i++)
				{
					for(int j=0;j<=tempName.Length-badNames[i].Length;j++)
					{
						{
							if(toUndercase(badNames[i])==toUndercase(tempName.Substring(j,badNames[i].Length)))
							{
								return false;
							}
						}
					}
				}
				return true;
			}
	}
	/// <summary>
	/// Lowercases by looking each character up in alphabet and taking the character at the same
	/// index of replace. Characters that are not ASCII letters have no match and are dropped, so
	/// "Ab-1" gives "ab".
	/// </summary>
	public string toUndercase(string tempName)
	{
		string newName=string.Empty;
		// Indexes 0 to 25 map capitals to lowercase, and indexes 26 to 51 map lowercase letters to
		// themselves. No letter appears twice, so each input letter adds one character.
		string alphabet="ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
		string replace="abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxyz";
		
		for(int j=0;j<tempName.Length;j++)
		{
			for(int k=0;k<alphabet.Length;k++)
				if(alphabet[k]==tempName[j])
					newName=newName+replace[k];
		}
		return newName;
	}
	/// <summary>
	/// Each screen is a separate if, not an else-if. A screen change made in one block lets a later
	/// block run in the same frame, with the same touch.
	/// </summary>
	public void CastIt()
	{
		{
			// Spins the gun display 60 degrees per second about y, which is 2 degrees in a 30 fps
			// frame.
			float newRotation = GunSpot.transform.eulerAngles.y + (Time.deltaTime * 60);
			Vector3 myVec = GunSpot.transform.eulerAngles;
			myVec.y = newRotation;
			GunSpot.transform.eulerAngles = myVec;
		}
		
		// The ray is set only for exactly one touch. Every raycast below is also gated on one
		// touch, so the default ray is never cast.
		Ray ray=new Ray();
		if(Input.touchCount==1)
		{
			ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
		}
		RaycastHit hit=new RaycastHit();
		if(CurrentLocation=="MainMenu")
		{
			if(Input.touchCount==1)
			{
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					// Moving the touch from one button to another puts the normal material back on
					// the previous button.
					if(lastObj)
						if(hit.transform!=lastObj.transform)
							lastObj.Find("Text").renderer.material=TextMaterials[0];
					Debug.DrawLine(ray.origin, hit.point, Color.red);
					// Same pattern for each button: while the touch is held, highlight the text
					// and remember it in lastObj. When the touch ends over it, act.
					if(hit.transform.name=="PlayGame")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[1].transform;
							CurrentLocation=Locations[1].transform.name;
						}
						else
						{
							// The click sound plays only while the text's colour isn't red, so if
							// the highlight material is red, holding on one button clicks once and
							// not on every frame.
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					if(hit.transform.name=="CombatReport")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[3].transform;
							CurrentLocation=Locations[3].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					if(hit.transform.name=="LeaderBoards")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							// Stores a default leaderboard choice (Range, Easy) in PlayerPrefs
							// before loading build index 3.
							PlayerPrefs.SetString("LeaderLocation","LeaderBoard");
							PlayerPrefs.SetString("LeaderMap","Range");
							PlayerPrefs.SetString("LeaderDifficulty","Easy");
							Application.LoadLevel(3);
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					if(hit.transform.name=="Settings")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[2].transform;
							CurrentLocation=Locations[2].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
				}
				else
				{
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
				}
				// Any lifted touch clears the highlight, whether or not a button action ran.
				if(Input.GetTouch(0).phase==TouchPhase.Ended)
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
			}
		}
		
		
		if(CurrentLocation=="PlayGame")
		{
			// Direction 0 leaves the map index as it is but applies its texture to MapPicture
			// again each frame.
			ChangeMap(0);
			// Only the selected difficulty's label gets the highlight material.
			for(int i=0;i<difficultyObjs.Length;i++)
				if(i!=Difficulty)
					difficultyObjs[i].transform.renderer.material=TextMaterials[0];
				else
					difficultyObjs[i].transform.renderer.material=TextMaterials[1];
			// Once any map change has been made, the flag stays in PlayerPrefs, so ChangeMaps is
			// moved to x = 10 on every later visit.
			if(PlayerPrefs.GetInt("changedmap")==1)
			{
				Vector3 mapsPosition = ChangeMaps.transform.position;
				mapsPosition.x=10;
				ChangeMaps.transform.position = mapsPosition;
			}
			// The leaderboard button sits at x = 0 for maps 0 and 2 and at x = 10 for any other
			// map. newHighScore and the score keys only cover maps 0 and 2.
			Vector3 leaderPosition = PlayLeader.transform.localPosition;
			if(PlayerPrefs.GetInt("CurrentMap")==0 || PlayerPrefs.GetInt("CurrentMap")==2)
			{
				leaderPosition.x=0;
			}
			else
			{
				leaderPosition.x=10;
			}
			PlayLeader.transform.localPosition = leaderPosition;
			// The label is refreshed every frame from the stored Best and High values.
			if(newHighScore())
			{
				(PlayLeader.transform.Find("Text").transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Submit Highscore";
			}
			else
			{
				(PlayLeader.transform.Find("Text").transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Leaderboard";
			}
			if(Input.touchCount==1)
			{
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if(lastObj)
						if(hit.transform!=lastObj.transform)
							lastObj.Find("Text").renderer.material=TextMaterials[0];
					if(hit.transform.name=="Back")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[0].transform;
							CurrentLocation=Locations[0].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					// Right and Left step through the maps with wraparound, and store the
					// changed-map flag.
					if(hit.transform.name=="Right")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
							{
								ChangeMap(1);
								PlayerPrefs.SetInt("changedmap",1);
							}
							else
							{
								if(hit.transform.Find("Text").renderer.material.color!=Color.red)
									audio.Play();
								lastObj=hit.transform;
								hit.transform.Find("Text").renderer.material=TextMaterials[1];
							}
							
					}
					if(hit.transform.name=="Left")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							ChangeMap(-1);
							PlayerPrefs.SetInt("changedmap",1);
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
						
					}
					if(hit.transform.name=="LeaderBoard")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							// A pending new high score opens the scene in submit mode, sending the
							// map and difficulty's "High" score; otherwise it opens in plain
							// leaderboard view. Map 1 sets no LeaderMap.
							if(newHighScore())
							{
								PlayerPrefs.SetString("LeaderLocation","Submit");
							}
							else
								PlayerPrefs.SetString("LeaderLocation","LeaderBoard");
							if(PlayerPrefs.GetInt("CurrentMap")==0)
								PlayerPrefs.SetString("LeaderMap","Range");
							if(PlayerPrefs.GetInt("CurrentMap")==2)
								PlayerPrefs.SetString("LeaderMap","Fast");
							if(PlayerPrefs.GetInt("Difficulty")==0)
								PlayerPrefs.SetString("LeaderDifficulty","Easy");
							if(PlayerPrefs.GetInt("Difficulty")==1)
								PlayerPrefs.SetString("LeaderDifficulty","Medium");
							if(PlayerPrefs.GetInt("Difficulty")==2)
								PlayerPrefs.SetString("LeaderDifficulty","Hard");
							// The key is built from the two strings, so map 2 on Medium reads
							// "FastMediumHigh". newHighScore is true only for maps 0 and 2, so
							// LeaderMap was always set just above before this read.
							if(newHighScore())
								PlayerPrefs.SetInt("LeaderScore",PlayerPrefs.GetInt(PlayerPrefs.GetString("LeaderMap")+PlayerPrefs.GetString("LeaderDifficulty")+"High"));
							Application.LoadLevel(3);
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					// Difficulty and map launch act only when the touch ends, with no highlight or
					// hover sound.
					if(Input.GetTouch(0).phase==TouchPhase.Ended)
					{

						if(hit.transform.name=="Easy")
						{
							audio.Play();
							Difficulty=0;
							PlayerPrefs.SetInt("Difficulty",Difficulty);
						}
						if(hit.transform.name=="Medium")
						{
							audio.Play();
							Difficulty=1;
							PlayerPrefs.SetInt("Difficulty",Difficulty);
						}
						if(hit.transform.name=="Hard")
						{
							audio.Play();
							Difficulty=2;
							PlayerPrefs.SetInt("Difficulty",Difficulty);
						}
						// Launches the map's scene only if the current gun is unlocked; map 0
						// loads build index 2, map 1 index 1 and map 2 index 4. A locked gun sends
						// the camera to the combat report instead, where the unlock level is
						// shown.
						if(hit.transform.name=="MapDisplay")
						{
							if(GunUnlocks[PlayerPrefs.GetInt("CurrentGun")]<=PlayerPrefs.GetInt("LVL"))
							{
								if(PlayerPrefs.GetInt("CurrentMap")==0)
								{
									Application.LoadLevel(2);
									
									if(GoogleAnalytics.instance)
										GoogleAnalytics.instance.LogScreen("Range");
								}
								if(PlayerPrefs.GetInt("CurrentMap")==1)
								{	
									Application.LoadLevel(1);
									if(GoogleAnalytics.instance)
										GoogleAnalytics.instance.LogScreen("Tutorial Range");
								}
								if(PlayerPrefs.GetInt("CurrentMap")==2)
								{
									Application.LoadLevel(4);
									if(GoogleAnalytics.instance)
										GoogleAnalytics.instance.LogScreen("QuickDraw");
								}
							}
							else
							{
								(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[3].transform;
								CurrentLocation=Locations[3].transform.name;
							}
						}
					}
				}
				else
				{
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
				}
				
				if(Input.GetTouch(0).phase==TouchPhase.Ended)
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
			}
			// Shows the stored High for the current map and difficulty. Any other map shows 0.
			if(PlayerPrefs.GetInt("CurrentMap")==0)	
			{
				if(PlayerPrefs.GetInt("Difficulty")==0)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("RangeEasyHigh");
				if(PlayerPrefs.GetInt("Difficulty")==1)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("RangeMediumHigh");
				if(PlayerPrefs.GetInt("Difficulty")==2)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("RangeHardHigh");
			}
			else if(PlayerPrefs.GetInt("CurrentMap")==2)
			{
				if(PlayerPrefs.GetInt("Difficulty")==0)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("FastEasyHigh");
				if(PlayerPrefs.GetInt("Difficulty")==1)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("FastMediumHigh");
				if(PlayerPrefs.GetInt("Difficulty")==2)
					(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+PlayerPrefs.GetInt("FastHardHigh");
			}
			else
				(MapBest.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: 0";
		}
		if(CurrentLocation=="Settings")
		{
			if(Input.touchCount==1)
			{
				// Builds the ray again from the touch, so this block uses the current touch
				// position even if an earlier block changed the screen.
				ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if(lastObj)
						if(hit.transform!=lastObj.transform)
							lastObj.Find("Text").renderer.material=TextMaterials[0];
					Debug.DrawLine(ray.origin, hit.point, Color.red);
					if(hit.transform.name=="Back")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[0].transform;
							CurrentLocation=Locations[0].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					if(hit.transform.name=="VolumeBar")
					{
						// Maps the touch's z offset along the bar to a volume. An offset of 0.35
						// gives 0.5. Below 0.05 the result snaps to -1 (mute), and above 0.6 it
						// snaps to full volume 1.
						float tempBarPoint = (hit.point.z-VolumeBar.transform.position.z)/.7f;
						if(hit.point.z-VolumeBar.transform.position.z<.05f)
								tempBarPoint=-1;
							if(hit.point.z-VolumeBar.transform.position.z>.6f)
								tempBarPoint=1;
						// The pref is written only when the value changes. The sound plays only
						// after a move of more than 0.1 since the last sound, so a drag from 0.5
						// to 0.55 is silent and a move on to 0.62 clicks.
						if(tempBarPoint!=PlayerPrefs.GetFloat("Volume"))
						{
							PlayerPrefs.SetFloat("Volume",tempBarPoint);
							if(PlayerPrefs.GetFloat("Volume")==-1)
								(transform.GetComponent(typeof(AudioSource)) as AudioSource).volume=0;
							else
								(transform.GetComponent(typeof(AudioSource)) as AudioSource).volume=PlayerPrefs.GetFloat("Volume");
							if(Mathf.Abs(lastAudioPlay-PlayerPrefs.GetFloat("Volume"))>.1f)
							{
								lastAudioPlay=PlayerPrefs.GetFloat("Volume");
								audio.Play();
							}
						}
					}
					if(hit.transform.name=="XBar")
					{
						// Rounds the bar position to a step from 0 to 10. An offset of 0.28 gives
						// 0.4 and then step 4. An offset up to 0.7 reaches 10, so XSensLevels
						// needs entries 0 to 10 for touches across the whole bar.
						PercentageX = (hit.point.z-XBar.transform.position.z)/.7f;
						PercentageX = Mathf.Round(PercentageX*10);
						if(XSensLevels[(int) PercentageX]!=PlayerPrefs.GetFloat("XSens"))
							audio.Play();
						PlayerPrefs.SetFloat("XSens",XSensLevels[(int) PercentageX]);
					}
					// Same mapping as the X bar, into YSensLevels.
					if(hit.transform.name=="YBar")
					{
						PercentageY = (hit.point.z-YBar.transform.position.z)/.7f;
						PercentageY = Mathf.Round(PercentageY*10);
						if(YSensLevels[(int) PercentageY]!=PlayerPrefs.GetFloat("YSens"))
							audio.Play();
						PlayerPrefs.SetFloat("YSens",YSensLevels[(int) PercentageY]);
					}
				}
				else
				{
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
				}
				if(Input.GetTouch(0).phase==TouchPhase.Ended)
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
			}
			// Bar lengths are the value times 14.3. Volume 0.5 gives 7.15, mute gives 0, and
			// sensitivity step 4 gives 4 / 10 * 14.3 = 5.72.
			Vector3 volumeScale = VolumeBar.localScale;
			if(PlayerPrefs.GetFloat("Volume")==-1)
				volumeScale.x=0;
			else {	volumeScale.x=PlayerPrefs.GetFloat("Volume")*14.3f; }
			VolumeBar.localScale = volumeScale;
			Vector3 xScale = XBar.localScale;
			xScale.x=PercentageX/10*14.3f;
			XBar.localScale = xScale;
			Vector3 yScale = YBar.localScale;
			yScale.x=PercentageY/10*14.3f;
			YBar.localScale = yScale;
		}
		
		if(CurrentLocation=="CombatReport")
		{
			// Same stored flag as the map one: once a gun change has been made, ChangeGuns is
			// moved to x = 10 on every later visit.
			if(PlayerPrefs.GetInt("changedguns")==1)
			{
				Vector3 gunsPosition = ChangeGuns.transform.position;
				gunsPosition.x=10;
				ChangeGuns.transform.position = gunsPosition;
			}
			bool NewBest = false;
			// Hits and totals are kept per gun index from 0 to 7. Any other index leaves both at
			// 0.
			float TempTotal =0;
			float TempHits = 0;
			int Total = 0;
				if(PlayerPrefs.GetInt("CurrentGun")==0)
			{
				TempTotal=PlayerPrefs.GetInt("GlockTotal");
				TempHits=PlayerPrefs.GetInt("GlockHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==1)
			{
				TempTotal=PlayerPrefs.GetInt("UziTotal");
				TempHits=PlayerPrefs.GetInt("UziHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==2)
			{
				TempTotal=PlayerPrefs.GetInt("M16Total");
				TempHits=PlayerPrefs.GetInt("M16Hits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==3)
			{
				TempTotal=PlayerPrefs.GetInt("DETotal");
				TempHits=PlayerPrefs.GetInt("DEHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==4)
			{
				TempTotal=PlayerPrefs.GetInt("AK74UTotal");
				TempHits=PlayerPrefs.GetInt("AK74UHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==5)
			{
				TempTotal=PlayerPrefs.GetInt("ScarTotal");
				TempHits=PlayerPrefs.GetInt("ScarHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==6)
			{
				TempTotal=PlayerPrefs.GetInt("MP5KTotal");
				TempHits=PlayerPrefs.GetInt("MP5KHits");
			}
			if(PlayerPrefs.GetInt("CurrentGun")==7)
			{
				TempTotal=PlayerPrefs.GetInt("M4Total");
				TempHits=PlayerPrefs.GetInt("M4Hits");
			}
			// Skipped when the total is 0, which avoids dividing by zero. The integer division by
			// 10 drops the decimal. For example, 37 hits out of 120 gives 308.33, which rounds to
			// 308 and then becomes 30%.
			if(TempTotal>0)
				Total=Mathf.RoundToInt((TempHits/TempTotal)*1000)/10;
			(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(0)+ " Total Accuracy: "+Total+"%";
			// "Best" shows the High value for the current map and difficulty. A High value above
			// the stored Best means it hasn't been submitted yet, so it becomes NewBestScore for
			// the Submit button.
			if(PlayerPrefs.GetInt("Difficulty")==0)
			{	
				if(PlayerPrefs.GetInt("CurrentMap")==0)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("RangeEasyHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("RangeEasyBest")<PlayerPrefs.GetInt("RangeEasyHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("RangeEasyHigh");
					}
				}
				if(PlayerPrefs.GetInt("CurrentMap")==2)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("FastEasyHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("FastEasyBest")<PlayerPrefs.GetInt("FastEasyHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("FastEasyHigh");
					}
				}
			}
			if(PlayerPrefs.GetInt("Difficulty")==1)
			{	
				if(PlayerPrefs.GetInt("CurrentMap")==0)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("RangeMediumHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("RangeMediumBest")<PlayerPrefs.GetInt("RangeMediumHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("RangeMediumHigh");
					}
				}
				if(PlayerPrefs.GetInt("CurrentMap")==2)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("FastMediumHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("FastMediumBest")<PlayerPrefs.GetInt("FastMediumHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("FastMediumHigh");
					}
				}
			}
			if(PlayerPrefs.GetInt("Difficulty")==2)
			{	
				if(PlayerPrefs.GetInt("CurrentMap")==0)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("RangeHardHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("RangeHardBest")<PlayerPrefs.GetInt("RangeHardHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("RangeHardHigh");
					}
				}
				if(PlayerPrefs.GetInt("CurrentMap")==2)
				{
					(ScoreObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Best: "+(PlayerPrefs.GetInt("FastHardHigh"))+ " Total Accuracy: "+Total+"%";
					if(PlayerPrefs.GetInt("FastHardBest")<PlayerPrefs.GetInt("FastHardHigh"))
					{
						NewBest=true;
						NewBestScore=PlayerPrefs.GetInt("FastHardHigh");
					}
				}
			}
			// The Submit label is set here every frame, even with no touch.
			if(NewBest)
			{
				(SubmitObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Submit Highscore";
			}
			else
				(SubmitObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Submitted Highscore";
			if(Input.touchCount==1)
			{
				
				ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if(lastObj)
						if(hit.transform!=lastObj.transform)
							lastObj.Find("Text").renderer.material=TextMaterials[0];
					Debug.DrawLine(ray.origin, hit.point, Color.red);
					// Back also clears EditUserName, so the username editor is closed when leaving
					// the report.
					if(hit.transform.name=="Back")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							EditUserName=false;
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[0].transform;
							CurrentLocation=Locations[0].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					if(hit.transform.name=="UserName")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).enabled=false;
							// Loads the current name into the field. Since a name is stored, OnGUI
							// offers Back as well as Accept.
							EditUserName=true;
							newUsername=PlayerPrefs.GetString("User");
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
					// Left and Right cycle the gun model with wraparound, and store the
					// changed-gun flag.
					if(hit.transform.name=="Left")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							ChangeCombatGun(-1);
							PlayerPrefs.SetInt("changedguns",1);
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
						
					}
					if(hit.transform.name=="Right")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							ChangeCombatGun(1);
							PlayerPrefs.SetInt("changedguns",1);
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
						
					}
					// The gun display leads to the play screen.
					if(hit.transform.name=="GunDisplay")
					{
						if(Input.GetTouch(0).phase==TouchPhase.Ended)
						{
							(transform.GetComponent(typeof(SmoothFollow)) as SmoothFollow).target=Locations[1].transform;
							CurrentLocation=Locations[1].transform.name;
						}
						else
						{
							if(hit.transform.Find("Text").renderer.material.color!=Color.red)
								audio.Play();
							lastObj=hit.transform;
							hit.transform.Find("Text").renderer.material=TextMaterials[1];
						}
					}
						
					if(NewBest)
					{
						(SubmitObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Submit HighScore";
						
						// Submit only reacts while an unsent best exists. Map 1 is sent as "Range"
						// here.
						if(hit.transform.name=="Submit")
						{
							if(Input.GetTouch(0).phase==TouchPhase.Ended)
							{
								PlayerPrefs.SetString("LeaderLocation","Submit");
								
								if(PlayerPrefs.GetInt("CurrentMap")==0)
									PlayerPrefs.SetString("LeaderMap","Range");
								if(PlayerPrefs.GetInt("CurrentMap")==1)
									PlayerPrefs.SetString("LeaderMap","Range");
								if(PlayerPrefs.GetInt("CurrentMap")==2)
									PlayerPrefs.SetString("LeaderMap","Fast");
								if(PlayerPrefs.GetInt("Difficulty")==0)
									PlayerPrefs.SetString("LeaderDifficulty","Easy");
								if(PlayerPrefs.GetInt("Difficulty")==1)
									PlayerPrefs.SetString("LeaderDifficulty","Medium");
								if(PlayerPrefs.GetInt("Difficulty")==2)
									PlayerPrefs.SetString("LeaderDifficulty","Hard");
								
								// Uses the score found earlier in this same frame, which matches
								// the map and difficulty strings set just above.
								PlayerPrefs.SetInt("LeaderScore",NewBestScore);
								Application.LoadLevel(3);
							}
							else
							{
								if(hit.transform.Find("Text").renderer.material.color!=Color.red)
									audio.Play();
								lastObj=hit.transform;
								hit.transform.Find("Text").renderer.material=TextMaterials[1];
							}
						}
					}
					else
					(SubmitObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Submitted Highscore";
					if(Input.GetTouch(0).phase==TouchPhase.Ended)
						if(lastObj)
							lastObj.Find("Text").renderer.material=TextMaterials[0];
				}
				else
				{
					if(lastObj)
						lastObj.Find("Text").renderer.material=TextMaterials[0];
				}
			}
			(LevelObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="LVL: "+PlayerPrefs.GetInt("LVL");
			Vector3 xpScale = XPBar.transform.localScale;
			// Fill is the progress between the current and next level thresholds. With XP = {0,
			// 100, 250}, LVL 2 and 175 XP, the result is (175 - 100) / (250 - 100) = 0.5, which
			// gives 7.15. Level 30 reads XP[30], so the array needs at least 31 entries, and from
			// level 31 on the bar is full.
			if(PlayerPrefs.GetInt("LVL")<31)
			xpScale.x=((PlayerPrefs.GetFloat("XP")-XP[PlayerPrefs.GetInt("LVL")-1])/(XP[PlayerPrefs.GetInt("LVL")]-XP[PlayerPrefs.GetInt("LVL")-1]))*14.3f;
			else
			xpScale.x=14.3f;
			XPBar.transform.localScale = xpScale;
			(UserNameObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text=PlayerPrefs.GetString("User");
			(GunObj.transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Gun: "+GunNames[PlayerPrefs.GetInt("CurrentGun")];
			
			// An unlocked gun moves the unlock notice to x = 3. A locked gun puts it at x = 0.5508
			// and shows the level required.
			Vector3 unlockPosition = UnlockText.transform.localPosition;
			if(GunUnlocks[PlayerPrefs.GetInt("CurrentGun")]<=(PlayerPrefs.GetInt("LVL")))
			{
				unlockPosition.x=3;
				UnlockText.transform.localPosition = unlockPosition;
			}
			else
			{
				unlockPosition.x=.5508f;
				UnlockText.transform.localPosition = unlockPosition;
				(UnlockText.Find("Text").transform.GetComponent(typeof(TextMesh)) as TextMesh).text="Unlock LVL: "+(GunUnlocks[PlayerPrefs.GetInt("CurrentGun")]);
			}
		}
	}
	
	/// <summary>
	/// True only for maps 0 and 2, with difficulty 0 to 2, when the stored High is above the stored
	/// Best. Every other case returns false.
	/// </summary>
	public bool newHighScore()
	{
		if(PlayerPrefs.GetInt("CurrentMap")==0)
		{
			if(PlayerPrefs.GetInt("Difficulty")==0 && PlayerPrefs.GetInt("RangeEasyBest")<PlayerPrefs.GetInt("RangeEasyHigh"))
				return true;
			if(PlayerPrefs.GetInt("Difficulty")==1 && PlayerPrefs.GetInt("RangeMediumBest")<PlayerPrefs.GetInt("RangeMediumHigh"))
				return true;
			if(PlayerPrefs.GetInt("Difficulty")==2 && PlayerPrefs.GetInt("RangeHardBest")<PlayerPrefs.GetInt("RangeHardHigh"))
				return true;
		}
		else if(PlayerPrefs.GetInt("CurrentMap")==2)
		{
			if(PlayerPrefs.GetInt("Difficulty")==0 && PlayerPrefs.GetInt("FastEasyBest")<PlayerPrefs.GetInt("FastEasyHigh"))
				return true;
			if(PlayerPrefs.GetInt("Difficulty")==1 && PlayerPrefs.GetInt("FastMediumBest")<PlayerPrefs.GetInt("FastMediumHigh"))
				return true;
			if(PlayerPrefs.GetInt("Difficulty")==2 && PlayerPrefs.GetInt("FastHardBest")<PlayerPrefs.GetInt("FastHardHigh"))
				return true;
		}
		return false;
	}
	
	public void ChangeCombatGun(int Direction)
	{
		// Direction 1 moves forward and wraps from the last gun to 0. Any other value moves back
		// and wraps from 0 to the last gun.
		if(Direction==1)
			if(PlayerPrefs.GetInt("CurrentGun")==CombatGuns.Length-1)
				PlayerPrefs.SetInt("CurrentGun",0);
			else
				PlayerPrefs.SetInt("CurrentGun",PlayerPrefs.GetInt("CurrentGun")+1);
		else
			if(PlayerPrefs.GetInt("CurrentGun")==0)
				PlayerPrefs.SetInt("CurrentGun",CombatGuns.Length-1);
			else
				PlayerPrefs.SetInt("CurrentGun",PlayerPrefs.GetInt("CurrentGun")-1);
		// Replaces the displayed model by finding it under its "CGun" name, so that name must be
		// kept on every new model.
		GameObject.Destroy(GunSpot.Find("CGun").gameObject);
		Transform TempGunObject;
		TempGunObject = (GameObject.Instantiate(CombatGuns[PlayerPrefs.GetInt("CurrentGun")],GunSpot.position,Quaternion.identity)) as Transform;
		TempGunObject.name = "CGun";
		TempGunObject.eulerAngles = new Vector3(270,0,0);
		TempGunObject.parent = GunSpot;
	}
	/// <summary>
	/// Map count comes from MapTextures. 1 moves forward with wraparound, -1 moves back with
	/// wraparound, and any other value, such as 0, keeps the index.
	/// </summary>
	public void ChangeMap(int Direction)
	{
		if(Direction==1)
			if(PlayerPrefs.GetInt("CurrentMap")==MapTextures.Length-1)
				PlayerPrefs.SetInt("CurrentMap",0);
			else
				PlayerPrefs.SetInt("CurrentMap",PlayerPrefs.GetInt("CurrentMap")+1);
		if(Direction==-1)
			if(PlayerPrefs.GetInt("CurrentMap")==0)
				PlayerPrefs.SetInt("CurrentMap",MapTextures.Length-1);
			else
				PlayerPrefs.SetInt("CurrentMap",  PlayerPrefs.GetInt("CurrentMap")-1);
		// Runs for every direction, so calling with 0 just refreshes the picture.
		MapPicture.transform.renderer.material.mainTexture=MapTextures[PlayerPrefs.GetInt("CurrentMap")];
	}
}
