/*
 * Runs one mission round. Start groups the scene's enemy placements by rounded depth, and
 * StartDelay launches C_PlayGame. C_PlayGame builds the mission from saved player progress, waits
 * for the briefing to be accepted, arms the gun and ammo, starts the touch-control loop and
 * staggered spawns, then counts down once per second. Kills, ammo depletion, abandoning and the
 * timer all lead to GameOver, which acts once per round and saves the next mission, wallet and
 * ammo. Coroutines are started and stopped by string name, so those strings must match the method
 * names.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so Instance is readable by other scripts only after this component has
    /// awoken.
    /// </summary>
    private static GameController instance;
    [SerializeField] private GunHandle gun;    
    [SerializeField] private FPSController playerController;
    [SerializeField] private Camera FPSCamera;
    GameObject[] scenes;

    public bool gamePlaying;
    bool gameover;

    //player stats
    [SerializeField] HP playerHP;
    [SerializeField] AmmoSys ammoSys;
    [SerializeField] MissionBrief mission;
    float gunBaseDamage = 3.0f;
    /// <summary>
    /// Keys are rounded depthDifficulty ints and values are List&lt;EnemyPlacement&gt;. SpawnEnemy
    /// removes each placement it uses, so no two enemies share one.
    /// </summary>
    Hashtable enemyPositions;
    float recoilAmt = 0.2f;
    int magSize = 15;

    // aiming
    Vector2 prevMousePosInWorld;
    bool isTouchingEnv;
    bool justTouchedEnv;
    Touch envTouch;
    Vector3 envPos;

    /// <summary>
    /// A value of -1 marks that no finger is being tracked.
    /// </summary>
    int touchingEnvFingerID = -1;
    int touchingZoomFingerID = -1;

    float sway = 0.2f; // in each axis

    [SerializeField] tk2dUIItem zoomBtn;
    [SerializeField] tk2dUIItem fireBtn;
    [SerializeField] tk2dUIItem reloadBtn;
    [SerializeField] tk2dUIItem item_healthBtn;
    [SerializeField] tk2dUIItem item_powerBtn;
    [SerializeField] tk2dTextMesh zoomAmtLabel;
    
    [SerializeField] tk2dTextMesh timeLabel;
    [SerializeField] tk2dSprite timeIcon;

    [SerializeField] GameObject restorePrefab;
    [SerializeField] GameObject dmgUpPrefab;
    /// <summary>
    /// While above zero, the control loop resets the aiming reference instead of aiming, and
    /// decrements this each frame.
    /// </summary>
    int justCompleteZoom = 0;
    bool zooming = false;
    int missionNum = 0;
    int ammoNum = 0;
    /// <summary>
    /// Set by GetMissionDetails and decremented once per tick by C_PlayGame.
    /// </summary>
    float time; // seconds
    int enemyNum = 0;
    int reward = 0;
    int penalty = 0;
    int walletAmt = 0;

    bool timeFlashing = false;

    //enemy spawning
    [SerializeField] GameObject aiPrefab;
    [SerializeField] TargetCreator target;

    public bool isBerserk;
    GameObject dmgUpGO;

    Vector2 mousePosInWorld;
    Vector2 diffPos;
    [SerializeField] tk2dCamera uiCamera;

    [SerializeField] GameObject[] bloodSplatterPrefabs;

    [SerializeField] Pulser headShotSprite;

    public bool missionAccomplished;

    public static GameController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake() {
        instance = this;
        Application.targetFrameRate = 60;
    }

    void Start () {
        StartCoroutine(StartDelay());       
        // The slider's reported percentage goes straight to SetNextZoom on every change.
        zoomBtn.GetComponent<ButtonPresserSlider>().onValueChanged += delegate(float percentage)
        {
            SetNextZoom(percentage);
        };
        item_healthBtn.GetComponentInChildren<tk2dTextMesh>().text = PlayerDetails.Instance.GetItem_Health().ToString();
        item_powerBtn.GetComponentInChildren<tk2dTextMesh>().text = PlayerDetails.Instance.GetItem_Berserk().ToString();

        enemyPositions = new Hashtable();
        // initialise enemy positions
        GameObject[] enemyPos = GameObject.FindGameObjectsWithTag("EnemyPlacement");
        foreach (GameObject e in enemyPos)
        {
            // Grouping uses the rounded depth, so a depthDifficulty of 2.4 lands under key 2 and
            // 2.6 under key 3.
            int depth = Mathf.RoundToInt(e.GetComponent<EnemyPlacement>().depthDifficulty);

            if (!enemyPositions.ContainsKey(depth))
            {
                enemyPositions.Add(depth, new System.Collections.Generic.List<EnemyPlacement>());
            } 
            System.Collections.Generic.List<EnemyPlacement> posList = (System.Collections.Generic.List<EnemyPlacement>)enemyPositions[depth];
            posList.Add(e.GetComponent<EnemyPlacement>());
        }
    }

    public void PlayGame() {
        SocialController.Instance.PlayGame();
        StartCoroutine("C_PlayGame");
    }

    /// <summary>
    /// Started by name so that GameOver and OnZombieKilled can stop it with the same string. Arena
    /// gun settings are read before the briefing appears.
    /// </summary>
    IEnumerator C_PlayGame() {
        gamePlaying = true;
        SoundManager.Instance.PlayMusic();
        gameover = false;
        gun.Hide();
        timeIcon.gameObject.SetActive(false);
        timeLabel.gameObject.SetActive(false);

        gunBaseDamage = ArenaSetting.Instance.GetGunDamage();
        recoilAmt = ArenaSetting.Instance.GetRecoil();
        magSize = ArenaSetting.Instance.GetGunMagazineSize();
        sway = ArenaSetting.Instance.GetGunSway();
        Debug.Log("DMG:" + gunBaseDamage + ", RECOIL:" + recoilAmt + ", MAG:" + magSize + ", SWAY:" + sway + ", MIN ZOOM: " + GlobalVar.GunStats_ZoomMax + ", MAX ZOOM: " + GlobalVar.GunStats_ZoomMin);
            
        int[] enemiesDifficulties = GetMissionDetails();
        
        // The delegate below clears this when the briefing is accepted, and the loop further down
        // polls it every frame.
        bool waitForMissionStart = true;
        mission.onMissionAccepted += delegate() {
            SoundManager.Instance.PlaySound("VOICEStart" + Random.Range(1, 3), 1.0f);
            waitForMissionStart = false;
        };
        
        // Ammo saved from the last won mission is added to this mission's allowance. The same
        // total is shown in the briefing and given to ammoSys.
        int totalAmmo = ammoNum + PlayerDetails.Instance.GetSavedAmmoNum();

        mission.Initialise(missionNum, enemyNum, ammoNum, (int)time, reward, penalty, walletAmt, totalAmmo);
        mission.gameObject.SetActive(true);

        while (waitForMissionStart) {
            yield return null;
        }      

        gun.Initialise(GlobalVar.GunID, recoilAmt, magSize, gunBaseDamage); 
        playerController.noiseX = playerController.noiseY = sway;
        ammoSys.Initialise(gun.CurrentGun, totalAmmo);

        StartCoroutine("C_PlayerControls");

        mission.gameObject.SetActive(false);
        SpawnAllEnemies(enemiesDifficulties);        
        ammoSys.onAmmoDepleted += OnAmmoDepleted;

        timeIcon.gameObject.SetActive(true);
        timeLabel.gameObject.SetActive(true);

        // One tick per second of scaled time, so slowed time slows the clock too. The clock counts
        // only while FPSCamera is enabled. Example: time 30 is decremented first and then shown as
        // 00:29.
        while (true)
        {
            if (FPSCamera.enabled) {
                time --;
                System.TimeSpan t = System.TimeSpan.FromSeconds(time);
                timeLabel.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

                // The timeFlashing flag makes sure FlashTime is started only once, when six
                // seconds or less remain.
                if (time <= 6.0f && !timeFlashing)
                {
                    StartCoroutine("FlashTime");
                }

                if (time <= 0.0f)
                {
                    StopCoroutine("FlashTime");
                    timeIcon.gameObject.SetActive(false);
                    timeLabel.gameObject.SetActive(false);
                    break;
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
        // Running out of time ends the round as a failure with the timeout flag set.
        GameOver(true, false, false, true);
    }

    /// <summary>
    /// Pulses the label and icon from white to red and back, half a second each way, until stopped
    /// by name. The first frame of each half uses n = 0, because t advances after the yield.
    /// </summary>
    IEnumerator FlashTime()
    {
        timeFlashing = true;
        while (true)
        {
            float t = 0.0f;
            while (t < 0.5f)
            {
                float n = t / 0.5f;
                timeLabel.color = Color.Lerp(Color.white, Color.red, Mathf.SmoothStep(0.0f, 1.0f, n));
                timeIcon.color = Color.Lerp(Color.white, Color.red, Mathf.SmoothStep(0.0f, 1.0f, n));
                yield return null;
                t += Time.deltaTime;
            }

            t = 0.0f;
            while (t < 0.5f)
            {
                float n = t / 0.5f;
                timeLabel.color = Color.Lerp(Color.red, Color.white, Mathf.SmoothStep(0.0f, 1.0f, n));
                timeIcon.color = Color.Lerp(Color.red, Color.white, Mathf.SmoothStep(0.0f, 1.0f, n));
                yield return null;
                t += Time.deltaTime;
            }
        }
    }

    void SpawnAllEnemies(int[] enemyDifficulties) {
        StartCoroutine(Stagger_SpawnAllEnemies(enemyDifficulties));
    }

    /// <summary>
    /// A difficulty of 0 means that slot got no points in GetMissionDetails. It spawns nothing but
    /// still waits 0.1 to 1 second.
    /// </summary>
    IEnumerator Stagger_SpawnAllEnemies(int[] enemyDifficulties) {
        foreach (int difficulty in enemyDifficulties) {
            if (difficulty > 0) {
                SpawnEnemy(difficulty);
            }
            yield return new WaitForSeconds(Random.Range(0.1f, 1.0f));
        }
    }

    /// <summary>
    /// Picks a random start depth in [0, difficulty) and searches upward for a depth with a free
    /// placement, checking up to 15 depths. If that fails, it searches downward from the same
    /// start. Example: difficulty 4, start 2, nothing free at 2 but free at 3 gives usedDepth 3
    /// with triesLeft 14. If both searches fail, triesLeft is 0 and nothing spawns.
    /// </summary>
    void SpawnEnemy(int difficulty) {
        int randDepth = Random.Range(0, difficulty);
        int usedDepth = randDepth;
        int triesLeft = 15;
        while (!enemyPositions.ContainsKey(usedDepth) || ((System.Collections.Generic.List<EnemyPlacement>) enemyPositions[usedDepth]).Count == 0) {
            usedDepth ++;
            triesLeft --;
            if (triesLeft <= 0) {
                break;
            }
        }
        if (triesLeft <= 0) {
            usedDepth = randDepth;
            triesLeft = 15;
            while (!enemyPositions.ContainsKey(usedDepth) || ((System.Collections.Generic.List<EnemyPlacement>) enemyPositions[usedDepth]).Count == 0) {
                usedDepth --;
                triesLeft --;
                if (triesLeft <= 0) {
                    break;
                }
            }
        }
        if (triesLeft > 0) {
            System.Collections.Generic.List<EnemyPlacement> candList = (System.Collections.Generic.List<EnemyPlacement>)enemyPositions[usedDepth];
            EnemyPlacement spawnedPos = candList[Random.Range(0, candList.Count)];
            candList.Remove(spawnedPos);
            // remaining difficulty
            int AIdifficulty = Mathf.Max(difficulty - usedDepth, 1);
            GameObject spawned = (GameObject) Instantiate(aiPrefab, spawnedPos.transform.position, Quaternion.Euler(new Vector3(0.0f, Random.Range(0.0f, 360.0f), 0.0f)));            
            spawned.GetComponent<ZombieStatus>().Initialise(AIdifficulty, spawnedPos.moveRadius);
            spawned.GetComponent<ZombieStatus>().onDie += OnZombieKilled;
            // Each spawn adds one target marker, and OnZombieKilled removes one.
            target.Create();
           
            Debug.Log("SPAWN AT " + spawnedPos + " (Depth: " + usedDepth + ", AI: " + AIdifficulty + ", Diff: " + difficulty + ")");
        }
        else {
            Debug.LogError("Cannot find a placement!!");
        }
    }


    /// <summary>
    /// Spreads totalDifficulty points at random over amountOfEnemies slots. Only slots that got at
    /// least one point count toward enemyNum and get spawned. Example: mission 5 gives 7 points and
    /// up to 3 slots.
    /// </summary>
    int[] GetMissionDetails()
    {
        int[] enemyArray = null;

        missionNum = PlayerDetails.Instance.GetMissionNum();
        walletAmt = PlayerDetails.Instance.GetWalletAmt();
        if (missionNum < 1)
        {
            Debug.LogError("Cannot be mission 0 or less");
        }

        int totalDifficulty = (int)(missionNum * 1.5f);
        // The cap is the number of distinct depth keys, not the number of placements.
        int amountOfEnemies = Mathf.Min(1 + (int)(missionNum * 0.4f), enemyPositions.Count); 

        enemyArray = new int[amountOfEnemies];

        for (int i = 0; i < totalDifficulty; i++)
        {
            enemyArray[Random.Range(0, enemyArray.Length)]++;
        }

        
        enemyNum = 0;
        for (int i = 0; i < enemyArray.Length; i++)
        {
            if (enemyArray[i] > 0)
            {
                enemyNum++;
            }
        }
       

        // Example for mission 5 with 3 enemies: 3 / 1.1 + 1 = 3.73, truncated to 3, so ammo is
        // max(3, 3) = 3. Time is 3 * max(8, 5) + 10 = 34 seconds.
        ammoNum = Mathf.Max(enemyNum, (int)((float)enemyNum / (1.0f + missionNum * 0.02f) + Mathf.Max(0, 6 - missionNum)));
        time = (enemyNum * Mathf.Max(8, (10 - missionNum) * 1.0f) + 10.0f);

        // Reward and penalty are rolled once per mission and stored, so replaying an unfinished
        // mission keeps them. GameOver clears the flag. Example for mission 5: reward is 250 plus
        // a square between 4.8² and 5.2², giving 273 to 277. Penalty gives 267 to 269, capped at
        // the wallet.
        if (!PlayerDetails.Instance.GetMissionInitialised())
        {
            PlayerDetails.Instance.SetMissionInitialised(true);
            reward = (int)(250 + Mathf.Pow(Random.Range(missionNum - 0.2f, missionNum + 0.2f), 2.0f));
            penalty = Mathf.Min(walletAmt, (int)(250 + Mathf.Pow(Random.Range(missionNum - 0.8f, missionNum - 0.6f), 2.0f)));
            PlayerDetails.Instance.SetRewardAmt(reward);
            PlayerDetails.Instance.SetPenaltyAmt(penalty);
        }
        else
        {
            reward = PlayerDetails.Instance.GetRewardAmt();
            penalty = PlayerDetails.Instance.GetPenaltyAmt();
        }

        Debug.Log("mission: " + missionNum + ", enemycount: " + enemyNum + ", ammo: " + ammoNum + ", time: " + time + ", reward: " + reward + ", penalty " + penalty);

        return enemyArray;
    }

    /// <summary>
    /// Acts only if UseItem_Health accepts. It adds the restore amount through ammoSys, spawns a
    /// half-intensity full-screen flash and refreshes the remaining count.
    /// </summary>
    void ItemRestoreHealth()
    {
        if (PlayerDetails.Instance.UseItem_Health())
        {
            SoundManager.Instance.PlaySound ("Recovery_Improvement_01", 1.0f);
            ammoSys.AddAmmo(ArenaSetting.Instance.item_HPToRestore);
            GameObject restoreGO = (GameObject)Instantiate(restorePrefab);
            restoreGO.GetComponent<FullScreenFX>().SetIntensity(0.5f);
            item_healthBtn.GetComponentInChildren<tk2dTextMesh>().text = PlayerDetails.Instance.GetItem_Health().ToString();
        }
    }

    void ItemPowerUp()
    {
        if (PlayerDetails.Instance.UseItem_Berserk())
        {
            SoundManager.Instance.PlaySound("Recovery_Improvement_01", 1.0f);
            item_powerBtn.GetComponentInChildren<tk2dTextMesh>().text = PlayerDetails.Instance.GetItem_Berserk().ToString();
            StartCoroutine("C_ItemBerserk");
        }
    }

    /// <summary>
    /// Returns at once if berserk is already active. Each frame it holds timeScale at 0.3 or less.
    /// Because Time.deltaTime is scaled, the countdown runs slower in real time: a duration of 5
    /// takes about 16.7 real seconds.
    /// </summary>
    IEnumerator C_ItemBerserk()
    {
        if (isBerserk)
        {
            yield break;
        }

        isBerserk = true;
        item_powerBtn.gameObject.SetActive(false);

        dmgUpGO = (GameObject)Instantiate(dmgUpPrefab);
        dmgUpGO.GetComponent<FullScreenFX>().SetIntensity(0.5f);

        float duration = ArenaSetting.Instance.item_BerserkDuration;
        while (duration > 0.0f)
        {
            duration -= Time.deltaTime;
            
            if (Time.timeScale > 0.3f)
            {
                Time.timeScale = 0.3f;
            }
            yield return null;
        }

        BerserkEnd();
    }

    /// <summary>
    /// Restores normal time and fades out the overlay. GameOver also calls this if the round ends
    /// mid-berserk, after stopping C_ItemBerserk so it cannot end twice.
    /// </summary>
    void BerserkEnd()
    {
        Time.timeScale = 1.0f;
        dmgUpGO.GetComponent<FullScreenFX>().StartFading();
        item_powerBtn.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.4117647f);
        item_powerBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        isBerserk = false;
        item_powerBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Percentages of 0.1 or less mean no zoom. Above that, IndexZoom moves linearly from
    /// GunStats_ZoomMin toward GunStats_ZoomMax. The label shows 1 plus the truncated interpolated
    /// value divided by ten, so a value of 25 reads "3.5x".
    /// </summary>
    public void SetNextZoom(float percentage) {
        if (percentage > 0.1f)
        {
            gun.CurrentGun.IndexZoom = GlobalVar.GunStats_ZoomMin - percentage * (GlobalVar.GunStats_ZoomMin - GlobalVar.GunStats_ZoomMax); 
            gun.ZoomIn();
            zoomAmtLabel.text = (1.0f + (int)(GlobalVar.GunStats_ZoomMax + percentage * (GlobalVar.GunStats_ZoomMin - GlobalVar.GunStats_ZoomMax)) / 10.0f) + "x";
        }
        else {
            gun.ZoomOut();
            zoomAmtLabel.text = "1x";
        }
    }

    /// <summary>
    /// Raycasts up to 1000 units against layer mask 1, the Default layer. Damage is passed on only
    /// for a head hit: 1 normally, 0 when enemyNum is 1. The hitHead flag goes to gun.Shoot with
    /// it.
    /// </summary>
    void OnStartShoot() {
        Debug.Log("SHOOTaaa");
        Debug.Log("A");
        Vector3 center = FPSCamera.ScreenToWorldPoint(Vector2.zero);
        RaycastHit hitInfo;
        Physics.Raycast(center, FPSCamera.transform.forward, out hitInfo, 1000.0f, 1);
        Debug.Log("A");
        Debug.Log(center + " " + FPSCamera.transform.forward);
        int dmgToApply = 0;
        bool hitHead = false;
        if (hitInfo.collider != null) {
            ZombiePart part = hitInfo.collider.GetComponent<ZombiePart>();
            Debug.Log("HIT SOMETHING : " + hitInfo.collider.gameObject.name);
            if (part != null) {
                if (part.getPartHit() == ZOMBIE_PART.HEAD) {                    
                    hitHead = true;
                    if (enemyNum == 1)
                    {
                        dmgToApply = 0;
                    }
                    else
                    {
                        dmgToApply = 1;
                    }                    
                }
            }
        }

        gun.Shoot(dmgToApply, hitHead);
    }

    void OnReload() {
        gun.Reload();
    }

	/// <summary>
	/// Starts the round after a 0.01-second wait rather than inside Start.
	/// </summary>
	IEnumerator StartDelay() {
		yield return new WaitForSeconds(0.01f);
		PlayGame ();
	}

    /// <summary>
    /// Runs every frame. A new touch on a layer-5 UI collider fires the matching button once. A new
    /// touch anywhere else becomes the aiming finger, and only that finger's frame-to-frame
    /// movement in UI-camera world units drives aiming.
    /// </summary>
    IEnumerator C_PlayerControls()
    {   
        isTouchingEnv = false;
        justTouchedEnv = false;
        envTouch = new Touch();
        envPos = Vector3.zero;

        touchingEnvFingerID = -1;
        touchingZoomFingerID = -1;

        while (true)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.touches[i];
                Vector3 clickWorldPosition = uiCamera.camera.ScreenToWorldPoint(t.position);
                RaycastHit2D hitUI = Physics2D.Raycast(clickWorldPosition, Vector2.zero, 1000.0f, 1 << 5); // layer 5 is the UI layer
                
                // new touch
                if (t.phase == TouchPhase.Began)
                {
                    // hit UI
                    if (hitUI.collider != null)
                    {
                        if (hitUI.transform.GetComponent<tk2dUIItem>() == fireBtn)
                        {
                            OnStartShoot(); // single shoot
                        }
                        else if (hitUI.transform.GetComponent<tk2dUIItem>() == zoomBtn)
                        {
                            touchingZoomFingerID = t.fingerId;
                            zoomBtn.GetComponent<ButtonPresserSlider>().SetDraggingFingerID(touchingZoomFingerID);
                        }
                        else if (hitUI.transform.GetComponent<tk2dUIItem>() == reloadBtn)
                        {
                            OnReload();
                        }
                        else if (hitUI.transform.GetComponent<tk2dUIItem>() == item_healthBtn)
                        {
                            ItemRestoreHealth();                                                        
                        }
                        else if (hitUI.transform.GetComponent<tk2dUIItem>() == item_powerBtn)
                        {
                            ItemPowerUp();
                        }
                    }
                    // not hit UI
                    else
                    {
                        touchingEnvFingerID = t.fingerId;
                        isTouchingEnv = true;
                        // On the first frame only the reference position is set. This keeps the
                        // jump from the previous finger's position out of the aim.
                        justTouchedEnv = true;
                        envTouch = t;                        
                    }
                }
                // ended
                else if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
                {
                    if (t.fingerId == touchingEnvFingerID)
                    {
                        isTouchingEnv = false;
                    }
                }

                if (t.fingerId == touchingEnvFingerID)
                {
                    envPos = t.position;                    
                }
            }

            if (justTouchedEnv || justCompleteZoom > 0)
            {
                mousePosInWorld = uiCamera.camera.ScreenToWorldPoint(envPos);
                prevMousePosInWorld = mousePosInWorld;
                justCompleteZoom--;
            }
            else if (isTouchingEnv)
            {
                mousePosInWorld = uiCamera.camera.ScreenToWorldPoint(envPos);
                if (!zooming)
                {
                    // The delta is divided by 0.6 and then scaled by 0.01, so a 60-unit drag
                    // becomes an aim of 1.0.
                    diffPos = (mousePosInWorld - prevMousePosInWorld) / 0.6f;
                    // Aim through the FPS controller
                    playerController.Aim(new Vector2(diffPos.x, diffPos.y) * 0.01f);
                }
                prevMousePosInWorld = mousePosInWorld;
            }
            else
            {
                // With no aiming finger, the aim is zero every frame.
                playerController.Aim(Vector2.zero);
            }
            justTouchedEnv = false;
            yield return null;
        }
    }

    bool PressingUI()
    {
        Vector2 clickWorldPosition = uiCamera.camera.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hitUI = Physics2D.Raycast(clickWorldPosition, Vector2.zero, 1000.0f, 1 << 5); // layer 5 is the UI layer
        if (hitUI.collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Allows a 2-second grace period before failing. If the last enemy dies within it,
    /// OnZombieKilled stops this coroutine and wins instead.
    /// </summary>
    void OnAmmoDepleted() {
        StartCoroutine("MakeSureBeforeFail");                
    }

    /// <summary>
    /// Once enemyNum reaches zero, the timer and any pending failure are stopped, and Win calls
    /// GameOver after one second.
    /// </summary>
    void OnZombieKilled() {
        target.KillOffOne();
        enemyNum--;
        if (enemyNum <= 0) {
            StopCoroutine("MakeSureBeforeFail");
            StopCoroutine("C_PlayGame");
            StartCoroutine("Win");
        }
    }   

    public void SplatterBlood()
    {
        GameObject bloodToMake = bloodSplatterPrefabs[Random.Range(0, bloodSplatterPrefabs.Length)];
        GameObject bloodGo = (GameObject)Instantiate(bloodToMake);
        bloodGo.GetComponent<FullScreenFX>().SetIntensity(1.0f);
    }

    public void ShowHeadShot()
    {
        SoundManager.Instance.PlaySound("Headshot", 0.5f);
        headShotSprite.gameObject.SetActive(true);
        headShotSprite.GetComponent<Pulser>().Initialise();
    }

    public void AbandonMission()
    {
        mission.gameObject.SetActive(false);
        GameOver(true, true, false, false);
    }

    IEnumerator MakeSureBeforeFail() {
        yield return new WaitForSeconds(2.0f);
        GameOver(true, false, false, false);
    }

    IEnumerator Win() {
        yield return new WaitForSeconds(1.0f);
        GameOver(false, false, false, false);
    }

    IEnumerator GameOverAfterTime(bool fail) {
        yield return new WaitForSeconds(1.0f);
        GameOver(fail, false, false, false);
    }

    /// <summary>
    /// The gameover flag turns later calls into no-ops until C_PlayGame resets it. A win advances
    /// the mission, adds the reward and saves the remaining ammo. A fail resets to mission 1 and
    /// zeroes the wallet and saved ammo.
    /// </summary>
    public void GameOver(bool fail, bool abandoned, bool attacked, bool timeout) {
        if (gameover) {
            return;
        }

        if (!fail)
        {
            missionAccomplished = true;
        }
        gameover = true;

        int wallet = PlayerDetails.Instance.GetWalletAmt();
        GlobalVar.currentMissionNum = missionNum;

        if (isBerserk)
        {
            StopCoroutine("C_ItemBerserk");
            BerserkEnd();
        }

        int newMoney;
        
        if (fail)
        {
            PlayerDetails.Instance.SetMissionNum(1);
            // On a fail the stored wallet becomes 0, and wallet minus penalty is only reported
            // onward. Example: wallet 500 and penalty 268 save 0 and report 232.
            newMoney = wallet - penalty;
            PlayerDetails.Instance.SetWalletAmt(0);
            PlayerDetails.Instance.SetSavedAmmoNum(0);
        }
        else
        {
            PlayerDetails.Instance.SetMissionNum(missionNum + 1);
            newMoney = wallet + reward;
            PlayerDetails.Instance.SetWalletAmt(newMoney);
            PlayerDetails.Instance.SetSavedAmmoNum(ammoSys.GetTotalAmmoLeft());
        }

        PlayerDetails.Instance.SetMissionInitialised(false);

        StopCoroutine("MakeSureBeforeFail");
        StopCoroutine("C_PlayGame");
        StopCoroutine("C_PlayerControls");

        // gamePlaying is true only during a round, so the voice line and the result report run
        // once.
        if (gamePlaying)
        {
            gamePlaying = false;
            if (!fail)
            {
                SoundManager.Instance.PlaySound("VOICEWin" + Random.Range(1, 5), 1.0f);
            }
            else {
                
                if (abandoned)
                {
                    SoundManager.Instance.PlaySound("VOICEGameOver", 1.0f);
                }
                else {
                    SoundManager.Instance.PlaySound("VOICELose", 1.0f);
                }
            }
            

            if (!fail) {
                SocialController.Instance.GameOver(wallet, reward, newMoney, abandoned, attacked, timeout);
            }
            else {
                SocialController.Instance.GameOver(wallet, -penalty, newMoney, abandoned, attacked, timeout);
                Soomla.Store.Example.GameStore.Instance.GiveToken(newMoney);
            }
            System.GC.Collect();

        }
    }
}
