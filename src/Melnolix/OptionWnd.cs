/*
 * Runs the options screen, whose only setting is sound on or off, plus coin and gem labels and a
 * close button. The sound state lives in GameCom.Sound; SoundInit reads it, sets the label, slides
 * the switch knob and enables or disables SoundManager, and runs both at Init and after each
 * toggle. Closing hides this window and asks UIEvent to reopen the home window.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Melnolix
{
    public class OptionWnd : Common<OptionWnd>
    {
        private GameObject goOptionWnd;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private Text mText;
        private Vector3 mSrcVector3 = Vector3.one;
        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");

            goOptionWnd = Utility.Control("OptionWnd", gameSingleton);
            mGoDic.Add("OptionWnd", goOptionWnd);

            GameObject btnSound = Utility.Control("BtnSound", goOptionWnd);
            mGoDic.Add("BtnSound", btnSound);
            GameObject btnOff = Utility.Control("BtnOff", btnSound);
            mGoDic.Add("BtnOff", btnOff);
            mText = Utility.Control("Text", btnOff).GetComponent<Text>();

            // The knob's starting local position is the OFF position; SoundInit moves it to the
            // same point with x made positive for ON, so for a start x of -40 ON goes to 40 and
            // OFF back to -40.
            mSrcVector3 = mGoDic["BtnOff"].transform.localPosition;

            GameObject CoinIcon = Utility.Control("CoinIcon", goOptionWnd);
            GameObject GemIcon = Utility.Control("GemIcon", goOptionWnd);
            mGoDic.Add("CoinIcon", CoinIcon);
            mGoDic.Add("GemIcon", GemIcon);
            GameObject TxtCoin = Utility.Control("TxtCoin", CoinIcon);
            GameObject TxtGem = Utility.Control("TxtGem", GemIcon);
            mGoDic.Add("TxtCoin", TxtCoin);
            mGoDic.Add("TxtGem", TxtGem);

            GameObject btnClose = Utility.Control("BtnClose", goOptionWnd);
            mGoDic.Add("BtnClose", btnClose);

            // SoundInit needs mText and mSrcVector3 set above, so it must follow them.
            SoundInit();
            EventRegister();
        }

        private void SoundInit()
        {
            if (Common<GameCom>.Inst.Sound)
            {
                mText.text = "ON";
                mGoDic["BtnOff"].transform.DOLocalMove(new Vector3(Mathf.Abs(mSrcVector3.x), mSrcVector3.y, mSrcVector3.z), 0.1f);
                SoundManager.Inst.EnableSound();
            }
            else
            {
                mText.text = "OFF";
                mGoDic["BtnOff"].transform.DOLocalMove(new Vector3(mSrcVector3.x, mSrcVector3.y, mSrcVector3.z), 0.1f);
                SoundManager.Inst.DisableSound();
            }
        }

        private void EventRegister()
        {
            UIEvent.Inst.RegClick(mGoDic["BtnSound"], OnClickBtnSound);
            UIEvent.Inst.RegClick(mGoDic["BtnClose"], OnClickBtnClose);
        }

        private void OnClickBtnSound(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            // The flag is flipped first, then SoundInit applies the new state over a 0.1 second
            // DOTween move.
            Common<GameCom>.Inst.Sound = !Common<GameCom>.Inst.Sound;
            SoundInit();
        }

        private void OnClickBtnClose(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        /// <summary>
        /// Refreshes the coin and gem labels from LoginCom's player data.
        /// </summary>
        public void UpdateData()
        {
            mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        public void Show(bool bShow)
        {
            Utility.Show(goOptionWnd, bShow);
        }
    }
}
