/*
 * Connects game flow to the Common<DllImport> wrapper and turns its string messages into game
 * effects. Start publishes the static instance and calls DHSDKInit. doPay checks the network and
 * then either asks for login or pays, and Login records the login and pays the stored type. Pay
 * credits coins from a CostPrice row, saves and fires UPDATEDATA, while PlayAdvDone grants ad
 * rewards by type. Update tests the network every 30 seconds and fires NETWORK or NETWORKERROR.
 */
using Melnolix;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class DllImportMgr : MonoBehaviour {

    private float mCheckTime ;
    /// <summary>
    /// Assigned in Start, not Awake, so it is still null for scripts that read it during their own
    /// Awake.
    /// </summary>
    public static DllImportMgr Inst;

    private float checkNet = 30.0f;

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
        Inst = this;
        Co_OBVINORInit();
	}

    /// <summary>
    /// Holds the type passed to doPay so that Login can complete that same payment once the login
    /// flag is set.
    /// </summary>
    SmartInt curpayType = 0;

    public void doPay( int payType )
    {
        curpayType = payType;

        if (!Utility.CheckNetWork())
        {
            Common<MessageBox>.Inst.Show(true, null, "NetWork Error!!");
            return;
        }

        if (!Common<Config>.Inst.bDHSDKLogin)
        {
            Common<DllImport>.Inst.Login();
        }
        else
        {
            Common<DllImport>.Inst.Pay(payType);
        }
    }

    private void Co_OBVINORInit()
    {
        Common<DllImport>.Inst.DHSDKInit();
    }

    public void OBVINORInit( string msg)
    {
        Common<Config>.Inst.bDHSDKInit = true;
    }

    public void Login( string msg)
    {
        Common<Config>.Inst.bDHSDKLogin = true;
        Common<DllImport>.Inst.Pay(curpayType);
    }

    void LoginFailCallBack()
    {
        Application.Quit();
    }

    public void LoginFail( string msg )
    {
        Common<MessageBox>.Inst.Show(true, LoginFailCallBack, "Login Failed !! Click to Quit!!");
    }

    IEnumerator UpdateCoinAfterSometime()
    {
        yield return new WaitForSeconds(3.0f);
        UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
    }

    public void Pay( string msg )
    {
        // The message is an offset into CostPrice: "0" looks up item 6 and "2" looks up item 8. A
        // non-numeric message makes int.Parse throw before any coins change.
        int index = 6 + int.Parse(msg);

        PriceUnit pu = CostPriceManager.Inst.GetItem(index);  
        var pd = Common<LoginCom>.Inst.RspData.pdata;
        // Both the spendable balance and the SumCoin total grow by the row's NUM.
        pd.curCoin = pd.curCoin + pu.NUM;
        Common<LoginCom>.Inst.RspData.pdata.SumCoin += pu.NUM;

        Common<DataPrefs>.Inst.SaveData();
        UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
    }

    void PayFailCallBack()
    {

    }

    public void PayFailed(string msg)
    {
        Common<MessageBox>.Inst.Show(true,PayFailCallBack,"Pay Failed ! please retry");
    }

    public void PlayAdvDone(string msg)
    {
        int advType = int.Parse(msg);

        // Only types 0 and 1 do anything. For type 1, a race result that is neither Win nor Lose
        // shows nothing.
        switch (advType)
        {
            case 0:
                Common<MessageBox>.Inst.Show(true, null, "Get 30 Gem ! Congratulations.");
                Common<HomeWnd>.Inst.ResetCalmDown();
                Common<AdvCom>.Inst.SingleHomeAdv();
                break;
            case 1:
                if (Common<GameCom>.Inst.raceRet == RaceResult.Lose)
                {
                    Common<MessageBox>.Inst.Show(true, null, "Get Double Reward ! Congratulations.");
                    Common<EndWnd>.Inst.ClickReset();
                    Common<AdvCom>.Inst.SingleEndAdvDoubel();
                }
                else if (Common<GameCom>.Inst.raceRet == RaceResult.Win)
                {
                    Common<MessageBox>.Inst.Show(true, null, "Get 200 Coin ! Congratulations.");
                    Common<EndWnd>.Inst.ClickReset();
                    Common<AdvCom>.Inst.SingleEndAdv();
                }
                break;
        }
    }

    public void PlayAdvFailed(string msg)
    {
        Common<MessageBox>.Inst.Show(true, null, "Ad Get Failed!");
    }

    public void DidSet(string uid)
    {
        Common<Config>.Inst.SystemUID = uid;
        Log.Inst.Info(" Config.Inst.SystemUID = " + Common<Config>.Inst.SystemUID);
        Log.Inst.Info(" SystemInfo.deviceUniqueIdentifier = " + SystemInfo.deviceUniqueIdentifier);
    }

  
	// Update is called once per frame
    void Update()
    {
        mCheckTime += Time.deltaTime;

        // The timer resets to zero instead of carrying the overshoot, so at 60 fps a check lands
        // roughly every 1800 frames.
        if (mCheckTime > checkNet)
        {
            mCheckTime = 0.0f;

            if (Utility.CheckNetWork())
            {
                UIEvent.Inst.FireEvent(EventCom.EVENT_ID.NETWORK, EventCom.WND_ID.MAX);
            }
            else
                UIEvent.Inst.FireEvent(EventCom.EVENT_ID.NETWORKERROR, EventCom.WND_ID.MAX);
        }
    }
}
