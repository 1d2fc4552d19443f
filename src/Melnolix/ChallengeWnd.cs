/*
 * Runs the challenge stage picker. Init finds the window's controls under /GameSingleton and
 * stores them in mGoDic by name, wires the buttons, and builds one icon and one title for each
 * stage. Swipes reach MoveLeft and MoveRight through UIInput. Each move steps mCurIndex, slides
 * the Grid by mMargin, and refreshes the title, price, lock state and best score from the login
 * response's stage list. The start, unlock, store and close buttons then act on mCurIndex, whose
 * level number is mCurIndex + 1. Init must run before Show or any move, because every handler
 * reads its controls from mGoDic.
 */
namespace Melnolix
{
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ChallengeWnd : Common<ChallengeWnd>
    {
        /// <summary>
        /// Controls keyed by scene name. Stage tiles use "Music" or "TEXT" plus the 1-based stage
        /// number. Dictionary.Add throws on a duplicate key, so running Init a second time would
        /// fail.
        /// </summary>
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private GameObject goChallengeWnd;
        /// <summary>
        /// Local-space distance the Grid tweens for a one-stage step, in either direction.
        /// </summary>
        private float mMargin = 500f;
        /// <summary>
        /// The number of stage tiles that ScrollRectInit builds; it must stay within the length of
        /// pdata.stages.
        /// </summary>
        private int mMaxIndex = 9;
        /// <summary>
        /// Swipe source on the window root. ScrollRectInit hands it MoveLeft and MoveRight.
        /// </summary>
        private UIInput mUIInput;
        /// <summary>
        /// Set by Show. Both move methods do nothing while it is false, so swipes on a hidden
        /// window are ignored.
        /// </summary>
        private bool mbShow;
        /// <summary>
        /// Zero-based selected stage, kept between 0 and mMaxIndex - 1 by the move methods. It
        /// indexes pdata.stages directly, while LevelInfoManager and the TEXT keys take mCurIndex +
        /// 1.
        /// </summary>
        private int mCurIndex;
        /// <summary>
        /// Index after the last completed step. If clamping leaves mCurIndex unchanged, comparing
        /// against this skips the slide, the sound and the refresh.
        /// </summary>
        private int mPreIndex;
        private bool mbLock;
        /// <summary>
        /// Held from the start of a move until the 0.2 s Grid tween completes, so a swipe made
        /// during the slide is dropped.
        /// </summary>
        private bool bMoveLock;

        /// <summary>
        /// Reads button entries that Init adds, so Init calls it only after they are stored.
        /// </summary>
        private void EventRegister()
        {
            UIEvent.Inst.RegClick(this.mGoDic["BtnUnLock"], new UIEvent.OnClickCallBack(this.OnClickBtnOnUnLock));
            UIEvent.Inst.RegClick(this.mGoDic["BtnStart"], new UIEvent.OnClickCallBack(this.OnClickBtnStart));
            UIEvent.Inst.RegClick(this.mGoDic["BtnStore"], new UIEvent.OnClickCallBack(this.OnClickBtnStore));
            UIEvent.Inst.RegClick(this.mGoDic["BtnClose"], new UIEvent.OnClickCallBack(this.OnClickBtnClose));
        }

        /// <summary>
        /// Sets Challenge mode and the selected level's ID before either event fires. STARTGAME is
        /// sent from the challenge window, and then the start window is opened.
        /// </summary>
        private void EnterStart()
        {
            this.Show(false);
            Common<GameCom>.Inst.raceMode = RaceMode.Challenge;
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            Common<GameCom>.Inst.SetCurLevel(item.ID);
            CarManager.Inst.SetFocus();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.STARTGAME, EventCom.WND_ID.CHANGE_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.START_WND);
        }

        public void Init()
        {
            // Every lookup passes a name and a parent, starting from the /GameSingleton root
            // object.
            GameObject target = GameObject.Find("/GameSingleton");
            this.goChallengeWnd = Utility.Control("ChanllengeWnd", target);
            this.mGoDic.Add("ChanllengeWnd", this.goChallengeWnd);
            GameObject coinIcon = Utility.Control("CoinIcon", this.goChallengeWnd);
            GameObject gemIcon = Utility.Control("GemIcon", this.goChallengeWnd);
            this.mGoDic.Add("CoinIcon", coinIcon);
            this.mGoDic.Add("GemIcon", gemIcon);
            GameObject txtCoin = Utility.Control("TxtCoin", coinIcon);
            GameObject txtGem = Utility.Control("TxtGem", gemIcon);
            this.mGoDic.Add("TxtCoin", txtCoin);
            this.mGoDic.Add("TxtGem", txtGem);
            GameObject btnClose = Utility.Control("BtnClose", this.goChallengeWnd);
            GameObject btnUnLock = Utility.Control("BtnUnLock", this.goChallengeWnd);
            // Price is looked up under BtnUnLock, and PerScore and Perfect under InfoRoot, so
            // ShowUnLock hides them together with those parents.
            GameObject price = Utility.Control("Price", btnUnLock);
            GameObject infoRoot = Utility.Control("InfoRoot", this.goChallengeWnd);
            GameObject btnStart = Utility.Control("BtnStart", this.goChallengeWnd);
            GameObject btnStore = Utility.Control("BtnStore", this.goChallengeWnd);
            GameObject perScore = Utility.Control("PerScore", infoRoot);
            GameObject perfect = Utility.Control("Perfect", infoRoot);
            this.mGoDic.Add("InfoRoot", infoRoot);
            this.mGoDic.Add("BtnClose", btnClose);
            this.mGoDic.Add("BtnUnLock", btnUnLock);
            this.mGoDic.Add("Price", price);
            this.mGoDic.Add("PerScore", perScore);
            this.mGoDic.Add("Perfect", perfect);
            this.mGoDic.Add("BtnStart", btnStart);
            this.mGoDic.Add("BtnStore", btnStore);
            // These two calls come last because both read entries added above. ScrollRectInit also
            // adds Grid and the stage titles that the move methods use.
            this.EventRegister();
            this.ScrollRectInit();
        }

        /// <summary>
        /// Steps one stage left, clamped at 0. Example: at mCurIndex 0 the decrement gives -1,
        /// which is clamped back to 0 and equals mPreIndex, so the lock is released at once and
        /// nothing slides.
        /// </summary>
        private void MoveLeft()
        {
            if (this.mbShow)
            {
                if (!this.bMoveLock)
                {
                    this.bMoveLock = true;
                    this.mCurIndex--;
                    if (this.mCurIndex < 0)
                    {
                        this.mCurIndex = 0;
                    }
                    if (this.mPreIndex != this.mCurIndex)
                    {
                        SoundManager.Inst.PlayingSound("Slide");
                        this.mPreIndex = this.mCurIndex;
                        Vector3 target = this.mGoDic["Grid"].transform.localPosition;
                        // The target is the current position plus mMargin, so each move is
                        // relative. A move that starts at 0 ends at 500.
                        target.x += this.mMargin;
                        // bMoveLock is released only when the tween completes, never earlier in
                        // this branch.
                        this.mGoDic["Grid"].transform.DOLocalMove(target, 0.2f, false).OnComplete(delegate {
                            this.bMoveLock = false;
                        });
                        int stage = this.mCurIndex + 1;
                        Text title = this.mGoDic["TEXT" + stage.ToString()].GetComponent<Text>();
                        InfoUnit unit = Singleton<LevelInfoManager>.Inst.GetItem(stage);
                        title.text = unit.Name;
                        // pdata.stages is zero-based, while the title key and the level lookup
                        // above use the 1-based stage.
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

        /// <summary>
        /// Mirror of MoveLeft, clamped at mMaxIndex - 1. Example: with mMaxIndex 9 and mCurIndex 8,
        /// the increment gives 9, which is clamped back to 8 and equals mPreIndex, so nothing
        /// slides.
        /// </summary>
        private void MoveRight()
        {
            if (this.mbShow)
            {
                if (!this.bMoveLock)
                {
                    this.bMoveLock = true;
                    this.mCurIndex++;
                    if (this.mCurIndex >= this.mMaxIndex)
                    {
                        this.mCurIndex = this.mMaxIndex - 1;
                    }
                    if (this.mCurIndex != this.mPreIndex)
                    {
                        SoundManager.Inst.PlayingSound("Slide");
                        this.mPreIndex = this.mCurIndex;
                        Vector3 target = this.mGoDic["Grid"].transform.localPosition;
                        // Subtracting mMargin slides the Grid left, so the next tile comes into
                        // view.
                        target.x -= this.mMargin;
                        this.mGoDic["Grid"].transform.DOLocalMove(target, 0.2f, false).OnComplete(delegate {
                            this.bMoveLock = false;
                        });
                        int stage = this.mCurIndex + 1;
                        Text title = this.mGoDic["TEXT" + stage.ToString()].GetComponent<Text>();
                        InfoUnit unit = Singleton<LevelInfoManager>.Inst.GetItem(stage);
                        title.text = unit.Name;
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
        /// Compares the stage's CostGem with the player's gems. Equal amounts are enough: a cost of
        /// 30 with 30 gems buys, with 29 gems it shows the message. The purchase goes out twice, to
        /// BuyLevel with the 1-based stage and to SingleBuyLevel with the level ID. mbLock stays as
        /// it is here; UpdateUnLock re-reads it from pdata.
        /// </summary>
        private void OnClickBtnOnUnLock(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            int curGem = Common<LoginCom>.Inst.RspData.pdata.curGem;
            if (item.CostGem > curGem)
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
        /// The click sound plays before the lock check, so a locked stage still sounds but does not
        /// start.
        /// </summary>
        private void OnClickBtnStart(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            if (this.mbLock) return;
            // If no guide key is stored, the guide runs first and calls EnterStart when it
            // finishes.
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

        /// <summary>
        /// Adds the Grid, then for stages 1 to mMaxIndex adds the Music and TEXT tiles and sets
        /// each Music RawImage to that level's icon. The swipe callbacks are assigned here, so
        /// swipes reach the picker only after Init.
        /// </summary>
        private void ScrollRectInit()
        {
            GameObject go = Utility.Control("Grid", this.goChallengeWnd);
            this.mGoDic.Add("Grid", go);
            this.mUIInput = this.goChallengeWnd.GetComponent<UIInput>();
            this.mUIInput.MoveLeftCallBack = new UIInput.deMoveLeftCallBack(this.MoveLeft);
            this.mUIInput.MoveRightCallBack = new UIInput.deMoveRightCallBack(this.MoveRight);
            for (int i = 1; i <= this.mMaxIndex; i++)
            {
                GameObject music = Utility.Control("Music" + i.ToString(), go);
                GameObject title = Utility.Control("TEXT" + i.ToString(), go);
                this.mGoDic.Add("TEXT" + i.ToString(), title);
                this.mGoDic.Add("Music" + i.ToString(), music);
                InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(i);
                music.GetComponent<RawImage>().texture = ResourceMgr.Inst.StageIconGet(item.ICon);
            }
        }

        /// <summary>
        /// unlock is true when the current stage is owned. A locked stage shows the unlock button
        /// and a greyed start button; OnClickBtnStart refuses it through mbLock.
        /// </summary>
        private void ShowUnLock(bool unlock)
        {
            // mbLock must be set first, because the visibility check below compares the unlock
            // button's state against it.
            this.mbLock = !unlock;
            Text price = this.mGoDic["Price"].GetComponent<Text>();
            InfoUnit item = Singleton<LevelInfoManager>.Inst.GetItem(this.mCurIndex + 1);
            price.text = item.CostGem.ToString();
            // Info and button visibility change only when the lock state flips; the price, the
            // score and the grey state refresh on every call.
            if (this.mGoDic["BtnUnLock"].activeSelf != this.mbLock)
            {
                this.mGoDic["BtnUnLock"].SetActive(this.mbLock);
                this.mGoDic["InfoRoot"].SetActive(unlock);
            }
            Text perScore = this.mGoDic["PerScore"].GetComponent<Text>();
            int score = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].score;
            perScore.text = score.ToString();
            // Shows the Perfect mark once the best score reaches the level's Perfect threshold.
            // With a threshold of 1000, a score of 1000 shows it and 999 hides it.
            this.mGoDic["Perfect"].SetActive(score >= item.Perfect);
            Utility.SetBtnGray(this.mGoDic["BtnStart"], this.mbLock);
        }

        /// <summary>
        /// mbShow is what the move methods check before acting on a swipe.
        /// </summary>
        public void Show(bool bShow)
        {
            this.mbShow = bShow;
            Utility.Show(this.goChallengeWnd, bShow);
        }

        public void UpdateData()
        {
            this.mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            this.mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        /// <summary>
        /// Re-reads the current stage's unlock flag from pdata and reapplies ShowUnLock, for use
        /// after the stage list changes.
        /// </summary>
        public void UpdateUnLock()
        {
            bool unlock = Common<LoginCom>.Inst.RspData.pdata.stages[this.mCurIndex].unlock;
            this.ShowUnLock(unlock);
        }

    }
}
