/*
 * Shows the player's achievements: per-car, per-stage and per-stage perfect icons with lock
 * overlays, plus best records and lifetime totals. Init finds the fixed controls, then ScrollRect
 * builds one entry per catalog car and per level from CarCostManager and LevelInfoManager counts,
 * and DataInit caches the record labels. UpdateData copies totals and stage progress from
 * LoginCom's player data, and UpdateUnLock redraws the three icon rows from that data; both expect
 * Init to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Melnolix
{
    public class PrizeWnd : Common<PrizeWnd>
    {
        private GameObject goPrizeWnd;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();


        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            goPrizeWnd = Utility.Control("PrizeWnd", gameSingleton);
            mGoDic.Add("PrizeWnd", goPrizeWnd);

            GameObject btnRank = Utility.Control("BtnRank", goPrizeWnd);
            GameObject btnClose = Utility.Control("BtnClose", goPrizeWnd);
            mGoDic.Add("BtnRank", btnRank);
            mGoDic.Add("BtnClose", btnClose);

            GameObject CoinIcon = Utility.Control("CoinIcon", goPrizeWnd);
            GameObject GemIcon = Utility.Control("GemIcon", goPrizeWnd);
            mGoDic.Add("CoinIcon", CoinIcon);
            mGoDic.Add("GemIcon", GemIcon);
            GameObject TxtCoin = Utility.Control("TxtCoin", CoinIcon);
            GameObject TxtGem = Utility.Control("TxtGem", GemIcon);
            mGoDic.Add("TxtCoin", TxtCoin);
            mGoDic.Add("TxtGem", TxtGem);

            GameObject lvpProcess = Utility.Control("LvProgress", goPrizeWnd);
            mGoDic.Add("LvProgress", lvpProcess);

            UIEvent.Inst.RegClick(mGoDic["BtnRank"], OnClickBtnRank);
            UIEvent.Inst.RegClick(mGoDic["BtnClose"], OnClickBtnClose);
            ScrollRect();
            DataInit();
        }

        /// <summary>
        /// These lists are filled in catalog order, so list index i matches player data index i and
        /// control number i + 1.
        /// </summary>
        private List<RawImage> mLstCarImg = new List<RawImage>();
        private List<RawImage> mLstStageImg = new List<RawImage>();
        private List<RawImage> mLstPerfectImg = new List<RawImage>();
        /// <summary>
        /// Control names are built by plain concatenation with no padding: car 3 is Car3, stage 1
        /// is Stage01 and stage 12 is Stage012. Each icon's own Lock child is stored under CarLock,
        /// StageLock or PerfectLock plus the number.
        /// </summary>
        private void ScrollRect()
        {
            int len = Singleton<CarCostManager>.Inst.GetAllItem().Length;
            // The loop runs from 1 so names and keys start at 1.
            for (int i = 1; i <= len; i++)
            {
                GameObject carIcon = Utility.Control("Car"+i.ToString(), goPrizeWnd);
                mGoDic.Add("Car"+i.ToString(), carIcon);
                GameObject carLock = Utility.Control("Lock", carIcon);
                mGoDic.Add("CarLock"+i.ToString(), carLock);

                // The RawImage is kept so UnLockCar can swap textures without another lookup.
                RawImage img = carIcon.GetComponent<RawImage>();

                mLstCarImg.Add(img);
            }

            len = Singleton<LevelInfoManager>.Inst.GetAllItem().Length;
            for (int i = 1; i <= len; i++)
            {
                GameObject stageIcon = Utility.Control("Stage0"+i.ToString(), goPrizeWnd);
                GameObject perfectIcon = Utility.Control("Perfect0"+i.ToString(), goPrizeWnd);
                mGoDic.Add("Stage0"+i.ToString(), stageIcon);
                mGoDic.Add("Perfect0"+i.ToString(), perfectIcon);

                GameObject stageLock = Utility.Control("Lock", stageIcon);
                GameObject perfectLock = Utility.Control("Lock", perfectIcon);
                mGoDic.Add("StageLock"+i.ToString(), stageLock);
                mGoDic.Add("PerfectLock" + i.ToString(), perfectLock);

                RawImage imgStage = stageIcon.GetComponent<RawImage>();
                RawImage imgPerfect = perfectIcon.GetComponent<RawImage>();

                mLstStageImg.Add(imgStage);
                mLstPerfectImg.Add(imgPerfect);
            }
        }

        /// <summary>
        /// Record labels cached by DataInit; UpdateData writes into them.
        /// </summary>
        private Text mBestScore, mBestDis, mBestCombo, mEarCoin, mEarGem, mEnermySum;
        private void DataInit()
        {
            GameObject goBestScore = Utility.Control("SCORE", goPrizeWnd);
            GameObject goBestDis = Utility.Control("DISTANCE", goPrizeWnd);
            GameObject goBestEnermy = Utility.Control("ENERMY", goPrizeWnd);
            GameObject goBestCombo = Utility.Control("COMBO", goPrizeWnd);
            GameObject goEarCoin = Utility.Control("COIN", goPrizeWnd);
            GameObject goEarGem = Utility.Control("GEM", goPrizeWnd);
            mBestScore = goBestScore.GetComponent<Text>();
            mBestDis = goBestDis.GetComponent<Text>();
            mBestCombo = goBestCombo.GetComponent<Text>();
            mEarCoin = goEarCoin.GetComponent<Text>();
            mEarGem = goEarGem.GetComponent<Text>();
            mEnermySum = goBestEnermy.GetComponent<Text>();
        }

        private void OnClickBtnRank(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
        }

        /// <summary>
        /// Closing hides this window and asks UIEvent to reopen the home window.
        /// </summary>
        private void OnClickBtnClose(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        public void UpdateData()
        {
            mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
            // StageProc is passed to setPercent unchanged.
            mGoDic["LvProgress"].GetComponent<ProgressBar>().setPercent(Common<LoginCom>.Inst.RspData.pdata.StageProc);
            mBestScore.text = Common<LoginCom>.Inst.RspData.pdata.BestScore.ToString();
            mBestDis.text = Common<LoginCom>.Inst.RspData.pdata.BestDis.ToString();
            mBestCombo.text = Common<LoginCom>.Inst.RspData.pdata.BestCombo.ToString();
            mEarCoin.text = Common<LoginCom>.Inst.RspData.pdata.SumCoin.ToString();
            mEarGem.text = Common<LoginCom>.Inst.RspData.pdata.SumGem.ToString();
            mEnermySum.text = Common<LoginCom>.Inst.RspData.pdata.SumEnermy.ToString();
        }

        /// <summary>
        /// Redraws cars, stages and perfect marks in that order; each reads the player data on its
        /// own.
        /// </summary>
        public void UpdateUnLock()
        {
            UnLockCar();
            UnLockStage();
            UnLockPerfect();
        }

        /// <summary>
        /// The player's car list must be no longer than the catalog count used in ScrollRect, since
        /// each index needs its CarLock key and list entry.
        /// </summary>
        public void UnLockCar()
        {
            int len = Common<LoginCom>.Inst.RspData.pdata.cars.Length;
            for (int i = 0; i < len; ++i)
            {
                bool unlock = Common<LoginCom>.Inst.RspData.pdata.cars[i].unlock;
                mGoDic["CarLock" + (i + 1).ToString()].SetActive(!unlock);

                // Unlocked cars show their own icon from CarManager at index i, with the overlay
                // hidden.
                if (unlock)
                {
                    RawImage refImg = mLstCarImg[i];
                    refImg.texture = CarManager.Inst.CarIconGet(i);
                }
                else 
                {
                    // Locked cars share gray icons, one per group of four by integer division: i =
                    // 0 to 3 gives 12, i = 5 gives 5 / 4 + 12 = 13.
                    int indGray = i / 4 + 12;
                    RawImage refImg = mLstCarImg[i];
                    refImg.texture = CarManager.Inst.CarIconGet(indGray);
                }
            }
        }

        /// <summary>
        /// Toggles each stage's lock overlay from the unlock flag; the icon from LevelInfoManager's
        /// ICon is set either way, so only the overlay tells locked from unlocked.
        /// </summary>
        public void UnLockStage()
        {
            int len = Common<LoginCom>.Inst.RspData.pdata.stages.Length;
            for (int i = 0; i < len; ++i)
            {
                bool unlockStage = Common<LoginCom>.Inst.RspData.pdata.stages[i].unlock;
                mGoDic["StageLock" + (i + 1).ToString()].SetActive(!unlockStage);

                InfoUnit iu = Singleton<LevelInfoManager>.Inst.GetItem(i + 1);

                RawImage rfImg = mLstStageImg[i];
                rfImg.texture = ResourceMgr.Inst.StageIconGet(iu.ICon);
            }
        }

        /// <summary>
        /// A stage counts as perfect when its saved score reaches the level's Perfect target: score
        /// 1000 with target 1000 hides the overlay, 999 leaves it on. The icon is the same stage
        /// icon used by UnLockStage.
        /// </summary>
        public void UnLockPerfect()
        {
            int len = Common<LoginCom>.Inst.RspData.pdata.stages.Length;
            for (int i = 0; i < len; ++i)
            {
                int score = Common<LoginCom>.Inst.RspData.pdata.stages[i].score;
                int target = Singleton<LevelInfoManager>.Inst.GetItem(i + 1).Perfect;
                bool perfect = score >= target;

                mGoDic["PerfectLock" + (i + 1).ToString()].SetActive(!perfect);

                InfoUnit iu = Singleton<LevelInfoManager>.Inst.GetItem(i + 1);

                RawImage rfImg = mLstPerfectImg[i];
                rfImg.texture = ResourceMgr.Inst.StageIconGet(iu.ICon);
            }
        }

        public void Show(bool bShow)
        {
            Utility.Show(goPrizeWnd, bShow);
        }
    }
}
