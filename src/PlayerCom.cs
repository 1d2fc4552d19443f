/*
 * Keeps the player's run state: the one player object, its start position, speed, distance, and
 * the coin and gem totals with an optional multiplier. Init finds the player object and sets
 * starting values; Reset restores the same values mid-game. Each frame GameCom calls
 * CountDistance, which advances two distances: mDistance for display, and mPureDis for stage
 * progress against mPureDisMax, which GameCom.LoadUnits sets. UpdateUserInfo refreshes the shared
 * login response from the server.
 */
using UnityEngine;
using LitJson;
using Melnolix;

public class PlayerCom : Melnolix.Common<PlayerCom>
{
    public enum Clr
    {
        Blue,
        Yellow,
        Green,
        White,
        Black,
        Red,
    };

    /// <summary>
    /// mPureDis grows with speed alone, and CurStageProgressGet divides it by mPureDisMax.
    /// </summary>
    public float mPureDis;
    public float mPureDisMax; 

    public float mDistance;
    public int mCoin;
    public int mGem;
    /// <summary>
    /// mCoin and mGem are the amounts gained per pickup; mCoinMax and mGemMax are the running
    /// totals the UI shows.
    /// </summary>
    public int mCoinMax;
    public int mGemMax;
    public float mEnergy;
    public float mEnergyReduce;

    public float mMulValue;
    public bool mbMultiply;

    public GameObject mCurPlayer;
    public float mDefaultSpeed = 10.0f;
    public float mSpeed = 10.0f;
    public float mSpeedMax = 100.0f;
    public int mLife = 1;
    public int mPlayerMax = 1;

    public Vector3 mPosStart = Vector3.zero;

    public int CoinMax
    {
        get { return mCoinMax; }
    }

    public int GemMax
    {
        get { return mGemMax; }
    }

    public int Distance
    {
        get { return (int)mDistance; }
    }

    public int ComboMax
    {
        get { return Item.ComboMaxGet(); }
    }

    public void Init()
    {
        mDistance = 0.0f;
        mCoin = 1;
        mGem = 1;
        mCoinMax = 0;
        mGemMax = 0;
        mEnergy = 1.0f;
        mEnergyReduce = 0.0f;
        mMulValue = 1.2f;
        mDefaultSpeed = 10.0f;
        mSpeed = mDefaultSpeed;
        mLife = 1;
        // y is -1000 in the parent's space. Unlike Reset, Init leaves mPureDis as it is.
        mPosStart = new Vector3(1.3f, -1000.0f, -9.5f);

        // GameObject.Find returns null if the object is missing, and later callers such as
        // GameCom.InitPlayers then throw.
        mCurPlayer = GameObject.Find("/PreCache/Player0");
    }

    public void Reset()
    {
        // Same values as Init, and mPureDis back to 0, but keeps the existing player object and
        // mPosStart, then moves the player back to that start.
        mDistance = 0.0f;
        mPureDis = 0.0f;
        mCoin = 1;
        mGem = 1;
        mCoinMax = 0;
        mGemMax = 0;
        mEnergy = 1.0f;
        mEnergyReduce = 0.0f;
        mMulValue = 1.2f;
        mDefaultSpeed = 10.0f;
        mSpeed = mDefaultSpeed;
        mLife = 1;

        SetPlayerBornPlace();
    }

    public GameObject GetPlayer(int index)
    {
        if (mCurPlayer != null)
        {
            return mCurPlayer;
        }
        else 
        {
            Melnolix.Log.Inst.Error(" mCurPlayer is null ");
            return null;
        }
    }

    public void ShowCurCar(bool flag)
    {
        // Toggles only when the state differs, so repeated calls with the same flag do nothing.
        GameObject curCar = CarManager.Inst.GetFocus();

        if (curCar != null && curCar.activeSelf != flag)
        {
            curCar.SetActive(flag);
        }
    }

    public GameObject GetCurPlayer()
    {
        if (mCurPlayer != null)
        {
            return mCurPlayer;
        }
        else 
        {
            Melnolix.Log.Inst.Error(" GetCurPlayer is null ");
            return null;
        }
    }


    public void SetPlayerBornPlace()
    {
        // Unity's object bool test also treats a destroyed player as absent.
        if(mCurPlayer)
        {
            mCurPlayer.transform.localPosition = mPosStart;
        }
    }

    public Vector3 GetCurPlayerWorldPos()
    {
        if (mCurPlayer != null)
        {
            return mCurPlayer.transform.position;
        }

        return Vector3.zero;
    }

    public Vector3 GetCurPlayerPos()
    {
        if (mCurPlayer != null)
        {
            return mCurPlayer.transform.localPosition;
        }

        return Vector3.zero;
    }

    public Vector3 GetBornPlace()
    {
        return mPosStart;
    }

    public float GetSpeed()
    {
        return mSpeed;
    }

    public void SetSpeed(float speed)
    {
        mSpeed = speed;
    }

    public float GetDefaultSpeed()
    {
        return mDefaultSpeed;
    }

    public void SetDefaultSpeed()
    {
        mSpeed = mDefaultSpeed;
    }

    public float CountSpeed(float deltatime)
    {
        return mSpeed;
    }

    /// <summary>
    /// Before PureDisMaxSet runs, mPureDisMax is 0 and float division gives Infinity, or NaN when
    /// mPureDis is also 0.
    /// </summary>
    public float CurStageProgressGet()
    {
        return mPureDis / mPureDisMax;
    }

    public void PureDisMaxSet(float dis)
    {
        mPureDisMax = dis;
    }

    /// <summary>
    /// mDistance gets a 1% bonus over mPureDis: at speed 10 and dt 0.02, mDistance grows by 0.202
    /// and mPureDis by 0.2. Returns the new running total.
    /// </summary>
    public float CountDistance(float dt)
    {
        float value = 1.0f;

        mDistance += mSpeed * (1.0f + value * 0.01f) * dt;

        mPureDis += mSpeed * dt;

        return mDistance;
    }

    /// <summary>
    /// With the multiplier on, the gain is truncated to int. mCoin 1 with mMulValue 1.2 still adds
    /// 1, while SetMultiplyTime(2) makes each coin add 2.
    /// </summary>
    public int CountCoin()
    {
        if (!mbMultiply)
        {
            mCoinMax += mCoin;
        }
        else 
        {
            mCoinMax += (int)(mCoin * mMulValue);
        }

        return mCoinMax;
    }

    public int CountGem()
    {
        if (!mbMultiply)
        {
            mGemMax += mGem;
        }
        else
        {
            mGemMax += (int)(mGem * mMulValue);
        }
        
        return mGemMax;
    }

    public void SetLife(int num = 0)
    {
        mLife = num;
    }

    public int GetLife()
    {
        return mLife;
    }

    public bool IsMultiply()
    {
        return mbMultiply;
    }

    public void SetMultiply(bool bMul)
    {
        mbMultiply = bMul;
    }

    /// <summary>
    /// Stores the factor that CountCoin and CountGem apply while the multiplier is on.
    /// </summary>
    public void SetMultiplyTime(float time)
    {
        mMulValue = time;
    }

    private string UrlFormat()
    {
        // Starts with '?', so it forms the whole query string for GetInfoAPI.
        return "?device_id=" + Melnolix.Common<Melnolix.Config>.Inst.SystemUID + "&platform=" + Melnolix.Common<Melnolix.Config>.Inst.Platform;
    }

    public void UpdateUserInfo()
    {
        // get user info
        string url = Melnolix.Common<Melnolix.Config>.Inst.GetInfoAPI + UrlFormat();

        HttpClient.Inst.GetRequest(url, AfterGetUserInfo);
    }

    private void MessageBoxClickOk()
    { }

    /// <summary>
    /// Code 200 replaces LoginCom's stored response and refreshes the UI. Code 201 shows the code
    /// in a message box whose OK callback does nothing here. Any other code is ignored.
    /// </summary>
    private void AfterGetUserInfo(WWW www)
    {
        if (www.error != null)
        {
            Log.Inst.Error("Http Request Error: " + www.error);
            Melnolix.Common<Melnolix.MessageBox>.Inst.Show(true, new MessageBox.OnClickOkCallBack(MessageBoxClickOk), www.error);
            return;
        }

        LoginCom.rspData rspdata = JsonMapper.ToObject<LoginCom.rspData>(www.text);

        if (rspdata.code == 200)
        {
            Melnolix.Common<Melnolix.LoginCom>.Inst.mRspData = rspdata;
            Melnolix.UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            Melnolix.UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);
        }
        else if (rspdata.code == 201)
        {
            Melnolix.Common<Melnolix.MessageBox>.Inst.Show(true, new MessageBox.OnClickOkCallBack(MessageBoxClickOk), "Code = " + rspdata.code.ToString());
        }
    }
}
