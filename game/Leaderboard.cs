/*
 * Drives a touch-controlled leaderboard scene that talks to a score server through Unity's legacy
 * MasterServer and Network RPC system. Start saves default screen choices, asks for the host list
 * and starts a coroutine that reads a status text. Update then connects to the host named
 * "Leaderboards", keeps the connection label current, and every frame runs the submit animation
 * and the touch handling in CastIt. Once connected, OnConnectedToServer either registers a new
 * user or goes straight to syncing scores, fetching the board or submitting a score. The server
 * answers through the [RPC] methods at the end. PlayerPrefs keys such as "ID", "User",
 * "LeaderMap", "LeaderDifficulty" and "LeaderScore" carry state between this scene and the rest of
 * the game, and the SmoothFollow target decides which screen CastIt treats as active.
 */
#pragma warning disable 108

using System;
using UnityEngine;

[Serializable]
public partial class Leaderboard : MonoBehaviour {
    /// <summary>
    /// Set in Start to one sixteenth of the screen width and one tenth of the height, using integer
    /// division: 1920x1080 gives 120 and 108.
    /// </summary>
    public Vector2 win;
    /// <summary>
    /// Camera targets for SmoothFollow. Index 0 is set at startup and after a version mismatch, 1
    /// whenever the board is fetched, and 2 when a score is submitted.
    /// </summary>
    public Transform[] Locations;
    public string gameName = "TargetShooterZalvaLio";
    /// <summary>
    /// True from Start until Update first sees a non-empty host list, so the connect attempt runs
    /// only once.
    /// </summary>
    private bool refreshing;
    public HostData[] hostData;
    /// <summary>
    /// Current board page. PageUp never lowers it below 1, and ReceiveScores overwrites it with the
    /// page the server returns.
    /// </summary>
    public int PageNum;
    public Transform[] BoardPlaces;
    public Transform[] BoardNames;
    public Transform[] BoardScore;
    public Transform BoardMap;
    public Transform BoardDiff;
    public Material[] TextMaterials;
    /// <summary>
    /// True while a submit is waiting for a reply. SumbitedReturn clears it, and so does the 5
    /// second submitCountdown.
    /// </summary>
    private bool submitting;
    /// <summary>
    /// Start of the current submit-animation cycle. SubmittingScore resets it every 1.25 seconds.
    /// </summary>
    private float submitTimer;
    public Transform SubmitObj;
    public Transform LeaderBoardObj;
    public Transform BackToMenuObj;
    /// <summary>
    /// Valid only once submitting is false: true after SumbitedReturn, false after a timeout. It
    /// decides whether the Leaderboard button opens the board or reloads level 3.
    /// </summary>
    public bool submitSuccess;
    /// <summary>
    /// Button whose text currently has the highlight material, so it can be reset to
    /// TextMaterials[0] when the finger moves off or lifts.
    /// </summary>
    private Transform lastObj;
    /// <summary>
    /// Only assigned in Start and not read anywhere in this class.
    /// </summary>
    private float refreshingTimer;
    public Transform ConnectionObj;
    /// <summary>
    /// Sent with SameVersion, NewUser, SyncScores and SubmitScore so the server can compare
    /// versions; PleaseUpdate is the handler for a mismatch.
    /// </summary>
    public int VersionNumber = 1;
    public string url = "https://status.example/TSS.txt";
    public string message;
    /// <summary>
    /// Set by Load_String when the status text is exactly "D". Update then shows a down message and
    /// stops polling hosts.
    /// </summary>
    public bool serverDown;
    /// <summary>
    /// Text shown on ConnectionObj while the server is up. Update, OnFailedToConnect and
    /// PleaseUpdate replace it.
    /// </summary>
    public string errorMessage = "Connecting To Server Please wait...";

    /// <summary>
    /// Start fetches the status text, fills in defaults for the three leader prefs, draws an empty
    /// board, points the camera at Locations[0] and asks for hosts.
    /// </summary>
    public virtual void Start() {
        StartCoroutine_Auto(Load_String());
        refreshingTimer = Time.time;
        // PlayerPrefs.GetString returns an empty string for a missing key, so these three lines
        // set defaults only on first run or after the prefs are cleared.
        if (PlayerPrefs.GetString("LeaderLocation") == string.Empty) PlayerPrefs.SetString("LeaderLocation", "LeaderBoard");
        if (PlayerPrefs.GetString("LeaderMap") == string.Empty) PlayerPrefs.SetString("LeaderMap", "Range");
        if (PlayerPrefs.GetString("LeaderDifficulty") == string.Empty) PlayerPrefs.SetString("LeaderDifficulty", "Easy");
        // Empty scores with page 1 and a user score of -1 draw the board before any server data
        // arrives.
        DisplayScoreBoard(string.Empty, 1, -1);
        win.x = Screen.width / 16;
        win.y = Screen.height / 10;
        ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[0];
        // The reply is asynchronous: Update polls for it while refreshing is true.
        MasterServer.RequestHostList(gameName);
        refreshing = true;
        if (PlayerPrefs.GetString("LeaderLocation") == "LeaderBoard") Debug.Log("Map: " + PlayerPrefs.GetString("LeaderMap") + ", Difficulty: " + PlayerPrefs.GetString("LeaderDifficulty"));
        if (PlayerPrefs.GetString("LeaderLocation") == "Submit") Debug.Log("Map: " + PlayerPrefs.GetString("LeaderMap") + ", Difficulty: " + PlayerPrefs.GetString("LeaderDifficulty") + ", Score: " + PlayerPrefs.GetInt("LeaderScore"));
    }

    /// <summary>
    /// Unity message raised when Network.Connect fails. It only changes the label that Update
    /// writes to ConnectionObj.
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError error) {
        errorMessage = "Failed To Connect";
    }

    /// <summary>
    /// Each frame, host polling and the connection label run only while the server is not marked
    /// down. SubmittingScore and CastIt run in every case.
    /// </summary>
    public virtual void Update() {
        if (!serverDown) {
            // PollHostList is empty until the request from Start has returned, so this waits
            // without blocking. Once it returns hosts, refreshing goes false and no new request is
            // made.
            if (refreshing && MasterServer.PollHostList().Length >= 1) {
                refreshing = false;
                hostData = MasterServer.PollHostList();
                // Every host whose gameName is "Leaderboards" gets a Network.Connect call, not
                // just the first one.
                for (var i = 0; i < hostData.Length; i++) if (hostData[i].gameName == "Leaderboards") {
                    errorMessage = hostData[i].useNat + "," + hostData[i].port + "," + hostData[i].gameName;
                    // On success Unity calls OnConnectedToServer, which starts the RPC exchange.
                    // On failure it calls OnFailedToConnect.
                    Network.Connect(hostData[i].guid);
                }
            }
            ((TextMesh)ConnectionObj.transform.GetComponent(typeof(TextMesh))).text = errorMessage;
        } else {
            ((TextMesh)ConnectionObj.transform.GetComponent(typeof(TextMesh))).text = "Sorry The Server Is Down";
        }
        // SubmittingScore runs every frame even when no submit has started. With submitting and
        // submitSuccess both false it shows the failure layout.
        SubmittingScore();
        CastIt();
    }

    /// <summary>
    /// Coroutine: yielding the WWW suspends it until the download ends, after which the text is
    /// read.
    /// </summary>
    public virtual System.Collections.IEnumerator Load_String() {
        var www = new WWW(url);
        yield return www;
        message = www.text;
        // Any reply other than exactly "D", including an empty one after a failed request, leaves
        // serverDown false.
        if (message == "D") serverDown = true;
    }

    /// <summary>
    /// Handles single-touch input for whichever screen the camera is following, chosen by the
    /// SmoothFollow target's name. While the finger is down, a button is highlighted and plays a
    /// sound. When the touch ends on a button, its action runs.
    /// </summary>
    public virtual void CastIt() {
        var ray = new Ray();
        RaycastHit hit;
        // The ray comes from the first touch only. The screen branches below also require exactly
        // one touch before raycasting, except the LeaderBoard branch, which updates its labels
        // with no touches.
        if (Input.touchCount == 1) {
            ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            hit = new RaycastHit();
        }
        // Connecting screen: only "Back" reacts, and it loads level 0.
        if (((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target.transform.name == "ConnectingToServer" && Input.touchCount == 1) {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                // When the ray lands on a different object, the previous button's text goes back
                // to TextMaterials[0], so only one button stays highlighted.
                if (lastObj && hit.transform != lastObj.transform) lastObj.Find("Text").renderer.material = TextMaterials[0];
                Debug.DrawLine(ray.origin, hit.point, Color.red);
                if (hit.transform.name == "Back") {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                        Application.LoadLevel(0);
                    } else {
                        // The sound is skipped while the text material is already red, so holding
                        // the finger on a button does not restart the clip every frame.
                        if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                        lastObj = hit.transform;
                        hit.transform.Find("Text").renderer.material = TextMaterials[1];
                    }
                }
            } else if (lastObj) {
                lastObj.Find("Text").renderer.material = TextMaterials[0];
            }
            // When the finger lifts, the highlight is cleared whether or not an action ran.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && lastObj) lastObj.Find("Text").renderer.material = TextMaterials[0];
        }
        if (((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target.transform.name == "SubmitScore" && Input.touchCount == 1) {
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                if (lastObj && hit.transform != lastObj.transform) lastObj.Find("Text").renderer.material = TextMaterials[0];
                Debug.DrawLine(ray.origin, hit.point, Color.red);
                if (hit.transform.name == "Back") {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                        // Back disconnects first if connected as a client, then loads level 0.
                        if (Network.isClient) Network.Disconnect();
                        Application.LoadLevel(0);
                    } else {
                        if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                        lastObj = hit.transform;
                        hit.transform.Find("Text").renderer.material = TextMaterials[1];
                    }
                }
                if (hit.transform.name == "Leaderboard") {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                        // After a successful submit the camera moves to the board and the scores
                        // are synced and fetched. Otherwise, including after a timeout, level 3 is
                        // loaded; this goes with the "Try Again?" label set in SubmittingScore.
                        if (submitSuccess) {
                            ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[1];
                            // SyncScores is sent before GetLeaderBoard. OnConnectedToServer and
                            // NewUserId use the same order.
                            networkView.RPC("SyncScores", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("User"), VersionNumber);
                            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
                        } else {
                            Application.LoadLevel(3);
                        }
                    } else {
                        if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                        lastObj = hit.transform;
                        hit.transform.Find("Text").renderer.material = TextMaterials[1];
                    }
                }
            } else if (lastObj) {
                lastObj.Find("Text").renderer.material = TextMaterials[0];
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended && lastObj) lastObj.Find("Text").renderer.material = TextMaterials[0];
        }
        // Board screen: the map and difficulty labels are rewritten every frame from PlayerPrefs,
        // so a change from the arrow buttons shows up at once.
        if (((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target.transform.name == "LeaderBoard") {
            // The stored map value "Fast" is shown as "QuickDraw". Any other value is shown as
            // stored.
            if (PlayerPrefs.GetString("LeaderMap") == "Fast") ((TextMesh)BoardMap.transform.GetComponent(typeof(TextMesh))).text = "Map: QuickDraw"; else ((TextMesh)BoardMap.transform.GetComponent(typeof(TextMesh))).text = "Map: " + PlayerPrefs.GetString("LeaderMap");
            ((TextMesh)BoardDiff.transform.GetComponent(typeof(TextMesh))).text = "Difficulty: " + PlayerPrefs.GetString("LeaderDifficulty");
            if (Input.touchCount == 1) {
                if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                    if (lastObj && hit.transform != lastObj.transform) lastObj.Find("Text").renderer.material = TextMaterials[0];
                    Debug.DrawLine(ray.origin, hit.point, Color.red);
                    if (hit.transform.name == "Back") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            if (Network.isClient) Network.Disconnect();
                            Application.LoadLevel(0);
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "PageUp") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // PageNum never goes below 1, but the page request is sent even when
                            // already on page 1.
                            if (PageNum > 1) PageNum--;
                            networkView.RPC("GetLeaderBoardPage", RPCMode.Server, Network.player, PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PageNum, PlayerPrefs.GetInt("ID"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "PageDown") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // No upper bound here; only the server's reply, through ReceiveScores,
                            // can correct PageNum.
                            PageNum++;
                            networkView.RPC("GetLeaderBoardPage", RPCMode.Server, Network.player, PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PageNum, PlayerPrefs.GetInt("ID"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "TopOfList") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // Asks for page 1 directly and leaves PageNum alone until
                            // ReceiveScores sets it.
                            networkView.RPC("GetLeaderBoardPage", RPCMode.Server, Network.player, PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), 1, PlayerPrefs.GetInt("ID"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "DifficultyRight") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // Cycles forward Easy → Medium → Hard → Easy. A value outside these
                            // three stays unchanged but is still sent.
                            if (PlayerPrefs.GetString("LeaderDifficulty") == "Easy") {
                                PlayerPrefs.SetString("LeaderDifficulty", "Medium");
                            } else {
                                // The Hard check comes before the Medium check. Reversed, Medium
                                // would become Hard and then at once Easy in the same pass.
                                if (PlayerPrefs.GetString("LeaderDifficulty") == "Hard") PlayerPrefs.SetString("LeaderDifficulty", "Easy");
                                if (PlayerPrefs.GetString("LeaderDifficulty") == "Medium") PlayerPrefs.SetString("LeaderDifficulty", "Hard");
                            }
                            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "DifficultyLeft") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // Cycles backward Easy → Hard → Medium → Easy.
                            if (PlayerPrefs.GetString("LeaderDifficulty") == "Easy") {
                                PlayerPrefs.SetString("LeaderDifficulty", "Hard");
                            } else {
                                // The Medium → Easy step comes first for the same reason.
                                // Reversed, Hard would become Medium and then Easy.
                                if (PlayerPrefs.GetString("LeaderDifficulty") == "Medium") PlayerPrefs.SetString("LeaderDifficulty", "Easy");
                                if (PlayerPrefs.GetString("LeaderDifficulty") == "Hard") PlayerPrefs.SetString("LeaderDifficulty", "Medium");
                            }
                            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "MapRight") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            // Only two maps exist, so MapRight and MapLeft both toggle Range and
                            // Fast. Any other stored value becomes Range.
                            if (PlayerPrefs.GetString("LeaderMap") == "Range") PlayerPrefs.SetString("LeaderMap", "Fast"); else PlayerPrefs.SetString("LeaderMap", "Range");
                            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                    if (hit.transform.name == "MapLeft") {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                            if (PlayerPrefs.GetString("LeaderMap") == "Range") PlayerPrefs.SetString("LeaderMap", "Fast"); else PlayerPrefs.SetString("LeaderMap", "Range");
                            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
                        } else {
                            if (hit.transform.Find("Text").renderer.material.color != Color.red) audio.Play();
                            lastObj = hit.transform;
                            hit.transform.Find("Text").renderer.material = TextMaterials[1];
                        }
                    }
                } else if (lastObj) {
                    lastObj.Find("Text").renderer.material = TextMaterials[0];
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended && lastObj) lastObj.Find("Text").renderer.material = TextMaterials[0];
            }
        }
    }

    /// <summary>
    /// Runs every frame and sets the submit screen from submitting and submitSuccess. While
    /// submitting, it animates the label and moves the two buttons to x = 4. After that, it moves
    /// them back to x = 0 and shows a success or retry state.
    /// </summary>
    public virtual void SubmittingScore() {
        if (submitting) {
            // Every threshold already passed overwrites the text, so the last true one wins. At
            // 0.8 seconds into a cycle the text ends as "Submiting Score..".
            if (Time.time >= submitTimer + 0.25f) ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submiting Score";
            if (Time.time >= submitTimer + 0.5f) ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submiting Score.";
            if (Time.time >= submitTimer + 0.75f) ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submiting Score..";
            if (Time.time >= submitTimer + 1f) ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submiting Score...";
            // At 1.25 seconds the cycle restarts, so the dots loop about every 1.25 seconds for as
            // long as submitting stays true.
            if (Time.time >= submitTimer + 1.25f) {
                submitTimer = Time.time;
                ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submiting Score";
            }
            // localPosition is a struct copy, so it is changed in a local and written back. x = 4
            // places both buttons to the side while waiting.
            Vector3 leaderPosition = LeaderBoardObj.transform.localPosition;
            leaderPosition.x = 4;
            LeaderBoardObj.transform.localPosition = leaderPosition;
            Vector3 backPosition = BackToMenuObj.transform.localPosition;
            backPosition.x = 4;
            BackToMenuObj.transform.localPosition = backPosition;
        } else if (submitSuccess) {
            ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Submitted!";
            ((TextMesh)LeaderBoardObj.transform.Find("Text").transform.GetComponent(typeof(TextMesh))).text = "LeaderBoard";
            // On success the buttons return to x = 0 and the Leaderboard button's text is set back
            // to "LeaderBoard".
            Vector3 leaderPosition = LeaderBoardObj.transform.localPosition;
            leaderPosition.x = 0;
            LeaderBoardObj.transform.localPosition = leaderPosition;
            Vector3 backPosition = BackToMenuObj.transform.localPosition;
            backPosition.x = 0;
            BackToMenuObj.transform.localPosition = backPosition;
        } else {
            ((TextMesh)SubmitObj.transform.GetComponent(typeof(TextMesh))).text = "Opps! Didn't Work";
            // On failure the same button reads "Try Again?". CastIt then reloads level 3 instead
            // of opening the board.
            Vector3 leaderPosition = LeaderBoardObj.transform.localPosition;
            leaderPosition.x = 0;
            LeaderBoardObj.transform.localPosition = leaderPosition;
            ((TextMesh)LeaderBoardObj.transform.Find("Text").transform.GetComponent(typeof(TextMesh))).text = "Try Again?";
            Vector3 backPosition = BackToMenuObj.transform.localPosition;
            backPosition.x = 0;
            BackToMenuObj.transform.localPosition = backPosition;
        }
    }

    /// <summary>
    /// Unity message raised after Network.Connect succeeds. SameVersion is always sent first. The
    /// next step depends on LeaderLocation and on whether an ID is stored.
    /// </summary>
    public virtual void OnConnectedToServer() {
        networkView.RPC("SameVersion", RPCMode.Server, Network.player, VersionNumber);
        // In this nested if, the else belongs to the ID check. A stored ID of 0, which is also
        // GetInt's default for a missing key, registers a new user with nextToDo 0 (show the
        // board). Otherwise the board is synced and fetched at once.
        if (PlayerPrefs.GetString("LeaderLocation") == "LeaderBoard") if (PlayerPrefs.GetInt("ID") == 0) networkView.RPC("NewUser", RPCMode.Server, Network.player, PlayerPrefs.GetString("User"), 0, VersionNumber); else {
            ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[1];
            networkView.RPC("SyncScores", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("User"), VersionNumber);
            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
        }
        // Same pattern for "Submit": with no ID, NewUser is sent with nextToDo 1. With an ID, the
        // score is submitted at once. NewUserId has the same two branches for 0 and other values.
        if (PlayerPrefs.GetString("LeaderLocation") == "Submit") if (PlayerPrefs.GetInt("ID") == 0) networkView.RPC("NewUser", RPCMode.Server, Network.player, PlayerPrefs.GetString("User"), 1, VersionNumber); else {
            ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[2];
            // Submit state is set before the RPC is sent: the flag and timer start the animation,
            // submitSuccess is cleared, and the countdown marks a failure if no SumbitedReturn
            // arrives in time.
            submitting = true;
            submitTimer = Time.time;
            submitSuccess = false;
            StartCoroutine_Auto(submitCountdown());
            networkView.RPC("SubmitScore", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PlayerPrefs.GetInt("LeaderScore"), PlayerPrefs.GetString("User"), VersionNumber);
        }
    }

    /// <summary>
    /// Gives a submit 5 seconds. If SumbitedReturn has not cleared submitting by then, the submit
    /// is treated as failed.
    /// </summary>
    public virtual System.Collections.IEnumerator submitCountdown() {
        yield return new WaitForSeconds(5);
        // If the reply has already arrived, submitting is false and the result is kept. A reply
        // arriving after the timeout still sets submitSuccess to true.
        if (submitting) {
            submitSuccess = false;
            submitting = false;
        }
    }

    /// <summary>
    /// Called by the server to reject this client. It disconnects, sends the camera back to
    /// Locations[0] and asks the player to update.
    /// </summary>
    [RPC]
    public virtual void PleaseUpdate() {
        if (Network.isClient) Network.Disconnect();
        ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[0];
        errorMessage = "Please Update Game";
    }

    /// <summary>
    /// Stores the new ID so later sessions skip registration. nextToDo 0 continues to the board,
    /// and any other value continues to submitting the score.
    /// </summary>
    [RPC]
    public virtual void NewUserId(int userId, int nextToDo) {
        PlayerPrefs.SetInt("ID", userId);
        if (nextToDo == 0) {
            ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[1];
            networkView.RPC("SyncScores", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("User"), VersionNumber);
            networkView.RPC("GetLeaderBoard", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"));
        } else {
            ((SmoothFollow)transform.GetComponent(typeof(SmoothFollow))).target = Locations[2];
            submitting = true;
            submitTimer = Time.time;
            submitSuccess = false;
            StartCoroutine_Auto(submitCountdown());
            networkView.RPC("SubmitScore", RPCMode.Server, Network.player, PlayerPrefs.GetInt("ID"), PlayerPrefs.GetString("LeaderMap"), PlayerPrefs.GetString("LeaderDifficulty"), PlayerPrefs.GetInt("LeaderScore"), PlayerPrefs.GetString("User"), VersionNumber);
        }
    }

    /// <summary>
    /// Server reply to GetLeaderBoard and GetLeaderBoardPage. It takes the server's page number as
    /// the source of truth before drawing.
    /// </summary>
    [RPC]
    public virtual void ReceiveScores(string tempScores, int Page, int usersScore) {
        PageNum = Page;
        DisplayScoreBoard(tempScores, Page, usersScore);
    }

    /// <summary>
    /// Server reply to SyncScores. The score string is passed unchanged to SyncMyScores.
    /// </summary>
    [RPC]
    public virtual void SyncingScores(string tempScores) {
        SyncMyScores(tempScores);
    }

    /// <summary>
    /// Server reply to SubmitScore. It syncs the returned scores, then clears submitting and sets
    /// submitSuccess, which moves SubmittingScore to the success layout on the next frame.
    /// </summary>
    [RPC]
    public virtual void SumbitedReturn(string tempScores) {
        SyncMyScores(tempScores);
        submitting = false;
        submitSuccess = true;
    }
}
