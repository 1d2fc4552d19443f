/*
 * Runs a colour picker window with four colour buttons and a close button, plus a BtnFocus marker
 * that is moved under whichever button was clicked last. Init fills mGoDic by name and must run
 * before any click. After a colour is picked, closing takes two clicks. The first close click
 * moves the marker back to the close button, and only a close click while the marker is already
 * there hides the window.
 */
namespace Melnolix
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ClrWnd : Common<ClrWnd>
    {
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private GameObject goClrWnd;
        /// <summary>
        /// True while the marker sits on the close button. It starts true, so a close click before
        /// any colour pick hides the window at once.
        /// </summary>
        private bool bCloseState = true;

        private void EventRegister()
        {
            UIEvent.Inst.RegClick(this.mGoDic["BtnBlue"], new UIEvent.OnClickCallBack(this.OnClickBtnBlue));
            UIEvent.Inst.RegClick(this.mGoDic["BtnYellow"], new UIEvent.OnClickCallBack(this.OnClickBtnYellow));
            UIEvent.Inst.RegClick(this.mGoDic["BtnWhite"], new UIEvent.OnClickCallBack(this.OnClickBtnWhite));
            UIEvent.Inst.RegClick(this.mGoDic["BtnRed"], new UIEvent.OnClickCallBack(this.OnClickBtnRed));
            UIEvent.Inst.RegClick(this.mGoDic["BtnClose"], new UIEvent.OnClickCallBack(this.OnClickBtnClose));
        }

        public void Init()
        {
            GameObject target = GameObject.Find("/GameSingleton");
            this.goClrWnd = Utility.Control("ColorWnd", target);
            this.mGoDic.Add("ColorWnd", this.goClrWnd);
            GameObject btnBlue = Utility.Control("BtnBlue", this.goClrWnd);
            this.mGoDic.Add("BtnBlue", btnBlue);
            GameObject btnYellow = Utility.Control("BtnYellow", this.goClrWnd);
            this.mGoDic.Add("BtnYellow", btnYellow);
            GameObject btnWhite = Utility.Control("BtnWhite", this.goClrWnd);
            this.mGoDic.Add("BtnWhite", btnWhite);
            GameObject btnRed = Utility.Control("BtnRed", this.goClrWnd);
            this.mGoDic.Add("BtnRed", btnRed);
            GameObject btnClose = Utility.Control("BtnClose", this.goClrWnd);
            this.mGoDic.Add("BtnClose", btnClose);
            GameObject btnFocus = Utility.Control("BtnFocus", this.goClrWnd);
            this.mGoDic.Add("BtnFocus", btnFocus);
            this.EventRegister();
        }

        /// <summary>
        /// Setting transform.parent keeps the world position in Unity. Resetting the local position
        /// and scale afterwards centres the marker on its new button at unit scale.
        /// </summary>
        private void OnClickBtnBlue(BaseEventData arg0)
        {
            this.bCloseState = false;
            this.mGoDic["BtnFocus"].transform.parent = this.mGoDic["BtnBlue"].transform;
            this.mGoDic["BtnFocus"].transform.localPosition = Vector3.zero;
            this.mGoDic["BtnFocus"].transform.localScale = Vector3.one;
        }

        /// <summary>
        /// First close click after a colour pick: the marker returns to the close button and the
        /// window stays open. A second click hides it.
        /// </summary>
        private void OnClickBtnClose(BaseEventData arg0)
        {
            if (this.bCloseState)
            {
                this.Show(false);
            }
            else
            {
                this.bCloseState = true;
                this.mGoDic["BtnFocus"].transform.parent = this.mGoDic["BtnClose"].transform;
                this.mGoDic["BtnFocus"].transform.localPosition = Vector3.zero;
                this.mGoDic["BtnFocus"].transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Same as the blue handler, with the red button as the marker's parent.
        /// </summary>
        private void OnClickBtnRed(BaseEventData arg0)
        {
            this.bCloseState = false;
            this.mGoDic["BtnFocus"].transform.parent = this.mGoDic["BtnRed"].transform;
            this.mGoDic["BtnFocus"].transform.localPosition = Vector3.zero;
            this.mGoDic["BtnFocus"].transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Same as the blue handler, with the white button as the marker's parent.
        /// </summary>
        private void OnClickBtnWhite(BaseEventData arg0)
        {
            this.bCloseState = false;
            this.mGoDic["BtnFocus"].transform.parent = this.mGoDic["BtnWhite"].transform;
            this.mGoDic["BtnFocus"].transform.localPosition = Vector3.zero;
            this.mGoDic["BtnFocus"].transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Same as the blue handler, with the yellow button as the marker's parent.
        /// </summary>
        private void OnClickBtnYellow(BaseEventData arg0)
        {
            this.bCloseState = false;
            this.mGoDic["BtnFocus"].transform.parent = this.mGoDic["BtnYellow"].transform;
            this.mGoDic["BtnFocus"].transform.localPosition = Vector3.zero;
            this.mGoDic["BtnFocus"].transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Changes only visibility. bCloseState and the marker's parent stay as they were for the
        /// next opening.
        /// </summary>
        public void Show(bool bShow)
        {
            Utility.Show(this.goClrWnd, bShow);
        }
    }
}
