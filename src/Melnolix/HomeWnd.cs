/*
 * Runs the home screen: it caches its controls by name, lets the player swipe through cars, and
 * routes each button to a click sound, a check and then an action or a window switch through
 * UIEvent. mCurIndex is the selected car, zero-based into LoginCom's car list and plus one for
 * CarCostManager items. Init must run first because every other method reads controls from mGoDic.
 * Show sets mbShow, which gates swipes, and ShowUnLock sets mbLock, which gates Start and
 * Challenge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Melnolix
{
    public class HomeWnd : Common<HomeWnd>
    {
        private GameObject goHomeWnd;
        private UIInput mUIInput;
        private CalmDownAdv mCD;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();

        public HomeWnd()
        {
        }
        private Vector3 mvGridSrc;
        private float mMargin;
        /// <summary>
        /// True while the window is shown; MoveLeft and MoveRight do nothing while it is false, so
        /// swipes on a hidden window don't change the selection.
        /// </summary>
        private bool mbShow = false;
        private bool mbLock = false;
        /// <summary>
        /// Zero-based position of the selected car; for example 2 reads cars[2] from player data
        /// and item 3 from CarCostManager.
        /// </summary>
        private int mCurIndex = 0;
        /// <summary>
        /// Starts false, so the advert button reports a network error until UpdateAdv(true) has
        /// been called.
        /// </summary>
        private bool mbNetWork;

        /// <summary>
        /// Resolves each control by name with Utility.Control, stores it in mGoDic, then wires
        /// swipes and clicks. A second call throws, since Dictionary.Add rejects duplicate keys.
        /// </summary>
        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            GameObject ui3Dcam = GameObject.Find("/CameraRoot/HomeWndUI3DCam");
            mGoDic.Add("UI3DCamera", ui3Dcam);
            mGoDic["UI3DCamera"].SetActive(false);

            goHomeWnd = Utility.Control("HomeWnd", gameSingleton);
            mGoDic.Add("HomeWnd", goHomeWnd);
            GameObject headRoot = Utility.Control("HeadRoot", goHomeWnd);
            mGoDic.Add("HeadRoot", headRoot);

            GameObject btnChallenge = Utility.Control("BtnChallenge", goHomeWnd);
            GameObject btnStart = Utility.Control("BtnStart", goHomeWnd);
            GameObject btnStore = Utility.Control("BtnStore", goHomeWnd);
            mGoDic.Add("BtnChallenge", btnChallenge);
            mGoDic.Add("BtnStart", btnStart);
            mGoDic.Add("BtnStore", btnStore);

            GameObject CoinIcon = Utility.Control("CoinIcon", goHomeWnd);
            GameObject GemIcon = Utility.Control("GemIcon", goHomeWnd);
            mGoDic.Add("CoinIcon", CoinIcon);
            mGoDic.Add("GemIcon", GemIcon);
            GameObject TxtCoin = Utility.Control("TxtCoin", CoinIcon);
            GameObject TxtGem = Utility.Control("TxtGem", GemIcon);
            mGoDic.Add("TxtCoin", TxtCoin);
            mGoDic.Add("TxtGem", TxtGem);

            GameObject btnPrize = Utility.Control("PrizeIcon", goHomeWnd);
            GameObject btnOption = Utility.Control("OptIcon", goHomeWnd);
            GameObject btnAdv = Utility.Control("GetGem", goHomeWnd);
            mGoDic.Add("PrizeIcon", btnPrize);
            mGoDic.Add("OptIcon", btnOption);
            mGoDic.Add("GetGem", btnAdv);

            GameObject btnBuy = Utility.Control("BtnBuy", goHomeWnd);
            mGoDic.Add("BtnBuy", btnBuy);
            GameObject txtPrice = Utility.Control("Price", goHomeWnd);
            mGoDic.Add("Price", txtPrice);
            GameObject txtCarName = Utility.Control("CarName", goHomeWnd);
            mGoDic.Add("CarName", txtCarName);

            GameObject goLock = Utility.Control("Lock", goHomeWnd);
            mGoDic.Add("Lock", goLock);

            mUIInput = goHomeWnd.GetComponent<UIInput>();
            mUIInput.MoveLeftCallBack = MoveLeft;
            mUIInput.MoveRightCallBack = MoveRight;

            EventRegister();
            DataInit();
        }

        /// <summary>
        /// Sets the starting view for the first car, mCurIndex 0 and catalog item 1, treating it as
        /// unlocked without reading player data.
        /// </summary>
        private void DataInit()
        {
            mCD = mGoDic["GetGem"].GetComponent<CalmDownAdv>();

            Text txtCarName = mGoDic["CarName"].GetComponent<Text>();
            CarUnit carItem = Singleton<CarCostManager>.Inst.GetItem(1);
            txtCarName.text = carItem.Name;

            ShowUnLock(true);
        }

        private void MoveLeft()
        {
            if (!mbShow) return;

            // CarManager returns the new index, and the label, price and lock state are rebuilt
            // from it.
            mCurIndex = CarManager.Inst.MoveLeft();

            Text txtCarName = mGoDic["CarName"].GetComponent<Text>();
            CarUnit carItem = Singleton<CarCostManager>.Inst.GetItem(mCurIndex + 1);
            txtCarName.text = carItem.Name;

            bool unlock = Common<LoginCom>.Inst.RspData.pdata.cars[mCurIndex].unlock;

            ShowUnLock(unlock);
        }

        private void MoveRight()
        {
            if (!mbShow) return;

            mCurIndex = CarManager.Inst.MoveRight();

            Text txtCarName = mGoDic["CarName"].GetComponent<Text>();
            CarUnit carItem = Singleton<CarCostManager>.Inst.GetItem(mCurIndex + 1);
            txtCarName.text = carItem.Name;

            bool unlock = Common<LoginCom>.Inst.RspData.pdata.cars[mCurIndex].unlock;

            ShowUnLock(unlock);
        }

        private void EventRegister()
        {
            UIEvent.Inst.RegClick(mGoDic["BtnStart"], OnClickBtnStart);
            UIEvent.Inst.RegClick(mGoDic["BtnChallenge"], OnClickBtnChallenge);
            UIEvent.Inst.RegClick(mGoDic["BtnStore"], OnClickBtnStore);

            UIEvent.Inst.RegClick(mGoDic["PrizeIcon"], OnClickBtnPrize);
            UIEvent.Inst.RegClick(mGoDic["OptIcon"], OnClickBtnOption);
            UIEvent.Inst.RegClick(mGoDic["GetGem"], OnClickBtnPlayAdv);

            UIEvent.Inst.RegClick(mGoDic["BtnBuy"], OnClickBtnBuy);
        }

        /// <summary>
        /// Shows the lock overlay and Buy button only for a locked car, grays Start and Challenge
        /// to match, and always refreshes the price from catalog item mCurIndex + 1.
        /// </summary>
        private void ShowUnLock(bool unlock)
        {
            mbLock = !unlock;
            if (mGoDic["Lock"].activeSelf != mbLock)
                mGoDic["Lock"].SetActive(mbLock);
            if (mGoDic["BtnBuy"].activeSelf != mbLock)
                mGoDic["BtnBuy"].SetActive(mbLock);

            Text txtPrice = mGoDic["Price"].GetComponent<Text>();
            CarUnit carItem = Singleton<CarCostManager>.Inst.GetItem(mCurIndex + 1);
            txtPrice.text = carItem.Cost.ToString();

            Utility.SetBtnGray(mGoDic["BtnStart"], mbLock);
            Utility.SetBtnGray(mGoDic["BtnChallenge"], mbLock);
        }

        /// <summary>
        /// mbShow is set first so swipe handling follows visibility; the 3D camera is switched only
        /// when its state differs.
        /// </summary>
        public void Show(bool flag)
        {
            mbShow = flag;
            Utility.Show(mGoDic["HomeWnd"], flag);

            if (mGoDic["UI3DCamera"].activeSelf != flag)
                mGoDic["UI3DCamera"].SetActive(flag);
        }

        /// <summary>
        /// Puts the advert button into its cooldown state and grays it; OnClickBtnPlayAdv ignores
        /// clicks while CalmDown is true.
        /// </summary>
        public void ResetCalmDown()
        {
            mCD.CalmDown = true;
            Utility.SetBtnGray(mGoDic["GetGem"], mCD.CalmDown);
        }

        /// <summary>
        /// The sound always plays; no network shows a message, an active cooldown drops the click,
        /// otherwise an advert is requested.
        /// </summary>
        private void OnClickBtnPlayAdv(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");

            if (!mbNetWork)
            {
                Common<MessageBox>.Inst.Show(true, null, "NetWork Error!!");
                return;
            }

            if (mCD.CalmDown)
            {
                return;
            }

            Common<DllImport>.Inst.PlayAdv(0);
        }

        private void OnClickBtnBuy(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            CarUnit carItem = Singleton<CarCostManager>.Inst.GetItem(mCurIndex + 1);
            // For example, a cost of 500 with 499 coins shows the message and nothing is bought.
            int curCoin = Common<LoginCom>.Inst.RspData.pdata.curCoin;
            if (carItem.Cost > curCoin)
            {
                Common<MessageBox>.Inst.Show(true, null, " not enough coin ! ");
                return;
            }

            // Past the coin check, the purchase goes to DllImport with the one-based catalog
            // position and to BuyCom with the item's ID, both with the same cost.
            Common<DllImport>.Inst.BuyCar(mCurIndex + 1, carItem.Cost);
            Common<BuyCom>.Inst.SingleBuyCar(carItem.ID, carItem.Cost);
        }

        private void OnClickBtnColor(UnityEngine.EventSystems.BaseEventData arg0)
        {
        }

        private void OnPressDownkBtnStart(UnityEngine.EventSystems.BaseEventData arg0)
        {
            mGoDic["BtnStart"].GetComponent<RawImage>().texture = Resources.Load("UITextures/StartWnd/btn_start_2") as Texture2D;
        }

        private void OnPressUpBtnStart(UnityEngine.EventSystems.BaseEventData arg0)
        {
            mGoDic["BtnStart"].GetComponent<RawImage>().texture = Resources.Load("UITextures/StartWnd/btn_start_1") as Texture2D;
        }

        /// <summary>
        /// Prize, Option and Store follow the same pattern: hide this window first, then ask
        /// UIEvent to open the target window.
        /// </summary>
        private void OnClickBtnPrize(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.PRIZE_WND);
        }

        private void OnClickBtnOption(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.OPT_WND);
        }

        /// <summary>
        /// Hides the home screen, sets story mode at level 1, gives CarManager focus, then opens
        /// the start window and fires STARTGAME. Also handed to GuideWnd to run after the guide.
        /// </summary>
        public void EntryStart()
        {
            Show(false);

            Common<GameCom>.Inst.raceMode = RaceMode.Story;
            Common<GameCom>.Inst.SetCurLevel(1);

            CarManager.Inst.SetFocus();

            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.START_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.STARTGAME, EventCom.WND_ID.HOME_WND);
        }

        private void OnClickBtnStart(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");

            if (mbLock) return;

            // When CheckPrefs returns true the race starts directly; otherwise the guide is shown
            // first and EntryStart is handed to it to run afterward.
            bool first = Common<GuideWnd>.Inst.CheckPrefs();
            if (first)
            {
                EntryStart();
            }
            else 
            {
                Show(false);
                Common<GuideWnd>.Inst.Show(true, EntryStart);
            }
        }

        private void OnClickBtnStore(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.STORE_WND);
        }

        private void OnClickBtnChallenge(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            if (mbLock) return;
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.CHANGE_WND);
        }

        /// <summary>
        /// Ignores repeated reports of the same state. Only a change to false grays the advert
        /// button; a change to true only re-enables the click path in OnClickBtnPlayAdv.
        /// </summary>
        public void UpdateAdv(bool bOk)
        {
            if (mbNetWork == bOk) return;

            mbNetWork = bOk;

            if (!mbNetWork)
            {
                Utility.SetBtnGray(mGoDic["GetGem"], true);
            }
        }

        /// <summary>
        /// Copies the current coin and gem totals from player data into the labels.
        /// </summary>
        public void UpdateData()
        {
            mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        /// <summary>
        /// Re-reads the lock flag for the selected car, for example after a purchase updates player
        /// data, and redraws the lock state and price.
        /// </summary>
        public void UpdateUnLock()
        {
            bool unlock = Common<LoginCom>.Inst.RspData.pdata.cars[mCurIndex].unlock;
            ShowUnLock(unlock);
        }
    }
}
