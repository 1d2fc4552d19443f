/*
 * Fills the end-of-race results window. Init finds each control named in STR_GONAME under the
 * EndWnd object, keeps the Text components in fields, and wires the advert, restart and home
 * buttons. ValidateUI copies the race totals from PlayerCom and CarAI into the labels and calls
 * TotalScoreSet, which computes the score and reports the finished match. The advert button
 * depends on two flags: mbNetWork, set by UpdateAdv, and mbClickOnce, which ClickReset sets and
 * Show clears while the network is up.
 */
namespace Melnolix
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class EndWnd : Common<EndWnd>
    {
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Order must match the GONAME values, because every lookup goes through STR_GONAME[(int)
        /// GONAME.X].
        /// </summary>
        public string[] STR_GONAME = new string[] { "TxtCoin", "TxtGem", "StarIcon", "RankIcon", "BtnAdv", "BtnShare", "BtnHome", "BtnReStart", "DISTANCE", "GOLD", "GEM", "COMBO", "ENERMY", "TOTALSCORE" };
        private GameObject goEndWnd;
        private Text mTopCoin;
        private Text mTopGem;
        private Text mDistance;
        private Text mGOLD;
        private Text mGEM;
        private Text mCombo;
        private Text mEnermy;
        private Text mTotalScore;
        private GameObject goUI3DCamera;
        /// <summary>
        /// Network state last passed to UpdateAdv. It is false until then, so advert clicks show
        /// the error message.
        /// </summary>
        private bool mbNetWork;
        /// <summary>
        /// Set by ClickReset. While it is true and the network is up, advert clicks do nothing
        /// until Show clears it.
        /// </summary>
        private bool mbClickOnce;

        private void EventRegister()
        {
            UIEvent.Inst.RegClick(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnAdv]], new UIEvent.OnClickCallBack(this.OnClickBtnAdv));
            UIEvent.Inst.RegClick(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnReStart]], new UIEvent.OnClickCallBack(this.OnClickBtnReStart));
            UIEvent.Inst.RegClick(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnHome]], new UIEvent.OnClickCallBack(this.OnClickBtnHome));
        }

        public void Init()
        {
            GameObject target = GameObject.Find("/GameSingleton");
            this.goEndWnd = Utility.Control("EndWnd", target);
            this.mGoDic.Add("EndWnd", this.goEndWnd);
            // A separate camera found by absolute path. It starts inactive and is switched on and
            // off together with the window in Show.
            GameObject ui3DCamera = GameObject.Find("/CameraRoot/EndWndUI3DCam");
            this.mGoDic.Add("UI3DCamera", ui3DCamera);
            this.mGoDic["UI3DCamera"].SetActive(false);
            int length = this.STR_GONAME.Length;
            for (int i = 0; i < length; i++)
            {
                GameObject control = Utility.Control(this.STR_GONAME[i], this.goEndWnd);
                this.mGoDic.Add(this.STR_GONAME[i], control);
            }
            // Caching the Text components lets the setters and ValidateUI write labels without
            // dictionary lookups.
            this.mTopCoin = this.mGoDic[this.STR_GONAME[(int) GONAME.TxtCoin]].GetComponent<Text>();
            this.mTopGem = this.mGoDic[this.STR_GONAME[(int) GONAME.TxtGem]].GetComponent<Text>();
            this.mDistance = this.mGoDic[this.STR_GONAME[(int) GONAME.DISTANCE]].GetComponent<Text>();
            this.mGOLD = this.mGoDic[this.STR_GONAME[(int) GONAME.GOLD]].GetComponent<Text>();
            this.mGEM = this.mGoDic[this.STR_GONAME[(int) GONAME.GEM]].GetComponent<Text>();
            this.mCombo = this.mGoDic[this.STR_GONAME[(int) GONAME.COMBO]].GetComponent<Text>();
            this.mEnermy = this.mGoDic[this.STR_GONAME[(int) GONAME.ENERMY]].GetComponent<Text>();
            this.mTotalScore = this.mGoDic[this.STR_GONAME[(int) GONAME.TOTALSCORE]].GetComponent<Text>();
            this.EventRegister();
        }

        /// <summary>
        /// Without a network, shows an error. With a network and no advert used yet, asks for
        /// advert 1. This handler does not set mbClickOnce; ClickReset does.
        /// </summary>
        private void OnClickBtnAdv(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            if (!this.mbNetWork)
            {
                Common<MessageBox>.Inst.Show(true, null, "NetWork Error!!");
            }
            else if (!this.mbClickOnce)
            {
                Common<DllImport>.Inst.PlayAdv(1);
            }
        }

        private void OnClickBtnHome(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            this.Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.HOMEGAME, EventCom.WND_ID.END_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        /// <summary>
        /// The car is refocused before RESTARTGAME fires, and then the start window opens.
        /// </summary>
        private void OnClickBtnReStart(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            this.Show(false);
            CarManager.Inst.SetFocus();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.RESTARTGAME, EventCom.WND_ID.END_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.START_WND);
        }

        public void ClickReset()
        {
            this.mbClickOnce = true;
            Utility.SetBtnGray(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnAdv]], this.mbClickOnce);
        }

        /// <summary>
        /// Each setter writes its number to one label. The default of 0 shows "0".
        /// </summary>
        public void ComboMaxSet(int combo = 0)
        {
            this.mCombo.text = combo.ToString();
        }

        public void DistanceSet(int dis = 0)
        {
            this.mDistance.text = dis.ToString();
        }

        public void EnermySet(int enermy = 0)
        {
            this.mEnermy.text = enermy.ToString();
        }

        public void GEMSet(int gem = 0)
        {
            this.mGEM.text = gem.ToString();
        }

        public void GOLDSet(int gold = 0)
        {
            this.mGOLD.text = gold.ToString();
        }

        /// <summary>
        /// The camera is toggled only when its state differs. The advert button is re-enabled on
        /// each showing only while the network is up; otherwise it keeps the grey that UpdateAdv
        /// set.
        /// </summary>
        public void Show(bool flag)
        {
            Utility.Show(this.goEndWnd, flag);
            if (this.mGoDic["UI3DCamera"].activeSelf != flag)
            {
                this.mGoDic["UI3DCamera"].SetActive(flag);
            }
            if (flag && this.mbNetWork)
            {
                this.mbClickOnce = false;
                Utility.SetBtnGray(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnAdv]], this.mbClickOnce);
            }
        }

        public void TopCoinSet(int coin = 0)
        {
            this.mTopCoin.text = coin.ToString();
        }

        public void TopGemSet(int gem = 0)
        {
            this.mTopGem.text = gem.ToString();
        }

        /// <summary>
        /// The parameter is overwritten before use. The score is rebuilt from the race totals, and
        /// then the match is reported and the level is marked finished in every race mode.
        /// </summary>
        public void TotalScoreSet(int score = 0)
        {
            float distance = Common<PlayerCom>.Inst.Distance;
            int coinMax = Common<PlayerCom>.Inst.CoinMax;
            int gemMax = Common<PlayerCom>.Inst.GemMax;
            int comboMax = Common<PlayerCom>.Inst.ComboMax;
            int attCount = CarAI.Inst.AttCount;
            // Weights: 50 per coin or gem, 100 per combo, 450 per attack. Example: distance
            // 1234.7, 10 coins, 2 gems, combo 3 and 1 attack give 2584.7, which the cast truncates
            // to 2584.
            score = (int) (distance + coinMax * 50 + gemMax * 50 + comboMax * 100 + attCount * 450);
            this.mTotalScore.text = score.ToString();
            int curLevel = Common<GameCom>.Inst.GetCurLevel();
            // Only story races report stage progress; other modes send 0.
            if (Common<GameCom>.Inst.raceMode == RaceMode.Story)
            {
                float stageProgress = Common<PlayerCom>.Inst.CurStageProgressGet();
                Common<EndCom>.Inst.SingleMatch(curLevel, coinMax, gemMax, comboMax, attCount, distance, score, stageProgress);
            }
            else
            {
                Common<EndCom>.Inst.SingleMatch(curLevel, coinMax, gemMax, comboMax, attCount, distance, score, 0f);
            }
            Common<DllImport>.Inst.FinishLevel(curLevel);
        }

        /// <summary>
        /// Acts only when the state changes. Going offline greys the advert button right away;
        /// coming back online leaves it grey until the next Show.
        /// </summary>
        public void UpdateAdv(bool bOk)
        {
            if (this.mbNetWork != bOk)
            {
                this.mbNetWork = bOk;
                if (!this.mbNetWork)
                {
                    Utility.SetBtnGray(this.mGoDic[this.STR_GONAME[(int) GONAME.BtnAdv]], true);
                }
            }
        }

        public void UpdateData()
        {
            this.mTopCoin.text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            this.mTopGem.text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        /// <summary>
        /// Distance is printed as a float. After the score is reported, the car is unfocused.
        /// </summary>
        public void ValidateUI()
        {
            this.mDistance.text = Common<PlayerCom>.Inst.Distance.ToString();
            this.mGOLD.text = Common<PlayerCom>.Inst.CoinMax.ToString();
            this.mGEM.text = Common<PlayerCom>.Inst.GemMax.ToString();
            this.mCombo.text = Common<PlayerCom>.Inst.ComboMax.ToString();
            this.mEnermy.text = CarAI.Inst.AttCount.ToString();
            this.TotalScoreSet(0);
            CarManager.Inst.SetUnFocus();
        }

        public enum GONAME
        {
            TxtCoin = 0,
            TxtGem = 1,
            StarIcon = 2,
            RankIcon = 3,
            BtnAdv = 4,
            BtnShare = 5,
            BtnHome = 6,
            BtnReStart = 7,
            DISTANCE = 8,
            GOLD = 9,
            GEM = 10,
            COMBO = 11,
            ENERMY = 12,
            TOTALSCORE = 13
        }
    }
}
