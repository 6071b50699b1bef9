/*
 * Stored upgrade levels are read in Awake and again after each purchase, and they set the base
 * speed, the coach count and how many stations the route has. Each frame Update lets the speed bar
 * work only once every tagged passenger has boarded, eases engineSpeed toward the bar and writes
 * the result to every coach's SplineController. Other scripts raise the static isDestination,
 * isFail and isComplete flags. An arrival leads through StopVehical to the store after four
 * seconds and back to driving after seven, and the win and reward follow from CloseStore and
 * ScoreController. Invoke delays run on scaled time, so they wait while the game is paused.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;
using FluffyUnderware.Curvy.Controllers;

/// <summary>
/// Runs one level: applies stored upgrades, turns the speed bar into coach spline speed, counts
/// down the timer, and steps through stations, the store and the dialogs. The static flags are set
/// by other scripts and outlive a scene load, so Restart, MainMenu and Exit reset them.
/// </summary>
public class CustomController : MonoBehaviour {
    #region Link
    /// <summary>
    /// Speed bar whose value, 0 to 1 as a Scrollbar, is the target that engineSpeed eases toward;
    /// it is enabled only while boarding is done and the train is not held at a station.
    /// </summary>
    public Scrollbar racebar;
    public AudioClip horn;
    public AudioClip brackClip;
    public AudioSource audio;

    public GameObject DirectinalLight1;
    public GameObject DirectinalLight2;
    public GameObject rain;

    public GameObject loading; 
    public GameObject Store;
    public GameObject BackCamera;
    public GameObject MainCamera;
    public GameObject HeadLights;

    public Image EngineSpeedImages;
    public Image CoachsImages;
    public Image RouteImages; 

    public Sprite[] EngineSpeedSprite;
    public Sprite[] CoachsSprite;
    public Sprite[] RouteSprite;

    public GameObject[] AllCoachs;
    /// <summary>
    /// Per-coach parts indexed by coach number; UpGradeValues activates entries up to coachs - 1,
    /// so these arrays need at least 12 entries for the top coach level.
    /// </summary>
    public GameObject[] ForntWheel;
    public GameObject[] BackWheel;
    public GameObject[] ChaseTarget;
    public GameObject[] DropCollider;
    public GameObject[] PassengerTrain;
    public GameObject[] LookAtObject;
    public GameObject[] PickPassenger;
    public GameObject[] DropPassengers;
    /// <summary>
    /// One collider per station, indexed by CurrentFailCollider; StopVehical and UpGradeRoute
    /// switch off the one the train has just reached.
    /// </summary>
    public GameObject[] FailColliders;
    public GameObject[] DestinationColliders;
    public Transform Train;
    #endregion

    #region Variables
    /// <summary>
    /// Base speed from the engine level, divided by coachs in the spline speed formula.
    /// </summary>
    float speed;
    int coachs;
    /// <summary>
    /// Number of stations on this route from the route level; CurrentFailCollider is compared
    /// against it.
    /// </summary>
    int route;
    /// <summary>
    /// Index of the next station; after the stop past the last station it is one more than route.
    /// </summary>
    int CurrentFailCollider;
    /// <summary>
    /// Replaced by TotalSeconds in Start, then counts down in Update while isFinishedLevel is
    /// false.
    /// </summary>
    float timer = 30000;
    public int TotalSeconds = 500;
    public Transform[] Stations;
    bool stopTimer;
    bool applyBrack;
    /// <summary>
    /// Passengers on board, shared with PickPassengers and DropPassengers; being static it survives
    /// scene loads until a button resets it.
    /// </summary>
    public static int PickPassengers = 0;
    #endregion


    #region Optional
    [HideInInspector]
    public static int targetPostion;
    public static int lenght;
    public GameObject paricals;
    public GameObject targetObject;
    public bool isFinishedLevel;
    public Text timeText;
    public Text passengersText;
    public Text SpeedText;
    public Text DistanceText;
    public Text CashText;
    public Text StoreCashText;
    private int min;
    private int sec;
    private int score;
    private string minsString;
    private string secString;
    /// <summary>
    /// Set from outside when the train reaches a station; Update clears it after acting on it once.
    /// </summary>
    public static bool isDestination;
    public static bool isComplete;
    public static bool isFail;
    bool isDestroyPassenger;
    #endregion


    #region Dialogs
    [Space(20)]
    public GameObject winDialog;
    public GameObject loseDialog;
    public GameObject pauseDialog;
    public GameObject EngineUpgraded;
    public GameObject CoachUpgraded;
    public GameObject RouteUpgraded;
    public bool isScoreUpdate;
    int updateCounter;
    int ScoreCounter;
    #endregion

    #region Private
    float TrainSpeed;
    /// <summary>
    /// Smoothed copy of the bar value that drives the coaches; TrainSpeed holds the spline speed
    /// last written.
    /// </summary>
    float engineSpeed;
    int RemainingTime;
    int TotalPassengers;
    /// <summary>
    /// Guards the level reward so it is paid once per controller, however many ScoreController
    /// calls pile up.
    /// </summary>
    bool isTotalScore = true;
    bool isVihecalStop ;
    /// <summary>
    /// True from a station stop until ActiveControlForNext, keeping the speed bar disabled.
    /// </summary>
    bool isStopForNextStation;
    bool isVideoDialog = true;
    #endregion

    #region Shaders
    public Material SunSet;
    public Material MossyMountains;
    public Material Forest;
    #endregion

    #region  Awake
    /// <summary>
    /// Resets the static route markers for the new scene; PickPassengers and the flags are reset
    /// instead by the buttons that leave the scene.
    /// </summary>
    void Awake() { 
        AdmobAd.Instance().LoadInterstitialAd(true);
        targetPostion = 0;
        lenght = 0;
        UpGradeValues();
    }
    void UpGradeValues()
    {
        // Levels 0 to 3 each map to a sprite and a value; any other stored value falls to the last
        // branch, which reuses sprite 3 but gives the engine 180.5 rather than 230.
        if (PlayerPrefs.GetInt("Engine") == 0)
        {
            EngineSpeedImages.sprite = EngineSpeedSprite[0];
            speed = 105f;
        } else if (PlayerPrefs.GetInt("Engine") == 1)
        {
            EngineSpeedImages.sprite = EngineSpeedSprite[1];
            speed = 120.5f;
        } else if (PlayerPrefs.GetInt("Engine") == 2)
        {
            EngineSpeedImages.sprite = EngineSpeedSprite[2];
            speed = 150.5f;
        } else if (PlayerPrefs.GetInt("Engine") == 3)
        {
            EngineSpeedImages.sprite = EngineSpeedSprite[3];
            speed = 230f;
        } else {
            EngineSpeedImages.sprite = EngineSpeedSprite[3];
            speed = 180.5f;
        }
        if (PlayerPrefs.GetInt("Coach") == 0)
        {
            CoachsImages.sprite = CoachsSprite[0];
            coachs = 2;
        }else if (PlayerPrefs.GetInt("Coach") == 1)
        {
            CoachsImages.sprite = CoachsSprite[1];
            coachs = 4;
        }else if (PlayerPrefs.GetInt("Coach") == 2)
        {
            CoachsImages.sprite = CoachsSprite[2];
            coachs = 8;
        }else if (PlayerPrefs.GetInt("Coach") == 3)
        {
            CoachsImages.sprite = CoachsSprite[3];
            coachs = 12;
        } else {
            CoachsImages.sprite = CoachsSprite[3];
            coachs = 12;
        }
        if (PlayerPrefs.GetInt("Route") == 0)
        {
            RouteImages.sprite = RouteSprite[0];
            route = 1;
        }else if (PlayerPrefs.GetInt("Route") == 1)
        {
            RouteImages.sprite = RouteSprite[1];
            route = 3;
        }else if (PlayerPrefs.GetInt("Route") == 2)
        {
            RouteImages.sprite = RouteSprite[2];
            route = 4;
        }else if (PlayerPrefs.GetInt("Route") == 3)
        {
            RouteImages.sprite = RouteSprite[3];
            route = 6;
        } else {
            RouteImages.sprite = RouteSprite[3];
            route = 6;
        }

        // Starts at the count of objects tagged Trains minus one and activates parts up to coachs
        // - 1, e.g. with 3 such objects and coachs 4, indexes 2 and 3 are switched on.
        for (int i = GameObject.FindGameObjectsWithTag("Trains").Length- 1; i < coachs ; i++)
        {
            ForntWheel[i].SetActive(true);
            BackWheel[i].SetActive(true);
            ChaseTarget[i].SetActive(true);
            DropCollider[i].SetActive(true);
            PassengerTrain[i].SetActive(true);
            LookAtObject[i].SetActive(true);
            PickPassenger[i].SetActive(true);
            DropPassengers[i].SetActive(true);
        }
    }
    #endregion

    #region  start
    void Start () {
      TotalPassengers =  GameObject.FindGameObjectsWithTag("Passengers").Length;
      PlayerPrefs.SetInt("CameraTarget",0);
      // Overrides the 30000 initializer with the inspector value, 500 by default.
      timer = TotalSeconds;
      // Restores normal time in case the previous scene was left paused.
      Time.timeScale = 1; 
    }   
	#endregion
 
    public void paused(){
		
        pauseDialog.SetActive(true);
        // With timeScale 0 Update still runs but deltaTime is zero, so the timer stops and pending
        // Invoke calls wait.
        Time.timeScale = 0;
        AdmobAd.Instance().ShowInterstitialAd();
    }
    public void Resume(){
        Time.timeScale = 1;
        pauseDialog.SetActive(false);
    }
    public void BackCameraView() {
        if (BackCamera.activeSelf) {
            BackCamera.SetActive(false);
            MainCamera.SetActive(true);

        } else {
            MainCamera.SetActive(false);
            BackCamera.SetActive(true);
        }
    }
    public void Horn() {
		audio.PlayOneShot(horn);
    }
    public void HeadLight() {
         if (HeadLights.activeSelf) {
            HeadLights.SetActive(false);

        } else {
            HeadLights.SetActive(true);
        }
    }
    public void Restart() {
        Time.timeScale = 1;
        PickPassengers = 0;
        isDestination = false;
        isFail = false;
        loading.SetActive(true);
        Application.LoadLevel(Application.loadedLevel);
    }
    public void MainMenu() {
        Time.timeScale = 1;
        PickPassengers = 0;
        isDestination = false;
        isFail = false;
        Application.LoadLevel(0);
    }
    public void Exit() {
        Time.timeScale = 1;
        PickPassengers = 0;
        isDestination = false;
        isFail = false;
        Application.LoadLevel(0);
        AdmobAd.Instance().ShowInterstitialAd();
    }
    /// <summary>
    /// Unlike Restart, MainMenu and Exit, this clears only PickPassengers and leaves isDestination
    /// and isFail as they are.
    /// </summary>
    public void Next() {
        Time.timeScale = 1;
        PickPassengers = 0;
        Application.LoadLevel(0);
        AdmobAd.Instance().ShowInterstitialAd();
    }
    /// <summary>
    /// CurrentFailCollider exceeds route only after the stop past the last station, so closing the
    /// store then shows the win dialog and gives the reward.
    /// </summary>
    public void CloseStore() {
        Store.SetActive(false);

        if (CurrentFailCollider > route) {
            winDialog.SetActive(true);
            isComplete = true;
        }
    }
    public void   UpGradeEngine() {
        // Each upgrade costs 1000 from the stored total and stops at level 3; without enough money
        // nothing happens.
        if (PlayerPrefs.GetInt("YourTotalScore") >= 1000) {
            if (PlayerPrefs.GetInt("Engine") < 3)
            {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") - 1000);
                PlayerPrefs.SetInt("Engine", PlayerPrefs.GetInt("Engine") + 1);
                // Recomputes speed and sprites at once, so the next frame's spline speed uses the
                // new base.
                UpGradeValues();
                RouteUpgraded.SetActive(false);
                EngineUpgraded.SetActive(true);
                CoachUpgraded.SetActive(false); 
            }
        } else {
        }
    }
    public void CrossStoreDialogs() {
        EngineUpgraded.SetActive(false);
        CoachUpgraded.SetActive(false);
        RouteUpgraded.SetActive(false);
    }
    public void UpGradeCoach() {

        if (PlayerPrefs.GetInt("YourTotalScore") >= 1000){

            if (PlayerPrefs.GetInt("Coach") < 3 )
            {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") - 1000);
                // A higher coach level raises coachs, which lowers the per-coach spline speed for
                // the same bar value, e.g. engine 105 gives 26.25 per unit of engineSpeed at 2
                // coaches and 13.125 at 4.
                PlayerPrefs.SetInt("Coach", PlayerPrefs.GetInt("Coach") + 1);
                RouteUpgraded.SetActive(false);
                EngineUpgraded.SetActive(false);
                CoachUpgraded.SetActive(true);
                UpGradeValues();

            }
        } else {
        }


    }
    public void UpGradeRoute() {
        if (PlayerPrefs.GetInt("YourTotalScore") >= 1000) {
            if (PlayerPrefs.GetInt("Route") < 3) {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") - 1000);
                PlayerPrefs.SetInt("Route", PlayerPrefs.GetInt("Route") + 1);

                // After the final stop CurrentFailCollider is route + 1, and the larger route set
                // by UpGradeValues below means CloseStore no longer wins and the train drives on,
                // e.g. route 1 becomes 3 while the index is 2.
                if (CurrentFailCollider > route)
                {
                // Switches off FailColliders at the old route value, the one the else branch of
                // StopVehical left active.
                FailColliders[CurrentFailCollider-1].SetActive(false);
                    Debug.Log("Is There");
                    foreach (GameObject wagon in GameObject.FindGameObjectsWithTag("Weagon")) {
                        // Same wagon step as StopVehical uses for slot 4: an empty holder at child
                        // 0 is destroyed and child 1 shown, otherwise child 0 is shown.
                        if (wagon.transform.GetChild(2).GetChild(4).GetChild(0).childCount == 0) {
                            wagon.transform.GetChild(2).GetChild(4).GetChild(1).gameObject.SetActive(true);
                            Destroy(wagon.transform.GetChild(2).GetChild(4).GetChild(0).gameObject);
                        } else {
                            wagon.transform.GetChild(2).GetChild(4).GetChild(0).gameObject.SetActive(true);
                        }

                    }

                }
                UpGradeValues();
                RouteUpgraded.SetActive(true);
                EngineUpgraded.SetActive(false);
                CoachUpgraded.SetActive(false);
            }
        } else {
        }
    }
	// Update is called once per frame
	void Update () {
        // The bar unlocks only when no objects tagged Passengers remain, at least one is on board
        // and no station stop is in progress; the horn sounds on the frame it switches from
        // disabled to enabled.
        if (GameObject.FindGameObjectsWithTag("Passengers").Length == 0 && PickPassengers != 0 && !isStopForNextStation) {
            if (!racebar.enabled ) {
                audio.PlayOneShot(horn);
            }
            racebar.enabled = true;
        } else {
            racebar.enabled = false;
        }
	    // engineSpeed moves a fixed step per frame toward the bar value, down by 0.01 while
	    // braking or 0.005 otherwise and up by 0.002; the step is per frame, not scaled by
	    // deltaTime.
	    if (racebar.value != engineSpeed) {
	        if (racebar.value < engineSpeed && engineSpeed > 0) {
                if (applyBrack) {
                    engineSpeed -= 0.01f; 
                } else {
                    engineSpeed -= 0.005f;
                }
	            foreach (GameObject coach in GameObject.FindGameObjectsWithTag("Coachs"))
	            {
	                // E.g. engine 105, 2 coaches and engineSpeed 0.5 give 0.5 * 52.5 / 2 = 13.125,
	                // which the speed text shows as 52.
	                coach.GetComponent<SplineController>().Speed = (engineSpeed * (speed / coachs)) / 2;
	                TrainSpeed = coach.GetComponent<SplineController>().Speed;
	            }
	        }
	        else if (racebar.value >= engineSpeed) {
                // Any bar value at or above engineSpeed ends the braking that StopTrain set.
                applyBrack = false;
                engineSpeed += 0.002f;
	            foreach (GameObject coach in GameObject.FindGameObjectsWithTag("Coachs")) {
	                coach.GetComponent<SplineController>().Speed = (engineSpeed * (speed / coachs)) / 2;
	                TrainSpeed = coach.GetComponent<SplineController>().Speed;
	            }
	        }
	    }

        SpeedText.text = string.Empty + (int)(TrainSpeed * 4);
        // Distance is shown only while a station remains: world units divided by 250, cut to four
        // characters, e.g. 1234.5 gives 4.938 and then "4.93 KM".
        if (CurrentFailCollider < route) {
            float dist = Vector3.Distance(Train.position, Stations[CurrentFailCollider].position);
            string SetDistie = string.Empty + (dist / 250);
            DistanceText.text = (SetDistie.Length > 4 ? SetDistie.Substring(0, 4) : SetDistie) + " KM";
        }
        // Capacity is 20 per coach, e.g. 4 coaches show "n / 80".
        passengersText.text =  string.Empty +  PickPassengers + " / " + (coachs * 20);
        CashText.text = string.Empty + PlayerPrefs.GetInt("YourTotalScore");
        StoreCashText.text = string.Empty + PlayerPrefs.GetInt("YourTotalScore");
        // isFail is a one-shot signal, cleared before the dialog so the loss is handled once.
        if (isFail) {
            isFail = false;
            ShowLossDialog();
        }
        if (!isFinishedLevel) {
            timer -= Time.deltaTime;
            // TotalSeconds tracks the whole seconds left, truncated.
            TotalSeconds = (int)timer;
        }
        if (!isComplete && !stopTimer) {
            Timer();
        }
        // Waits for the train to slow below 0.3 before stopping; clearing isDestination at once
        // keeps this to one arrival, and the two Invoke calls run 0.15 and 0.5 seconds later in
        // that order.
        if (isDestination && TrainSpeed < 0.3f) {
            isDestination = false;
            audio.PlayOneShot(horn);
            Invoke("StopVehical",0.15f);
            Invoke("CameraSwich",0.5f);
        }
        // Runs every frame while isComplete holds, so several ScoreController calls can queue in
        // the first 0.2 seconds; ScoreController clears the flag and isTotalScore keeps the reward
        // single.
        if (isComplete) {
          winDialog.SetActive(true);
          Invoke("ScoreController", 0.2f);
        }
	}
    void CameraSwich() {
        isVideoDialog = false;
        isVihecalStop = false;
        Invoke("Succes", 0);
    }
    /// <summary>
    /// Zeroing the bar makes Update ramp down at the faster braking step; the brake sound plays
    /// only above a spline speed of 9.
    /// </summary>
    public void StopTrain() {
        applyBrack = true;
        if (TrainSpeed > 9f) {
            audio.PlayOneShot(brackClip);
        }
        racebar.value = 0;
    }

    public void ShowLossDialog() {
        loseDialog.SetActive(true);
        Time.timeScale = 0;
        AdmobAd.Instance().ShowInterstitialAd();
    }
    void Succes() { 
        isDestination = false;
        AdmobAd.Instance().ShowInterstitialAd(); 
        // When lenght and targetPostion differ, completion is cancelled and the flags are set back
        // for another stop; both start at 0 in Awake.
        if (lenght == targetPostion) {
           
        } else {
            
            isComplete = false;
            isVideoDialog = true;
            isVihecalStop = false;
            AdmobAd.Instance().ShowInterstitialAd();

        }
    }
    void StopVehical(){
        // Holds the bar off during the stop; the store opens after 4 seconds and driving is
        // allowed again after 7.
        isStopForNextStation = true;
        racebar.enabled = false;
        // Within the route the reached station's collider is switched off before the index moves
        // on; past it only the index moves, to route + 1, which CloseStore reads as the finished
        // route.
        if (CurrentFailCollider < route) {
            FailColliders[CurrentFailCollider].SetActive(false);
            CurrentFailCollider ++;
            foreach (GameObject wagon in GameObject.FindGameObjectsWithTag("Weagon")) {
                // For each wagon, slots 5 and 4 under child 2 are handled alike: if child 0 there
                // has no children it is destroyed and child 1 shown, otherwise child 0 is shown.
                if (wagon.transform.GetChild(2).GetChild(5).GetChild(0).childCount == 0) {
                    wagon.transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(true);
                    Debug.Log("In Stop Vehical True Condition");
                    Destroy(wagon.transform.GetChild(2).GetChild(5).GetChild(0).gameObject);
                } else {
                    Debug.Log("In Stop Vehical");
                    wagon.transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(true);
                }
                if (wagon.transform.GetChild(2).GetChild(4).GetChild(0).childCount == 0) {
                    wagon.transform.GetChild(2).GetChild(4).GetChild(1).gameObject.SetActive(true);
                    Destroy(wagon.transform.GetChild(2).GetChild(4).GetChild(0).gameObject);
                } else {
                    wagon.transform.GetChild(2).GetChild(4).GetChild(0).gameObject.SetActive(true);
                }  
            } 
        } else {
            CurrentFailCollider ++;
            // After the last station only slot 5 is handled.
            foreach (GameObject wagon in GameObject.FindGameObjectsWithTag("Weagon")) {
                if (wagon.transform.GetChild(2).GetChild(5).GetChild(0).childCount == 0) {
                    wagon.transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(true);
                    Destroy(wagon.transform.GetChild(2).GetChild(5).GetChild(0).gameObject);
                } else {
                    wagon.transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(true);
                } 
            } 
        }
        isVihecalStop = true;
        Invoke("ActiveStore", 4);
        Invoke("ActiveControlForNext", 7);
        
    }
    void ActiveControlForNext() {
        isStopForNextStation = false;
    }
    void ActiveStore() {
        Store.SetActive(true);
    }
    void ScoreController() {
        isComplete = false;
        isScoreUpdate = true;
        Invoke("DisplayTotalScore", 0);
    } 
    void DisplayTotalScore() {
        if (isTotalScore) {
            isTotalScore = false;
            Debug.Log("DisplayTotalScore");
            // Pays 500 and unlocks one more level; both branches add one, e.g. 0 becomes 1 and 3
            // becomes 4.
            PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 500);

            if (PlayerPrefs.GetInt("OpenLevels") == 0) {
                PlayerPrefs.SetInt("OpenLevels", 1);

            } else {
                PlayerPrefs.SetInt("OpenLevels", PlayerPrefs.GetInt("OpenLevels") + 1);
            }
        }
    }
	/// <summary>
	/// Formats as mm : ss, e.g. 65 gives "01 : 05"; the text turns red only in the last ten
	/// seconds.
	/// </summary>
	void Timer()
    {
        // Once timer reaches 0 the text stops updating and keeps its last value.
        if (timer > 0)
        { 
            min = ((int)(timer) / 60);
            sec = ((int)timer) % 60;

            minsString = string.Empty + min;
            secString = string.Empty + sec;
 
            if (sec < 10)
            {
                secString = "0" + secString;
                if (min == 0)
                {
                    timeText.color = Color.red;
                }
            }
            if (min < 10) {
                minsString = "0" + minsString;
            }
            timeText.text = minsString + " : " + secString;
        }else{ 
        } 
    } 
}
