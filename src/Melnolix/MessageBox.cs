/*
 * Holds one shared message dialog: Show sets its text and optional OK callback and toggles
 * visibility, and the OK button hides the dialog before running the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Melnolix
{
    public class MessageBox : Common<MessageBox>
    {
        public delegate void OnClickOkCallBack();
        public OnClickOkCallBack onClickOKCallBack = null;

        private GameObject goMessageBox;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private Text mInfo;

        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");

            goMessageBox = Utility.Control("MessageBox", gameSingleton);
            mGoDic.Add("MessageBox", goMessageBox);

            GameObject btnOk = Utility.Control("BtnOk", goMessageBox);
            mGoDic.Add("BtnOk", btnOk);

            GameObject goMsg = Utility.Control("Info", goMessageBox);
            mGoDic.Add("Info", goMsg);
            mInfo = goMsg.GetComponent<Text>();

            UIEvent.Inst.RegClick(mGoDic["BtnOk"], OnClickBtnOk);
        }

        private void OnClickBtnOk(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            // Hiding happens before the callback, so a callback that calls Show(true) leaves the
            // box visible.
            Show(false);
            if (onClickOKCallBack != null) onClickOKCallBack();
        }

        /// <summary>
        /// An empty msg keeps the previous text, and a null callback keeps whichever callback was
        /// stored before, so it can run again on a later OK.
        /// </summary>
        public void Show(bool bShow, OnClickOkCallBack callback = null, string msg = "")
        {
            if (!string.IsNullOrEmpty(msg))
            {
                mInfo.text = msg;
            }

            if (callback != null)
            {
                onClickOKCallBack = callback;
            }

            Utility.Show(goMessageBox, bShow);
        }
    }
}
