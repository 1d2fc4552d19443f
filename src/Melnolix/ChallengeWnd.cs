namespace Melnolix
{
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Stage picker: nine stages laid side by side in "Grid", one shown at a time; mCurIndex is
    /// zero-based while LevelInfoManager items and stage numbers are one-based (index 0 is item 1).
    /// </summary>
    public class ChallengeWnd : Common<ChallengeWnd>
    {
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private GameObject goChallengeWnd;
        /// <summary>
        /// Horizontal distance the grid slides per step, so it must match the spacing of the stage
        /// tiles.
        /// </summary>
        private float mMargin = 500f;
        /// <summary>
        /// Must equal the nine tiles built in ScrollRectInit and stay within the length of
        /// pdata.stages.
        /// </summary>
        private int mMaxIndex = 9;
        private UIInput mUIInput;
        private bool mbShow;
        private int mCurIndex;
        private int mPreIndex;
        private bool mbLock;
        /// <summary>
        /// Set while a slide tween runs so repeated swipes cannot stack moves and drift the grid
        /// off the tile spacing.
        /// </summary>
        private bool bMoveLock;

        /// <summary>
        /// Requires Init to have filled mGoDic first; a missing key throws KeyNotFoundException.
        /// </summary>
        private void EventRegister()
        {
            UIEvent.Inst.RegClick(this.mGoDic["BtnUnLock"], new UIEvent.OnClickCallBack(this.OnClickBtnOnUnLock));
            UIEvent.Inst.RegClick(this.mGoDic["BtnStart"], new UIEvent.OnClickCallBack(this.OnClickBtnStart));
            UIEvent.Inst.RegClick(this.mGoDic["BtnStore"], new UIEvent.OnClickCallBack(this.OnClickBtnStore));
            UIEvent.Inst.RegClick(this.mGoDic["BtnClose"], new UIEvent.OnClickCallBack(this.OnClickBtnClose));
        }

        /// <summary>
        /// Order matters: race mode and level are set before STARTGAME fires, so listeners read the
        /// chosen stage.
        /// </summary>
        private void EnterStart()
        {
            this.Show(false);
            Common<GameCom>.Inst.raceMode = RaceMode.Challenge;
            // Converts the zero-based index to the one-based stage item.
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            Common<GameCom>.Inst.SetCurLevel(item.ID);
            CarManager.Inst.SetFocus();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.STARTGAME, EventCom.WND_ID.CHANGE_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.START_WND);
        }

        /// <summary>
        /// Must run exactly once; calling it again throws on duplicate keys in mGoDic.
        /// </summary>
        public void Init()
        {
            GameObject target = GameObject.Find("/GameSingleton");
            // The name "ChanllengeWnd" must match the scene object exactly, misspelling included.
            this.goChallengeWnd = Utility.Control("ChanllengeWnd", target);
            this.mGoDic.Add("ChanllengeWnd", this.goChallengeWnd);
            GameObject item = Utility.Control("CoinIcon", this.goChallengeWnd);
            GameObject obj4 = Utility.Control("GemIcon", this.goChallengeWnd);
            this.mGoDic.Add("CoinIcon", item);
            this.mGoDic.Add("GemIcon", obj4);
            GameObject obj5 = Utility.Control("TxtCoin", item);
            GameObject obj6 = Utility.Control("TxtGem", obj4);
            this.mGoDic.Add("TxtCoin", obj5);
            this.mGoDic.Add("TxtGem", obj6);
            GameObject obj7 = Utility.Control("BtnClose", this.goChallengeWnd);
            GameObject obj8 = Utility.Control("BtnUnLock", this.goChallengeWnd);
            GameObject obj9 = Utility.Control("Price", obj8);
            GameObject obj10 = Utility.Control("InfoRoot", this.goChallengeWnd);
            GameObject obj11 = Utility.Control("BtnStart", this.goChallengeWnd);
            GameObject obj12 = Utility.Control("BtnStore", this.goChallengeWnd);
            GameObject obj13 = Utility.Control("PerScore", obj10);
            GameObject obj14 = Utility.Control("Perfect", obj10);
            this.mGoDic.Add("InfoRoot", obj10);
            this.mGoDic.Add("BtnClose", obj7);
            this.mGoDic.Add("BtnUnLock", obj8);
            this.mGoDic.Add("Price", obj9);
            this.mGoDic.Add("PerScore", obj13);
            this.mGoDic.Add("Perfect", obj14);
            this.mGoDic.Add("BtnStart", obj11);
            this.mGoDic.Add("BtnStore", obj12);
            this.EventRegister();
            // Runs after EventRegister; it adds "Grid" and the TEXT/Music keys that the move
            // handlers need.
            this.ScrollRectInit();
        }

        /// <summary>
        /// Swipe handler; it does nothing while the window is hidden or a slide is still running.
        /// </summary>
        private void MoveLeft()
        {
            if (this.mbShow)
            {
                if (!this.bMoveLock)
                {
                    this.bMoveLock = true;
                    this.mCurIndex--;
                    // Clamped at the first stage; the index comparison below then sees no change,
                    // so it skips the slide and releases the lock.
                    if (this.mCurIndex < 0)
                    {
                        this.mCurIndex = 0;
                    }
                    if (this.mPreIndex != this.mCurIndex)
                    {
                        SoundManager.Inst.PlayingSound("Slide");
                        this.mPreIndex = this.mCurIndex;
                        Vector3 localPosition = this.mGoDic["Grid"].transform.localPosition;
                        Vector3 vector2 = localPosition;
                        // Moving left shifts the grid right by one margin, for example x 0 becomes
                        // 500.
                        vector2.x = localPosition.x + this.mMargin;
                        // The lock is only cleared when the tween completes; if the tween is
                        // killed early, input stays locked.
                        this.mGoDic["Grid"].transform.DOLocalMove(new Vector3(vector2.x, vector2.y, vector2.z), 0.2f, false).OnComplete(delegate {
                            this.bMoveLock = false;
                        });
                        int num2 = this.mCurIndex + 1;
                        Text component = this.mGoDic["TEXT" + num2.ToString()].GetComponent<Text>();
                        InfoUnit unit = Singleton<LevelInfoManager>.Inst.GetItem(num2);
                        component.text = unit.Name;
                        bool unlock = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].unlock;
                        this.ShowUnLock(unlock);
                    }
                    else
                    {
                        // No move happened, so the lock is released at once, since no tween
                        // callback will clear it.
                        this.bMoveLock = false;
                    }
                }
            }
        }

        private void MoveRight()
        {
            if (this.mbShow)
            {
                if (!this.bMoveLock)
                {
                    this.bMoveLock = true;
                    this.mCurIndex++;
                    // Clamped at the last stage, index mMaxIndex - 1 (8 when there are nine
                    // tiles).
                    if (this.mCurIndex >= this.mMaxIndex)
                    {
                        this.mCurIndex = this.mMaxIndex - 1;
                    }
                    if (this.mCurIndex != this.mPreIndex)
                    {
                        SoundManager.Inst.PlayingSound("Slide");
                        this.mPreIndex = this.mCurIndex;
                        Vector3 localPosition = this.mGoDic["Grid"].transform.localPosition;
                        Vector3 vector2 = localPosition;
                        // Moving right shifts the grid left, for example x 0 becomes -500.
                        vector2.x = localPosition.x - this.mMargin;
                        this.mGoDic["Grid"].transform.DOLocalMove(new Vector3(vector2.x, vector2.y, vector2.z), 0.2f, false).OnComplete(delegate {
                            this.bMoveLock = false;
                        });
                        int num2 = this.mCurIndex + 1;
                        Text component = this.mGoDic["TEXT" + num2.ToString()].GetComponent<Text>();
                        InfoUnit unit = Singleton<LevelInfoManager>.Inst.GetItem(num2);
                        component.text = unit.Name;
                        bool unlock = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].unlock;
                        this.ShowUnLock(unlock);
                    }
                    else
                    {
                        this.bMoveLock = false;
                    }
                }
            }
        }

        private void OnClickBtnClose(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            this.Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        /// <summary>
        /// Rejects the purchase locally when gems are short; otherwise both the platform call and
        /// the server buy request are sent. The window updates through UpdateUnLock, not here.
        /// </summary>
        private void OnClickBtnOnUnLock(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            int num = (int) Common<LoginCom>.Inst.RspData.pdata.curGem;
            if (item.CostGem > num)
            {
                Common<MessageBox>.Inst.Show(true, null, " not enough Gem ! ");
            }
            else
            {
                Common<DllImport>.Inst.BuyLevel(this.mCurIndex + 1, item.CostGem);
                Common<BuyCom>.Inst.SingleBuyLevel(item.ID, item.CostGem);
            }
        }

        /// <summary>
        /// First-time players see the guide, and the race starts from its finish callback.
        /// </summary>
        private void OnClickBtnStart(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            if (this.mbLock) return;
            if (Common<GuideWnd>.Inst.CheckPrefs())
            {
                this.EnterStart();
            }
            else
            {
                Common<GuideWnd>.Inst.Show(true, new GuideWnd.FinishGuideCallback(this.EnterStart));
            }
        }

        private void OnClickBtnStore(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            this.Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.STORE_WND);
        }

        private void ScrollRectInit()
        {
            GameObject go = Utility.Control("Grid", this.goChallengeWnd);
            this.mGoDic.Add("Grid", go);
            this.mUIInput = this.goChallengeWnd.GetComponent<UIInput>();
            this.mUIInput.MoveLeftCallBack = new UIInput.deMoveLeftCallBack(this.MoveLeft);
            this.mUIInput.MoveRightCallBack = new UIInput.deMoveRightCallBack(this.MoveRight);
            // The loop bound is written as a literal 9 and must stay in step with mMaxIndex.
            for (int i = 1; i <= 9; i++)
            {
                GameObject obj3 = Utility.Control("Music" + i.ToString(), go);
                GameObject obj4 = Utility.Control("TEXT" + i.ToString(), go);
                this.mGoDic.Add("TEXT" + i.ToString(), obj4);
                this.mGoDic.Add("Music" + i.ToString(), obj3);
                InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(i);
                obj3.GetComponent<RawImage>().texture = ResourceMgr.Inst.StageIconGet(item.ICon);
            }
        }

        /// <summary>
        /// unlock is true when the current stage is owned. A locked stage shows the unlock button
        /// and a greyed start button; OnClickBtnStart refuses it through mbLock.
        /// </summary>
        private void ShowUnLock(bool unlock)
        {
            this.mbLock = !unlock;
            Text component = this.mGoDic["Price"].GetComponent<Text>();
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            component.text = item.CostGem.ToString();
            // Info and button visibility change only when the lock state flips; the price, the
            // score and the grey state refresh on every call.
            if (this.mGoDic["BtnUnLock"].activeSelf != this.mbLock)
            {
                this.mGoDic["BtnUnLock"].SetActive(this.mbLock);
                this.mGoDic["InfoRoot"].SetActive(unlock);
            }
            Text text2 = this.mGoDic["PerScore"].GetComponent<Text>();
            int score = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].score;
            text2.text = score.ToString();
            this.mGoDic["Perfect"].SetActive(score >= item.Perfect);
            Utility.SetBtnGray(this.mGoDic["BtnStart"], this.mbLock);
        }

        public void Show(bool bShow)
        {
            this.mbShow = bShow;
            Utility.Show(this.goChallengeWnd, bShow);
        }

        /// <summary>
        /// Shows the coin and gem totals held in the login response data.
        /// </summary>
        public void UpdateData()
        {
            this.mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            this.mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        /// <summary>
        /// Call this after a purchase so the current stage shows its new lock state.
        /// </summary>
        public void UpdateUnLock()
        {
            bool unlock = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].unlock;
            this.ShowUnLock(unlock);
        }

    }
}
