/*
 * Handles the in-race pause dialog with three buttons, each playing the click sound and hiding the
 * dialog first. Home also hides the start window and takes focus from CarManager, then fires
 * HOMEGAME followed by OPENWND for the home window. Resume and Restart give CarManager focus back
 * and fire RESUMEGAME or RESTARTGAME with the pause window as source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Melnolix
{
    public class PauseWnd : Common<PauseWnd>
    {
        private GameObject goPauseWnd;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Buttons are looked up under the PauseWnd entry of mGoDic, so that entry must be added
        /// before they are found.
        /// </summary>
        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            goPauseWnd = Utility.Control("PauseWnd", gameSingleton);
            mGoDic.Add("PauseWnd", goPauseWnd);

            GameObject btnHome = Utility.Control("BtnHome", mGoDic["PauseWnd"]);
            GameObject btnResume = Utility.Control("BtnResume", mGoDic["PauseWnd"]);
            GameObject btnReStart = Utility.Control("BtnReStart", mGoDic["PauseWnd"]);
            mGoDic.Add("BtnHome", btnHome);
            mGoDic.Add("BtnResume", btnResume);
            mGoDic.Add("BtnReStart", btnReStart);

            UIEvent.Inst.RegClick(mGoDic["BtnHome"], OnClickBtnHome);
            UIEvent.Inst.RegClick(mGoDic["BtnResume"], OnClickResume);
            UIEvent.Inst.RegClick(mGoDic["BtnReStart"], OnClickBtnReStart);
        }

        private void OnClickBtnHome(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            Common<StartWnd>.Inst.Show(false);
            // Focus is removed here; HomeWnd.EntryStart gives it back when a new race begins.
            CarManager.Inst.SetUnFocus();

            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.HOMEGAME, EventCom.WND_ID.END_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        private void OnClickResume(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            CarManager.Inst.SetFocus();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.RESUMEGAME, EventCom.WND_ID.PAUSE_WND);
        }

        private void OnClickBtnReStart(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            CarManager.Inst.SetFocus();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.RESTARTGAME, EventCom.WND_ID.PAUSE_WND);
        }

        public void Show(bool bShow)
        {
            Utility.Show(goPauseWnd, bShow);
        }
    }

}
