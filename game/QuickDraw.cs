/*
 * Runs one timed shooting round: a counted-down start, then touch-fired shots at flip targets
 * until the clip is empty, then a results screen that tallies hits, a time bonus and experience
 * before offering replay, menu or submit. The Stage field drives everything: 0 during the
 * CountDown coroutine, 1 while shooting and timing, 2 while Update advances the results tally a
 * step each frame. CountHits, AddTimeBonus and AddXp run in sequence because each starts only once
 * the previous displayed total reaches its target. Level, XP, difficulty and record scores live in
 * PlayerPrefs and are read and written throughout.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class QuickDraw : MonoBehaviour {
    /// <summary>
    /// Start sets x to a sixteenth of screen width and y to a tenth of height using integer
    /// division, so a 1000-pixel-wide screen gives 62, not 62.5; OnGUI sizes every box from win.x,
    /// and Controls uses it as the height of the bottom strip where touches do not fire.
    /// </summary>
    public Vector2 win;
    /// <summary>
    /// Screen point of the touch that fired; FireShot casts its ray through it.
    /// </summary>
    public Vector2 SightsFire;
    public Transform GunSpot;
    public Transform ShellPrefab;
    public int ClipMax= 6;
    /// <summary>
    /// Decremented once per shot in FireShot; reaching zero is what ends Stage 1 in Update.
    /// </summary>
    public int ClipAmmo= 6;
    public Texture BulletTexture;
    public int Score;
    public GUIStyle style;
    public GUIStyle style1;

    public bool PauseFire= true;
    public bool PauseTime= true;

    /// <summary>
    /// Seconds spent in Stage 1, stopped on the frame the clip runs out; feeds FindScore and the
    /// on-screen timer.
    /// </summary>
    public float TotalTime;

    public int Stage;
    /// <summary>
    /// Shown by OnGUI in Stage 0 and stepped from 3 down to 0 by CountDown.
    /// </summary>
    public int countDown= 3;
    public Transform BulletHolePrefab;
    public Transform EndGame;
    /// <summary>
    /// Set by CheckScores when the round beats the stored "High" record for the current difficulty.
    /// </summary>
    private bool newHighScore;
    /// <summary>
    /// Set when the round beats the stored "Best" value; it chooses between the Submit and Play
    /// Again flows.
    /// </summary>
    private bool newBestScore;
    public Transform EndScore;
    public Transform EndAcc;
    public Transform EndTotal;
    public Transform XpBar;
    /// <summary>
    /// Level thresholds: level L spans XP[L-1] to XP[L], and with the level capped at 31 the code
    /// reads up to XP[30], so the array needs at least 31 entries.
    /// </summary>
    public int[] XP;
    public Transform newHighObj;
    public Transform newBestObj;
    public Transform submitOjb;
    public Transform MainMenuObj;
    private Transform lastObj;
    /// <summary>
    /// Index 0 is the normal button text material and index 1 the highlighted one.
    /// </summary>
    public Material[] TextMaterials;
    public Transform LevelObj;
    public AudioClip BeepClip;
    public AudioClip ScoreCounter;
    public AudioClip ButtonClick;
    public Transform FlashPrefab;
    public Texture[] FlashTextures;

    public Transform FlipTargets;
    /// <summary>
    /// Gun rest height; Start lowers the gun a unit below it and Update raises it back.
    /// </summary>
    private float GunStart;
    private float TargetGunX;
    /// <summary>
    /// BaseGunX is the kicked-back pitch and TargetGunX the aimed pitch; GunRecoil blends from the
    /// first to the second.
    /// </summary>
    private float BaseGunX;
    /// <summary>
    /// Each shot tilts the gun pitch back by 4 * gunRecoil degrees.
    /// </summary>
    public float gunRecoil= 1f;
    /// <summary>
    /// Blend factor for GunRecoil, reset to 0 by each shot and advanced 3 per second, so recovery
    /// takes about a third of a second.
    /// </summary>
    public float RecoilTimer;

    /// <summary>
    /// Hits tallied so far on the results screen; it catches up with Score one at a time in
    /// CountHits.
    /// </summary>
    private int DisplayHits;
    public int DisplayTimeScore;
    /// <summary>
    /// Time bonus target set by FindScore; DisplayTimeScore climbs toward it.
    /// </summary>
    public float totalTimeScore;
    public float DispalyScore;
    /// <summary>
    /// Score multiplier indexed by the stored Difficulty, 0 to 2.
    /// </summary>
    public float[] Multiplyer;
    /// <summary>
    /// Stored XP captured when the round ends; the XP target is this plus the rounded, multiplied
    /// round total.
    /// </summary>
    public float oldXP;
    public Transform toSubmit;


    /// <summary>
    /// Makes sure the adsManager object is moved only once per round.
    /// </summary>
    public bool attemptedAdCall;

    #region Start
    /// <summary>
    /// Lowers the gun so it rises into place when firing begins, lays out the GUI unit, starts the
    /// countdown and places the targets for the chosen difficulty.
    /// </summary>
    public virtual void  Start (){
        GunStart= GunSpot.transform.position.y;
        Vector3 gunPos= GunSpot.transform.position;
        gunPos.y= GunSpot.transform.position.y - 1;
        GunSpot.transform.position= gunPos;
        // An unset level reads as 0; forcing 1 keeps XP[LVL - 1] from indexing at -1.
        if(PlayerPrefs.GetInt("LVL") == 0)
            PlayerPrefs.SetInt("LVL", 1);
        win.x = Screen.width / 16;
        win.y = Screen.height / 10;
        StartCoroutine(CountDown());
        DifficultySelect();
		var ad = GameObject.Find("adsManager");
		Vector3 adPos= ad.transform.position;
		adPos.x = 1;
		ad.transform.position= adPos;
    }
    #endregion

    #region Update
    public virtual void  Update (){
        if(!PauseFire){
            Controls();
            GunRecoil();
            // The step is Time.time * 0.06 per frame, so it grows with seconds since startup
            // rather than frame time; the else branch holds the gun at GunStart once it reaches or
            // passes it.
            if(GunSpot.transform.position.y < GunStart){
                Vector3 raisedPos= GunSpot.transform.position;
                raisedPos.y=  GunSpot.transform.position.y + Time.time * 0.06f;
                GunSpot.transform.position= raisedPos;
            }
            else{
                Vector3 restPos= GunSpot.transform.position;
                restPos.y= GunStart;
                GunSpot.transform.position= restPos;
            }
        }

        // Controls runs earlier in the same frame, so the shot that empties the clip stops the
        // timer that frame; XP is snapshotted before any is added, the bonus is computed once, and
        // Stage 2 keeps this branch from repeating.
        if(Stage== 1){
            if(ClipAmmo == 0)
            {
                oldXP= PlayerPrefs.GetFloat("XP");
                FindScore();
                StartCoroutine(CountHits());
                Stage = 2;
            }
            else
                TotalTime= TotalTime + Time.deltaTime;
        }


        // Every Stage 2 frame rewrites all result texts from the animated values, so the numbers
        // tick up as the tallies advance.
        if(Stage== 2){
            if(!attemptedAdCall){
            	attemptedAdCall=true;
				var ad = GameObject.Find("adsManager");
				Vector3 adPos= ad.transform.position;
				adPos.y = 1;
				ad.transform.position= adPos;
            }
            EndGame.transform.localPosition= new Vector3(.5f,.35f,1.2f);
            GunSpot.Find("CGun").transform.renderer.enabled= false;
            ((TextMesh)LevelObj.transform.GetComponent(typeof(TextMesh))).text= string.Concat("Lvl: ", PlayerPrefs.GetInt("LVL"));
            ((TextMesh)EndScore.transform.GetComponent(typeof(TextMesh))).text= ("Hits(" + DisplayHits + "): " + DispalyScore);
            ((TextMesh)EndAcc.transform.GetComponent(typeof(TextMesh))).text= ("Time Bonus(" + (Mathf.Round(TotalTime * 10) / 10) + "): " + DisplayTimeScore);
            // The difficulty 0 text adds ".0" after the multiplier; the other branch prints it as
            // stored.
            if(PlayerPrefs.GetInt("Difficulty")== 0)
                ((TextMesh)EndTotal.transform.GetComponent(typeof(TextMesh))).text= ("Grand Total(Difficulty *" + Multiplyer[PlayerPrefs.GetInt("Difficulty")] + ".0): " + Mathf.Round((DispalyScore + DisplayTimeScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
            else
                ((TextMesh)EndTotal.transform.GetComponent(typeof(TextMesh))).text= ("Grand Total(Difficulty *" + Multiplyer[PlayerPrefs.GetInt("Difficulty")] + "): " + Mathf.Round((DispalyScore + DisplayTimeScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
            // Time bonus counting waits for every hit to be tallied, and XP waits for the bonus to
            // reach its target; AddTimeBonus snaps to the exact target so this integer-to-float
            // equality is eventually met.
            if(DisplayHits == Score)
                AddTimeBonus();
            if(DisplayTimeScore == totalTimeScore)
                AddXp();
            // This uses totalTimeScore while AddXp uses DisplayTimeScore; they are equal by now
            // because AddXp only runs after the bonus finished. Once stored XP matches, this block
            // runs every following frame, so CheckScores repeats, but the flags it set stay true.
            if(oldXP + Mathf.Round((totalTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]) == PlayerPrefs.GetFloat("XP")){
                CheckScores();
                audio.clip= ButtonClick;
                audio.loop= false;
                Vector3 menuPos= MainMenuObj.transform.localPosition;
                menuPos.z= 0;
                MainMenuObj.transform.localPosition= menuPos;
                Vector3 submitPos= submitOjb.transform.localPosition;
                submitPos.z= 0;
                submitOjb.transform.localPosition= submitPos;
                if(newHighScore){
                    Vector3 highPos= newHighObj.transform.localPosition;
                    highPos.z= 0;
                    newHighObj.transform.localPosition= highPos;
                }
                if(newBestScore){
                    Vector3 bestPos= newBestObj.transform.localPosition;
                    bestPos.z= 0;
                    newBestObj.transform.localPosition= bestPos;
                    ((TextMesh)submitOjb.transform.Find("Text").transform.GetComponent(typeof(TextMesh))).text= "Submit";
                    Vector3 toSubmitPos= toSubmit.transform.localPosition;
                    toSubmitPos.z= 0;
                    toSubmit.transform.localPosition= toSubmitPos;
                }
                else
                    ((TextMesh)submitOjb.transform.Find("Text").transform.GetComponent(typeof(TextMesh))).text= "Play Again";
                // Only a single touch is handled: touching a button highlights it and plays a
                // click, and lifting the finger over it activates it.
                if(Input.touchCount == 1){
                    var ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    var hit = new RaycastHit();
                    if(Physics.Raycast(ray, out hit, float.PositiveInfinity)){
                        // Moving onto a different object returns the previously highlighted button
                        // to the normal material.
                        if(lastObj)
                            if(hit.transform!=lastObj.transform)
                                lastObj.Find("Text").renderer.material= TextMaterials[0];
                        Debug.DrawLine(ray.origin, hit.point, Color.red);
                        // Releasing on Submit after a new best stores the leaderboard entry in
                        // PlayerPrefs and loads scene index 3; otherwise it reloads the current
                        // scene to play again.
                        if(hit.transform.name == "Submit")
                            if(Input.GetTouch(0).phase == TouchPhase.Ended)
                                if(newBestScore){
                                    PlayerPrefs.SetString("LeaderLocation", "Submit");
                                    PlayerPrefs.SetString("LeaderMap", "Fast");
                                    if(PlayerPrefs.GetInt("Difficulty")== 0)
                                        PlayerPrefs.SetString("LeaderDifficulty", "Easy");
                                    if(PlayerPrefs.GetInt("Difficulty")== 1)
                                        PlayerPrefs.SetString("LeaderDifficulty", "Medium");
                                    if(PlayerPrefs.GetInt("Difficulty")== 2)
                                        PlayerPrefs.SetString("LeaderDifficulty", "Hard");
                                    // Same rounded total as CheckScores, so the submitted score
                                    // matches the one compared with the records.
                                    PlayerPrefs.SetInt("LeaderScore", (int)Mathf.Round((DisplayTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
                                    Application.LoadLevel(3);
                                }
                                else
                                    Application.LoadLevel(Application.loadedLevel);
                            else{
                                // The click only plays when the text material is not already red,
                                // then the button is remembered and highlighted.
                                if(hit.transform.Find("Text").renderer.material.color!= Color.red)
                                    audio.Play();
                                lastObj= hit.transform;
                                hit.transform.Find("Text").renderer.material= TextMaterials[1];
                            }
                        // Releasing on Menu loads scene index 0.
                        if(hit.transform.name == "Menu")
                            if(Input.GetTouch(0).phase == TouchPhase.Ended)
                                Application.LoadLevel(0);
                            else{
                                if(hit.transform.Find("Text").renderer.material.color!= Color.red)
                                    audio.Play();
                                lastObj= hit.transform;
                                hit.transform.Find("Text").renderer.material= TextMaterials[1];
                            }
                    }
                    else
                        if(lastObj)
                            lastObj.Find("Text").renderer.material= TextMaterials[0];
                    // Lifting the finger always clears the highlight, including right after
                    // activating a button.
                    if(Input.GetTouch(0).phase == TouchPhase.Ended && lastObj)
                        lastObj.Find("Text").renderer.material= TextMaterials[0];
                }
            }
            // The bar shows progress through the current level scaled to a full width of 14.3;
            // e.g. XP 1500 between thresholds 1000 and 2000 gives 0.5 * 14.3 = 7.15. At level 31
            // the bar is drawn full.
            if(PlayerPrefs.GetInt("LVL") < 31){
                Vector3 barScale= XpBar.transform.localScale;
                barScale.x= (PlayerPrefs.GetFloat("XP") - XP[PlayerPrefs.GetInt("LVL") - 1]) / (XP[PlayerPrefs.GetInt("LVL")] - XP[PlayerPrefs.GetInt("LVL") - 1]) * 14.3f;
                XpBar.transform.localScale= barScale;
            }
            else{
                Vector3 fullScale= XpBar.transform.localScale;
                fullScale.x= 14.3f;
                XpBar.transform.localScale= fullScale;
            }
        }
    }
    #endregion

    #region AddXp
    public virtual void  AddXp (){
        // Stored XP climbs toward the target in steps of 50 per frame, never past it, and the else
        // branch snaps it to the exact target so the equality check in Update can match.
        if(oldXP + Mathf.Round((DisplayTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]) > PlayerPrefs.GetFloat("XP"))
            PlayerPrefs.SetFloat("XP", Mathf.Min(PlayerPrefs.GetFloat("XP") + 50, oldXP + Mathf.Round((DisplayTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")])));
        else
            PlayerPrefs.SetFloat("XP", oldXP + Mathf.Round((DisplayTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]));
        // Levels go up by at most one per call, but AddXp runs every frame, so several levels can
        // be gained over successive frames; the cap of 31 keeps XP[LVL] in range.
        if(PlayerPrefs.GetInt("LVL") < 31)
            if(PlayerPrefs.GetFloat("XP") > XP[PlayerPrefs.GetInt("LVL")])
                PlayerPrefs.SetInt("LVL", PlayerPrefs.GetInt("LVL") + 1);
    }
    #endregion

    #region AddTimeBonus
    /// <summary>
    /// Counts the bonus up by 25 per frame, then snaps to the target: with a target of 560 it shows
    /// 0, 25, ... 550, 575 for one frame, then 560.
    /// </summary>
    public virtual void  AddTimeBonus (){
        if(DisplayTimeScore < totalTimeScore){
            // Checking isPlaying starts the looping counter sound once instead of restarting it
            // every frame.
            if(!audio.isPlaying)
            {
                audio.clip= ScoreCounter;
                audio.Play();
                audio.loop= true;
            }
            DisplayTimeScore = DisplayTimeScore + 25;
        }
        else
            DisplayTimeScore = (int)totalTimeScore;
    }
    #endregion

    /// <summary>
    /// Bonus = round((hits + 0.5) / (seconds + 0.5) * 500); e.g. 5 hits in 4.5 s gives 5.5 / 5 *
    /// 500 = 550. The 0.5 terms keep the division defined at zero time and give a small bonus even
    /// with zero hits.
    /// </summary>
    public virtual void  FindScore (){
        totalTimeScore= Mathf.Round(((Score + .5f) / (TotalTime + .5f)) * 500);
    }

    #region CountHits
    /// <summary>
    /// After a one-second pause, replays an ejected shell and sound for each hit, 0.2 s apart,
    /// adding 75 points for the first two hits, 125 for the next two and 175 after that; 5 hits
    /// give 75+75+125+125+175 = 575. With no hits the loop is empty and DisplayHits already equals
    /// Score, so the time bonus starts at once.
    /// </summary>
    public virtual IEnumerator  CountHits (){
        yield return new WaitForSeconds(1);
        for(int i= 0; i < Score; i++){
            // Same hidden shell setup as in FireShot, used here only for its sound.
            Transform shell= (Transform)Instantiate(ShellPrefab, GunSpot.transform.position, Quaternion.identity);
            shell.transform.eulerAngles= GunSpot.eulerAngles;
            Vector3 shellAngles= shell.transform.eulerAngles;
            shellAngles.x= shell.transform.eulerAngles.x + 90;
            shell.transform.eulerAngles= shellAngles;
            Vector3 shellPos= shell.transform.position;
            shellPos.y= shell.transform.position.y + .15f;
            shell.transform.position= shellPos;
            Vector3 shellVelocity= shell.rigidbody.velocity;
            shellVelocity.x= 3;
            shell.rigidbody.velocity= shellVelocity;
            shell.transform.renderer.enabled= false;
            shell.audio.clip= GameObject.FindWithTag("GameController").audio.clip;
            shell.audio.Play();
            yield return new WaitForSeconds(.2f);
            if(i < 2)
                DispalyScore= DispalyScore + 75;
            else if(i < 4)
                DispalyScore= DispalyScore + 125;
            else
                DispalyScore= DispalyScore + 175;
            // A hit is counted once its points are in, so the time bonus waits for the last one.
            DisplayHits= DisplayHits + 1;
        }
    }
    #endregion

    /// <summary>
    /// Compares the multiplied, rounded total with the stored records for the current difficulty;
    /// the "High" key is overwritten when beaten, while the "Best" key is only read here.
    /// </summary>
    public virtual void  CheckScores (){
        float score= Mathf.Round((DisplayTimeScore + DispalyScore) * Multiplyer[PlayerPrefs.GetInt("Difficulty")]);
        if(PlayerPrefs.GetInt("Difficulty")== 0){
            if(score > PlayerPrefs.GetInt("FastEasyHigh")){
                newHighScore= true;
                PlayerPrefs.SetInt("FastEasyHigh", (int)score);
            }
            if(score > PlayerPrefs.GetInt("FastEasyBest"))
                newBestScore= true;
        }
        if(PlayerPrefs.GetInt("Difficulty")== 1){
            if(score > PlayerPrefs.GetInt("FastMediumHigh")){
                newHighScore= true;
                PlayerPrefs.SetInt("FastMediumHigh", (int)score);
            }
            if(score > PlayerPrefs.GetInt("FastMediumBest"))
                newBestScore= true;
        }
        if(PlayerPrefs.GetInt("Difficulty")== 2){
            if(score > PlayerPrefs.GetInt("FastHardHigh")){
                newHighScore= true;
                PlayerPrefs.SetInt("FastHardHigh", (int)score);
            }
            if(score > PlayerPrefs.GetInt("FastHardBest"))
                newBestScore= true;
        }
    }

    #region CountDown
    /// <summary>
    /// Plays the source's starting clip on three beats one second apart while countDown goes 3, 2,
    /// 1, 0, then plays BeepClip, flips the targets and opens Stage 1 with firing enabled. After
    /// the beep finishes, ButtonClick is loaded for the results screen.
    /// </summary>
    public virtual IEnumerator  CountDown (){
        audio.Play();
        yield return new WaitForSeconds(1);
        audio.Play();
        countDown--;
        yield return new WaitForSeconds(1);
        audio.Play();
        countDown--;
        yield return new WaitForSeconds(1);
        audio.clip= BeepClip;
        audio.Play();
        countDown--;
        ((QuickDrawTarget)FlipTargets.transform.GetComponent(typeof(QuickDrawTarget))).flip= true;
        Stage= 1;
        PauseFire= false;
        PauseTime= false;
        yield return new WaitForSeconds(audio.clip.length);
        audio.clip= ButtonClick;
    }
    #endregion

    #region OnGUI
    /// <summary>
    /// Stage 0 draws a full-screen countdown over the hit counter and bullets; Stage 1 replaces the
    /// countdown with the timer rounded to tenths.
    /// </summary>
    public virtual void  OnGUI (){
        if(Stage== 0){
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "" + countDown, style1);
            GUI.Box(new Rect(Screen.width - win.x * 4,0,win.x * 4, win.x), "Hits: " + Score, style);
            // Each bullet icon is win.x / 2 wide but placed win.x / 4 apart, so neighbours overlap
            // by half; with win.x = 80 they start at x = width - 40, width - 60, width - 80.
            for(int i= 0; i < ClipAmmo; i++)
                GUI.DrawTexture(new Rect(Screen.width - win.x / 2 - win.x / 4 * i, Screen.height - win.x / 2, win.x / 2, win.x / 2), BulletTexture, ScaleMode.StretchToFill);
        }
        if(Stage== 1){
            for(int i= 0; i < ClipAmmo; i++)
                GUI.DrawTexture(new Rect(Screen.width - win.x / 2 - win.x / 4 * i, Screen.height - win.x / 2, win.x / 2, win.x / 2), BulletTexture, ScaleMode.StretchToFill);
            GUI.Box(new Rect(Screen.width / 2 - win.x * 1.5f,0,win.x * 3, win.x * 2), "" + (Mathf.Round(TotalTime * 10) / 10), style1);
            GUI.Box(new Rect(Screen.width - win.x * 4,0,win.x * 4, win.x), "Hits: " + Score, style);
        }
    }
    #endregion

    #region DifficultySelect
    /// <summary>
    /// Moves the target group to z = -3, 0 or 3 for difficulty 0, 1 or 2; any other stored value
    /// leaves it where it is.
    /// </summary>
    public virtual void  DifficultySelect (){
        if(PlayerPrefs.GetInt("Difficulty")== 0){
            Vector3 easyPos= FlipTargets.transform.position;
            easyPos.z= -3;
            FlipTargets.transform.position= easyPos;
        }
        if(PlayerPrefs.GetInt("Difficulty")== 1){
            Vector3 mediumPos= FlipTargets.transform.position;
            mediumPos.z= 0;
            FlipTargets.transform.position= mediumPos;
        }
        if(PlayerPrefs.GetInt("Difficulty")== 2){
            Vector3 hardPos= FlipTargets.transform.position;
            hardPos.z= 3;
            FlipTargets.transform.position= hardPos;
        }
    }
    #endregion

    #region Controls
    /// <summary>
    /// Each touch that begins above the bottom strip fires while ammo remains, so several touches
    /// in one frame can fire several shots.
    /// </summary>
    public virtual void  Controls (){
        foreach(var touch in Input.touches){
            if(touch.phase == TouchPhase.Began){
                if(touch.position.y> win.x){
                    if(ClipAmmo > 0){
                        SightsFire= touch.position;
                        FireShot();
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// LerpAngle takes the shorter way around, so pitches on either side of 0/360 blend correctly,
    /// and it clamps the factor, so the gun settles on the aimed pitch.
    /// </summary>
    public virtual void  GunRecoil (){
        if(RecoilTimer<1)
            RecoilTimer= RecoilTimer + Time.deltaTime * 3;
        var gun= Mathf.LerpAngle(BaseGunX, TargetGunX, RecoilTimer);
        Vector3 gunAngles= GunSpot.transform.eulerAngles;
        gunAngles.x= gun;
        GunSpot.transform.eulerAngles= gunAngles;
    }

    #region FireShot
    public virtual void  FireShot (){
        var ray = Camera.main.ScreenPointToRay(SightsFire);

        var hit = new RaycastHit();
        if(Physics.Raycast(ray, out hit, float.PositiveInfinity)){
            Debug.DrawLine(ray.origin, hit.point, Color.red);
            // Switching the target off as it is hit keeps a second shot on the same target from
            // scoring again.
            if(hit.transform.tag == "Finish"){
                if(((QuickDrawTargets)hit.transform.GetComponent(typeof(QuickDrawTargets))).on){
                    ((QuickDrawTargets)hit.transform.GetComponent(typeof(QuickDrawTargets))).hit= true;
                    ((QuickDrawTargets)hit.transform.GetComponent(typeof(QuickDrawTargets))).on= false;
                    Score++;
                }
            }
        }
        // Aims the gun at the hit, records that pitch as the resting target, then tilts it back
        // and records the tilted pitch as the blend start.
        GunSpot.transform.LookAt(hit.point);
        TargetGunX= GunSpot.transform.eulerAngles.x;
        Vector3 recoilAngles= GunSpot.transform.eulerAngles;
        recoilAngles.x= GunSpot.transform.eulerAngles.x - 4 * gunRecoil;
        GunSpot.transform.eulerAngles= recoilAngles;
        BaseGunX= GunSpot.transform.eulerAngles.x;
        RecoilTimer= 0;
        var shell= (Transform)Instantiate(ShellPrefab, GunSpot.transform.position, Quaternion.identity);
        shell.transform.eulerAngles= GunSpot.eulerAngles;
        Vector3 shellAngles= shell.transform.eulerAngles;
        shellAngles.x= shell.transform.eulerAngles.x + 90;
        shell.transform.eulerAngles= shellAngles;
        Vector3 shellPos= shell.transform.position;
        shellPos.y= shell.transform.position.y + .15f;
        shell.transform.position= shellPos;
        Vector3 shellVelocity= shell.rigidbody.velocity;
        shellVelocity.x= 3;
        shell.rigidbody.velocity= shellVelocity;
        shell.transform.renderer.enabled= false;
        // Pushing the hole a hundredth of the normal off the surface keeps it from sitting inside
        // it; its rotation comes from the normal, e.g. normal (0,0,-1) gives x = -90, y = 0, and
        // normal (1,0,0) gives x = 90, y = 90.
        var Hole= (Transform)Instantiate(BulletHolePrefab, hit.point + hit.normal / 100, Quaternion.identity);
        Vector3 holeAnglesX= Hole.transform.eulerAngles;
        holeAnglesX.x= hit.normal.z * 90 + hit.normal.x * 90;
        Hole.transform.eulerAngles= holeAnglesX;
        Vector3 holeAnglesY= Hole.transform.eulerAngles;
        holeAnglesY.y= hit.normal.x * 90;
        Hole.transform.eulerAngles= holeAnglesY;
        // Parenting to the hit object makes the hole move with it, as when a target flips.
        Hole.parent= hit.transform;
        ClipAmmo--;
        shell.audio.clip= GameObject.FindWithTag("GameController").audio.clip;
        shell.audio.Play();
        // The muzzle flash spawns at the GameController's "Flash" child and stays parented to the
        // GameController.
        var flash= (Transform)Instantiate(FlashPrefab, GameObject.FindWithTag("GameController").transform.Find("Flash").transform.position, Quaternion.identity);
        // The integer Random.Range excludes its upper bound, so any texture index can be picked.
        flash.transform.renderer.material.mainTexture= FlashTextures[UnityEngine.Random.Range(0, FlashTextures.Length)];
        Vector3 flashAngles= flash.transform.eulerAngles;
        flashAngles.x= 270;
        flash.transform.eulerAngles= flashAngles;
        flash.transform.parent= GameObject.FindWithTag("GameController").transform;
    }
    #endregion
}
