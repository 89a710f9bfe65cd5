/*
 * Drives a touch-operated leaderboard screen backed by Parse. Start reads saved player details and
 * calls beginThis, which registers or looks up the player on the server in the background and sets
 * a flag. Update watches that flag, then uploads the saved high scores and loads the first board
 * page. The page result reaches Update through a field guarded by lock(this). Each frame, CastIt
 * raycasts a single touch against the buttons for whichever camera target is active: buttons
 * highlight while held and act when the touch is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Parse;

public class LeaderboardScript : MonoBehaviour {

	public bool processing;
	public Vector2 win;
	/// <summary>
	/// Camera targets for the SmoothFollow component: index 0 is used on start, index 1 whenever a
	/// board page is requested.
	/// </summary>
	public Transform[] Locations;
	public int PageNum;
	/// <summary>
	/// Parallel row arrays, one entry per board row. displayLeaderboard writes rows 0 to 13, so
	/// each array needs at least 14 entries. clearLeaderBoard loops over BoardNames.Length, so the
	/// other two must be at least that long.
	/// </summary>
	public Transform[] BoardPlaces;
	public Transform[] BoardNames;
	public Transform[] BoardScore;
	public Transform BoardMap;
	public Transform BoardDiff;
	/// <summary>
	/// Index 0 is the normal button text material and index 1 the highlighted one.
	/// </summary>
	public Material[] TextMaterials;
	private bool submitting;
	private float submitTimer;
	public Transform SubmitObj;
	public Transform LeaderBoardObj;
	public Transform BackToMenuObj;
	public bool submitSuccess;
	/// <summary>
	/// Button whose text is currently highlighted; it is reset to TextMaterials[0] when the ray
	/// leaves it or the touch ends.
	/// </summary>
	private Transform lastObj;
	
	private float refreshingTimer;
	public Transform ConnectionObj;
	/// <summary>
	/// Set from a Parse continuation once the player is known on the server. doneRegisEvent makes
	/// Update act on it a single time.
	/// </summary>
	private bool registered;
	private bool doneRegisEvent;
	private string userId = string.Empty;
	private string yourUserName = string.Empty;
	
	/// <summary>
	/// Latest fetched page, written by the query continuation and read by Update, both under
	/// lock(this).
	/// </summary>
	private IEnumerable<ParseObject> scoreLeaderboard;
	public int leaderPage = 1;
	public float VersionNumber = 1.1f;
	
	/// <summary>
	/// Missing preferences get defaults so the table name built later is never empty, for example
	/// "Range" + "Easy".
	/// </summary>
	void Start () {
		yourUserName = PlayerPrefs.GetString("User");
		userId = PlayerPrefs.GetString("userIdParse");
		if (GoogleAnalytics.instance) GoogleAnalytics.instance.LogScreen("Leaderboard");
		if(PlayerPrefs.GetString("LeaderLocation") == string.Empty) {
			PlayerPrefs.SetString("LeaderLocation","LeaderBoard");
		}
		if(PlayerPrefs.GetString("LeaderMap") == string.Empty) {
			PlayerPrefs.SetString("LeaderMap","Range");
		}
        if (PlayerPrefs.GetString("LeaderDifficulty") == string.Empty) {
			PlayerPrefs.SetString("LeaderDifficulty","Easy");
		}
		// Integer division: a 1280 by 720 screen gives win = (80, 72).
		win.x = Screen.width/16;
		win.y = Screen.height/10;
		transform.GetComponent<SmoothFollow>().target = Locations[0];
		beginThis ();
	}
	
	/// <summary>
	/// The server work and board drawing run here, from the flag and field set in background
	/// continuations, rather than inside those continuations.
	/// </summary>
	void Update () {
		CastIt();
		if (registered && !doneRegisEvent) {
			doneRegisEvent = true;
			if(userId != string.Empty)
				PlayerPrefs.SetString("userIdParse", userId);
			submitAllScores();
			doLeaderboardTask();
		}
		// displayLeaderboard clears scoreLeaderboard through clearLeaderBoard, so each fetched
		// page is drawn once, not every frame.
		lock(this) if(scoreLeaderboard != null) {
			displayLeaderboard(scoreLeaderboard, leaderPage);
		}
	}
	/// <summary>
	/// The branch is chosen by the name of the current camera target. In every branch only a single
	/// touch is handled. While the touch is held on a button, the button's text is highlighted and
	/// a sound may play. Its action runs on the frame the touch phase is Ended.
	/// </summary>
	void CastIt () {
		Ray ray;
		if(Input.touchCount == 1){
			ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
		}
		// In this mode only Back responds; it loads scene 0.
		if(transform.GetComponent<SmoothFollow>().target.transform.name == "ConnectingToServer")
		if(Input.touchCount == 1){
			ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				if(lastObj != null && hit.transform != lastObj.transform)
					lastObj.Find("Text").renderer.material = TextMaterials[0];
				Debug.DrawLine(ray.origin, hit.point, Color.red);
				if(hit.transform.name == "Back") {
					if(Input.GetTouch(0).phase == TouchPhase.Ended){
						Application.LoadLevel(0);
					}else{
						// The sound plays only while the label's current colour is not red.
						if(hit.transform.Find("Text").renderer.material.color != Color.red)
							audio.Play();
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
					}
				}
			}else{
				if(lastObj != null)
					lastObj.Find("Text").renderer.material = TextMaterials[0];
			}
			if(Input.GetTouch(0).phase == TouchPhase.Ended && lastObj != null){
				lastObj.Find("Text").renderer.material = TextMaterials[0];
			}
		}
		// Leaderboard opens the board for the saved map and difficulty if submitSuccess is set,
		// otherwise it loads scene 3.
		if(transform.GetComponent<SmoothFollow>().target.transform.name == "SubmitScore")
		if(Input.touchCount == 1){
			ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				if(lastObj != null && hit.transform != lastObj.transform)
					lastObj.Find("Text").renderer.material = TextMaterials[0];
				Debug.DrawLine(ray.origin, hit.point, Color.red);
				if(hit.transform.name == "Back") {
					if(Input.GetTouch(0).phase == TouchPhase.Ended){
						Application.LoadLevel(0);
					}else{
						if(hit.transform.Find("Text").renderer.material.color != Color.red)
							audio.Play();
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
					}
				}
				if(hit.transform.name == "Leaderboard") {
					if(Input.GetTouch(0).phase == TouchPhase.Ended){
						if(submitSuccess){
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable,"player",1);
						}else{
							Application.LoadLevel(3);
						}
					}else{
						if(hit.transform.Find("Text").renderer.material.color != Color.red)
							audio.Play();
						lastObj = hit.transform;
						hit.transform.Find("Text").renderer.material = TextMaterials[1];
					}
				}
			}else{
				if(lastObj != null)
					lastObj.Find("Text").renderer.material = TextMaterials[0];
			}
			if(Input.GetTouch(0).phase == TouchPhase.Ended && lastObj != null){
				lastObj.Find("Text").renderer.material = TextMaterials[0];
			}
		}
		// The labels are rewritten every frame from preferences, so a change made by the map or
		// difficulty buttons shows on the next frame. The stored map "Fast" is shown as
		// "QuickDraw".
		if(transform.GetComponent<SmoothFollow>().target.transform.name == "LeaderBoard"){
			if(PlayerPrefs.GetString("LeaderMap") == "Fast"){
				BoardMap.transform.GetComponent<TextMesh>().text = "Map: QuickDraw";
			}else{
				BoardMap.transform.GetComponent<TextMesh>().text = "Map: " + PlayerPrefs.GetString("LeaderMap");
			}
			BoardDiff.transform.GetComponent<TextMesh>().text = "Difficulty: " + PlayerPrefs.GetString("LeaderDifficulty");
			if(Input.touchCount == 1){
				ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
					if(lastObj != null && hit.transform != lastObj.transform)
						lastObj.Find("Text").renderer.material = TextMaterials[0];
					Debug.DrawLine(ray.origin, hit.point, Color.red);
					if(hit.transform.name == "Back") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							Application.LoadLevel(0);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					if(hit.transform.name == "PageUp") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							// Page 1 is the lowest page, so PageUp does nothing there. PageDown
							// has no upper check here; getPageString steps back one page when the
							// request runs past the end.
							if(leaderPage > 1) {
								string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
								leaderTable = toLowerCase(leaderTable);
								leaderboard(leaderTable, "page", leaderPage-1);
							}
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					if(hit.transform.name == "PageDown") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "page", leaderPage+1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					if(hit.transform.name == "TopOfList") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "page", 1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					// Difficulty cycles Easy → Medium → Hard → Easy. Any other stored value is
					// left unchanged. Each change reloads page 1 of the matching table.
					if(hit.transform.name == "DifficultyRight") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							if(PlayerPrefs.GetString("LeaderDifficulty") == "Easy"){
								PlayerPrefs.SetString("LeaderDifficulty","Medium");
							}else if(PlayerPrefs.GetString("LeaderDifficulty") == "Hard"){
								PlayerPrefs.SetString("LeaderDifficulty","Easy");
							}else if(PlayerPrefs.GetString("LeaderDifficulty") == "Medium"){
								PlayerPrefs.SetString("LeaderDifficulty","Hard");
							}
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "player", 1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					// Reverse cycle: Easy → Hard → Medium → Easy.
					if(hit.transform.name == "DifficultyLeft") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							if(PlayerPrefs.GetString("LeaderDifficulty") == "Easy"){
								PlayerPrefs.SetString("LeaderDifficulty","Hard");
							}else if(PlayerPrefs.GetString("LeaderDifficulty") == "Medium"){
								PlayerPrefs.SetString("LeaderDifficulty","Easy");
							}else if(PlayerPrefs.GetString("LeaderDifficulty") == "Hard"){
								PlayerPrefs.SetString("LeaderDifficulty","Medium");
							}
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "player", 1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					// Both map buttons toggle the same way: "Range" becomes "Fast", and anything
					// else becomes "Range".
					if(hit.transform.name == "MapRight") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							if(PlayerPrefs.GetString("LeaderMap") == "Range"){
								PlayerPrefs.SetString("LeaderMap","Fast");
							}else{
								PlayerPrefs.SetString("LeaderMap","Range");
							}
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "player", 1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
					if(hit.transform.name == "MapLeft") {
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							if(PlayerPrefs.GetString("LeaderMap") == "Range"){
								PlayerPrefs.SetString("LeaderMap","Fast");
							}else{
								PlayerPrefs.SetString("LeaderMap","Range");
							}
							string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
							leaderTable = toLowerCase(leaderTable);
							leaderboard(leaderTable, "player", 1);
						}else{
							if(hit.transform.Find("Text").renderer.material.color != Color.red)
								audio.Play();
							lastObj = hit.transform;
							hit.transform.Find("Text").renderer.material = TextMaterials[1];
						}
					}
				}else{
					// When the ray hits nothing, the previous highlight is removed.
					if(lastObj != null)
						lastObj.Find("Text").renderer.material = TextMaterials[0];
				}
				if(Input.GetTouch(0).phase == TouchPhase.Ended && lastObj != null){
					lastObj.Find("Text").renderer.material = TextMaterials[0];
				}
			}
		}
	}
	/// <summary>
	/// With no stored id, a new "users" object is saved, and its ObjectId becomes userId. With a
	/// stored id, the object is fetched and its username is synced. Both paths set registered only
	/// on success. On a cancelled or failed save, or any other fetch fault, nothing happens, so no
	/// scores are submitted and no board is loaded.
	/// </summary>
	void beginThis() {
		if(userId == string.Empty) {
			ParseObject user = new ParseObject("users");
			user["username"] = yourUserName;
			// userId is set in the continuation; Update then saves it in PlayerPrefs once
			// registered is seen.
			user.SaveAsync().ContinueWith(t => {
				if (t.IsCanceled) {
				}else if (t.IsFaulted) {
				}else{
					Debug.Log("ID: " + user.ObjectId);
					registered = true;
					userId = user.ObjectId;
				}
			});
		}else{
			ParseQuery<ParseObject> query = ParseObject.GetQuery("users");
			query.GetAsync(userId).ContinueWith(t => {
				if (t.IsFaulted) {
					Debug.Log("Fault: " + t.Exception.Message);
					// A stored id that the server no longer holds is registered again, as on a first visit.
					if (t.Exception.InnerException is ParseException && ((ParseException)t.Exception.InnerException).Code == ParseException.ErrorCode.ObjectNotFound) {
						userId = string.Empty;
						// Clearing userId first makes the recursive call take the create branch
						// instead of looping on the fetch.
						beginThis();
					}
					return;
				}
				ParseObject user = t.Result;
				// The name is saved again only when the stored name differs from the local "User"
				// preference.
				if(user.Get<string>("username") == yourUserName) {
					Debug.Log("No Name Change");
				}else{
					Debug.Log("Name Change");
					updateName(user);
				}
				registered = true;
			});
		}
	}
	/// <summary>
	/// The save is started without waiting for or checking its result.
	/// </summary>
	void updateName(ParseObject user) {
		Debug.Log ("Name: " + yourUserName + "; ID: " + userId); 
		user["username"] = yourUserName;
		user.SaveAsync();
	}
	/// <summary>
	/// Six map and difficulty pairs are handled in the same way. The table names match what
	/// toLowerCase makes from LeaderMap + LeaderDifficulty, for example "FastHard" → "fasthard". A
	/// zero high score is not sent. Each High value is copied into the matching Best key whether or
	/// not it was sent.
	/// </summary>
	void submitAllScores() {
		Debug.Log("Submiting Score");
		if(PlayerPrefs.GetInt("RangeEasyHigh") != 0){
			submitAScore("rangeeasy", PlayerPrefs.GetInt("RangeEasyHigh"));
		}
		PlayerPrefs.SetInt("RangeEasyBest",PlayerPrefs.GetInt("RangeEasyHigh"));
		if(PlayerPrefs.GetInt("RangeMediumHigh") != 0){
			submitAScore("rangemedium", PlayerPrefs.GetInt("RangeMediumHigh"));
		}
		PlayerPrefs.SetInt("RangeMediumBest",PlayerPrefs.GetInt("RangeMediumHigh"));
		if(PlayerPrefs.GetInt("RangeHardHigh") != 0){
			submitAScore("rangehard", PlayerPrefs.GetInt("RangeHardHigh"));
		}
		PlayerPrefs.SetInt("RangeHardBest",PlayerPrefs.GetInt("RangeHardHigh"));
		if(PlayerPrefs.GetInt("FastEasyHigh") != 0){
			submitAScore("fasteasy", PlayerPrefs.GetInt("FastEasyHigh"));
		}
		PlayerPrefs.SetInt("FastEasyBest",PlayerPrefs.GetInt("FastEasyHigh"));
		if(PlayerPrefs.GetInt("FastMediumHigh") != 0){
			submitAScore("fastmedium", PlayerPrefs.GetInt("FastMediumHigh"));
		}
		PlayerPrefs.SetInt("FastMediumBest",PlayerPrefs.GetInt("FastMediumHigh"));
		if(PlayerPrefs.GetInt("FastHardHigh") != 0){
			submitAScore("fasthard", PlayerPrefs.GetInt("FastHardHigh"));
		}
		PlayerPrefs.SetInt("FastHardBest",PlayerPrefs.GetInt("FastHardHigh"));
	}
	/// <summary>
	/// One row per player per table, keyed by userId. A count of zero creates the row. Otherwise
	/// the first matching row is fetched and its name and score are replaced by the given values,
	/// with no comparison against the stored score.
	/// </summary>
	void submitAScore(string className, int score) {
		Debug.Log("Submit Score: " + className + "; Score: " + score);
		ParseQuery<ParseObject> query = ParseObject.GetQuery(className);
		query.WhereEqualTo("userId", userId).CountAsync().ContinueWith(t => {
			if (t.IsFaulted) {
				Debug.Log("Fault: " + t.Exception.Message);
				return;
			}
			int count = t.Result;
			Debug.Log(count);
			if(count == 0) {
				ParseObject newScore = new ParseObject(className);
				newScore["username"] = yourUserName;
				newScore["userId"] = userId;
				newScore["score"] = score;
				newScore.SaveAsync().ContinueWith(task =>
				{
					if (task.IsCanceled)
					{
						Debug.Log("Cancelled");
					}
					else if (task.IsFaulted)
					{
						AggregateException ae = task.Exception;
						Debug.Log("Fault: " + ae.Message);
					}
					else
					{
						Debug.Log("Score ID: " + newScore.ObjectId);
					}
				});
			}else{
				ParseQuery<ParseObject> q2 = ParseObject.GetQuery(className);
				q2.WhereEqualTo("userId", userId).FirstAsync().ContinueWith(t2 => {
					if (t2.IsFaulted) {
						Debug.Log("Fault: " + t2.Exception.Message);
						return;
					}
					ParseObject aScore = t2.Result;
					aScore["username"] = yourUserName;
					aScore["userId"] = userId;
					aScore["score"] = score;
					aScore.SaveAsync().ContinueWith(task =>
					{
						if (task.IsCanceled)
						{
							Debug.Log("Cancelled");
						}
						else if (task.IsFaulted)
						{
							AggregateException ae = task.Exception;
							Debug.Log("Fault: " + ae.Message);
						}
						else
						{
							Debug.Log("Score ID: " + aScore.ObjectId);
						}
					});
				});
			}
		});
	}
	/// <summary>
	/// Runs once after registration. It marks the connection text and shows page 1 of the saved map
	/// and difficulty table.
	/// </summary>
	void doLeaderboardTask() {
		Debug.Log(PlayerPrefs.GetString("LeaderLocation"));
		ConnectionObj.transform.GetComponent<TextMesh>().text = "Connected!";
		string leaderTable = string.Empty + PlayerPrefs.GetString("LeaderMap") + PlayerPrefs.GetString("LeaderDifficulty");
		leaderTable = toLowerCase(leaderTable);
		leaderboard(leaderTable, "player", 1);
	}
	/// <summary>
	/// The requested page is checked against the total row count at 14 rows per page. For example,
	/// 30 rows gives ceil(30/14) = 3 pages, so a request for page 4 becomes page 3. Only one step
	/// back is made. The page query sorts by score, highest first, and skips (page - 1) * 14 rows.
	/// operation is passed in but not read here.
	/// </summary>
	void getPageString(string table, string operation, int page) {
		ParseQuery<ParseObject> query = ParseObject.GetQuery(table);
		query.CountAsync().ContinueWith(t => {
			int total = t.Result;
			Debug.Log("Total In Leaderboard: " + total);
			if(Mathf.CeilToInt((float)total/14.0f) < page && page > 1){
				page--;
			}
			ParseQuery<ParseObject> lb = ParseObject.GetQuery(table);
			// The result and the page it belongs to are stored together under the lock, so Update
			// never pairs rows with the wrong page number.
			lb.OrderByDescending("score").Skip((page-1)*14).Limit(14).FindAsync().ContinueWith(t1 => {
				lock(this) {
					scoreLeaderboard = t1.Result;
					leaderPage = page;
				}
			});
		});
	}
	/// <summary>
	/// Moves the camera to the board view and empties the rows straight away, so old rows are not
	/// shown while the query runs.
	/// </summary>
	void leaderboard(string table, string operation, int page) {
		transform.GetComponent<SmoothFollow>().target = Locations[1];
		clearLeaderBoard();
		getPageString(table,operation, page);
	}
	/// <summary>
	/// Place numbers continue across pages: on page 2 the first row shows (2 - 1) * 14 + 0 + 1 =
	/// 15. Rows after the last result are blanked, up to row 13.
	/// </summary>
	void displayLeaderboard(IEnumerable Scores, int page) {
		clearLeaderBoard();
		int i = 0;
		foreach(ParseObject s in Scores) {
			BoardNames[i].transform.GetComponent<TextMesh>().text = s.Get<string>("username");
			BoardPlaces[i].transform.GetComponent<TextMesh>().text = "" + ((page-1)*14+i+1);
			BoardScore[i].transform.GetComponent<TextMesh>().text = "" + s.Get<int>("score");
			i++;
		}
		for(int j = i; j < 14; j++){
			BoardNames[j].transform.GetComponent<TextMesh>().text = string.Empty;
			BoardPlaces[j].transform.GetComponent<TextMesh>().text = string.Empty;
			BoardScore[j].transform.GetComponent<TextMesh>().text = string.Empty;
		}
	}
	/// <summary>
	/// Also drops any pending page, so a result already waiting is not drawn over the cleared
	/// board.
	/// </summary>
	void clearLeaderBoard() {
		scoreLeaderboard = null;
		for(int i = 0; i < BoardNames.Length; i++){
			BoardNames[i].transform.GetComponent<TextMesh>().text = string.Empty;
			BoardPlaces[i].transform.GetComponent<TextMesh>().text = string.Empty;
			BoardScore[i].transform.GetComponent<TextMesh>().text = string.Empty;
		}
	}
	void submitScore() {
	}
	IEnumerator submitScoreEnum(WWW w) {
		return null;
	}
	/// <summary>
	/// Each character i is given the place value 10^(length - i - 1), and its digit is added at
	/// that place. For example, "305" gives 300 + 0 + 5. A character that is not a digit adds
	/// nothing but still takes up a place, so "3a5" also gives 305.
	/// </summary>
	int stringToInt(string convertString) {
		int convertValue = 0;
		for(int i = 0; i < convertString.Length; i++) {
			string s = convertString.Substring(i,1);
			int prefix = 1;
			if(convertString.Length - i > 1) {
				// Mathf.Pow works in float and is cast back to int.
				prefix = (int)Mathf.Pow(10,(convertString.Length - i - 1));
			}
			if(s == "0") {
				convertValue += 0 * prefix;
			}
			if(s == "1") {
				convertValue += 1 * prefix;
			}
			if(s == "2") {
				convertValue += 2 * prefix;
			}
			if(s == "3") {
				convertValue += 3 * prefix;
			}
			if(s == "4") {
				convertValue += 4 * prefix;
			}
			if(s == "5") {
				convertValue += 5 * prefix;
			}
			if(s == "6") {
				convertValue += 6 * prefix;
			}
			if(s == "7") {
				convertValue += 7 * prefix;
			}
			if(s == "8") {
				convertValue += 8 * prefix;
			}
			if(s == "9") {
				convertValue += 9 * prefix;
			}
		}
		return convertValue;
	}
	/// <summary>
	/// Each character is matched against 52 letters, upper and lower case, and its lower-case form
	/// is appended. Any character that is not an ASCII letter is dropped, so "Range Easy" becomes
	/// "rangeeasy".
	/// </summary>
	string toLowerCase(string convertString) {
		string convertedString = string.Empty;
		string[] uppercase = new string[] { "A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z","a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};
		string[] lowercase = new string[] { "a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z","a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};
		for(int i = 0; i < convertString.Length; i++) {
			for(int j = 0; j < uppercase.Length; j++) {
				// Each character matches at most one of the 52 entries, so each letter is appended
				// once.
				if(convertString[i] == uppercase[j][0])
					convertedString += lowercase[j];
			}
		}
		return convertedString;
	}
}
