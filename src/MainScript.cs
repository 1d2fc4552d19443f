/*
 * Boots the game and drives its per-frame loop. Awake and Start register the static Instance, keep
 * the object across scene loads and apply the Cheat flag. Init then sets up the Common singletons
 * in a fixed order, builds the PatternProcess and resource manager, and starts the StartRacer
 * coroutine, which waits until AppCom is no longer paused before pointing the camera at the
 * player. Until Init has run, mPatProcess stays null and Update does nothing.
 */
using UnityEngine;
using System.Collections;
using Melnolix;

public class MainScript : MonoBehaviour {

    public static MainScript Instance;

    private bool mBackground = false;

    public bool Cheat = false;

    PatternProcess mPatProcess = null;
    ResourceMgr mResManger = null;

    public int platform = 1;
    public string version = "1.0.0";

    /// <summary>
    /// 在start之前执行
    /// 单例的初始化
    /// </summary>
    void Awake() {
		Instance = this;
	}
	// Use this for initialization
	void Start () {
        Instance = this;
        // Passing the component keeps its GameObject alive when a new scene loads, so Instance
        // stays valid across scenes.
        DontDestroyOnLoad(this);

        Common<DataPrefs>.Inst.Cheat(Cheat);

        Application.runInBackground = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	

        // Gated on mPatProcess, which only PatternInit sets, but the state check reads the static
        // PatternProcess.Inst. Distance and UI advance only in InitEnd or ReProcess and while
        // AppCom is not paused, so a paused game freezes the counters.
        if (mPatProcess != null)
        {
            // process enter process
            if (PatternProcess.Inst.CurState == PatternProcess.ProcState.InitEnd || 
                PatternProcess.Inst.CurState == PatternProcess.ProcState.ReProcess)
            {
                if (!Melnolix.Common<Melnolix.AppCom>.Inst.IsPause())
                {
                    Common<GameCom>.Inst.CountDistance(Time.deltaTime);
                    Common<GameCom>.Inst.CountSpeed(Time.deltaTime);

                    Common<UIManager>.Inst.SetScoreText(Common<PlayerCom>.Inst.CoinMax);
                    Common<UIManager>.Inst.SetScoreRedText(Common<PlayerCom>.Inst.GemMax);
                    Common<UIManager>.Inst.SetDistanceText(Common<PlayerCom>.Inst.Distance);
                }
            }
        }
    }

	void OnApplicationPause(){
		// mBackground only records that the app went to the background while AppCom was already
		// paused; OnApplicationFocus clears it again.
		if(Common<AppCom>.Inst.IsPause())
		{
			mBackground = true;
		}
	}

	void OnApplicationFocus(){
		if(mBackground)
		{
			mBackground = false;
		}
	}

    private void ResMgrInit()
    {
        GameObject gos = GameObject.Find("/GameSingleton/0_Mgr/ResourceMgr");

        // Looked up once, and later calls reuse the cached component. If the ResourceMgr object is
        // missing, gos is null and GetComponent throws.
        if (mResManger == null)
        {
            mResManger = gos.GetComponent<ResourceMgr>();
        }

        Common<GameCom>.Inst.ResMgrInit(mResManger);
    }

    private void PatternInit()
    {
        mPatProcess = this.gameObject.GetComponent<PatternProcess>();

        if (mPatProcess == null)
        {
            mPatProcess = this.gameObject.AddComponent<PatternProcess>();
        }

        mPatProcess.Init();
    }

    public void Init()
    {
        Common<Config>.Inst.Platform = this.platform;
        Common<Config>.Inst.verSion = this.version;
        Common<GameCom>.Inst.SomePlayerPrefs();
        // PlayerCom.Init must come before GameCom.Init, whose InitPlayers moves the player object
        // that PlayerCom.Init finds. GameCom.Init also pauses AppCom, which holds StartRacer in
        // its first loop.
        Common<PlayerCom>.Inst.Init();
        Common<EnergyMgr>.Inst.Init();
        Common<GameCom>.Inst.Init();
        Common<UIManager>.Inst.Init();
        this.PatternInit();
        ResMgrInit();
        Common<DataPrefs>.Inst.Init();
        Common<DataPrefs>.Inst.CheckDailyFirstLogin();

        StartCoroutine(StartRacer());
    }

    IEnumerator StartRacer()
    {
        while (Common<AppCom>.Inst.IsPause())
        {
            yield return 0;
        }

        GameObject tmpMainCam = GameObject.Find("/CameraRoot/Main Camera");

        CameraFollow cameraFollow = tmpMainCam.GetComponent<CameraFollow>();

        if (cameraFollow == null)
        {
            // Adds CameraFollow if the camera lacks one. After the one-frame yield, SetCameraFol
            // reaches the follower through CameraFollow.Inst rather than through this local
            // reference.
            cameraFollow = tmpMainCam.AddComponent<CameraFollow>();
        }

        yield return 0;

        Melnolix.Common<GameCom>.Inst.SetCameraFol(Common<GameCom>.Inst.GetCurPlayer());
    }
}
