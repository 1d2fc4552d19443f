using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Melnolix
{
    /// <summary>
    /// Race HUD: coins, gems, distance, the police alarm, the energy slots and the pause button.
    /// </summary>
    public class StartWnd : Common<StartWnd>
    {
        private GameObject goStartWnd;
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();
        private Text mTxtCoin;
        private Text mTxtGem;
        private Text mTxtDistance;

        /// <summary>
        /// The energy slots are kept here, because EnergyMgr deactivates them later and lookups
        /// only see active objects.
        /// </summary>
        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            goStartWnd = Utility.Control("StartWnd", gameSingleton);
            mGoDic.Add("StartWnd", goStartWnd);

            GameObject CoinIcon = Utility.Control("CoinIcon", goStartWnd);
            GameObject GemIcon = Utility.Control("GemIcon", goStartWnd);
            mTxtCoin = Utility.Control("TxtCoin", CoinIcon).GetComponent<Text>();
            mTxtGem = Utility.Control("TxtGem", GemIcon).GetComponent<Text>();
            mTxtDistance = Utility.Control("TxtDistance", goStartWnd).GetComponent<Text>();

            GameObject btnPause = Utility.Control("BtnPause", goStartWnd);
            mGoDic.Add("BtnPause", btnPause);
            GameObject alarm = Utility.Control("Alarm", goStartWnd);
            mGoDic.Add("Alarm", alarm);
            alarm.SetActive(false);

            GameObject energyRoot = Utility.Control("EnergyRoot", goStartWnd);
            for (int i = 1; i <= 3; i++)
            {
                mGoDic.Add(i + "_1", Utility.Control(i + "_1", energyRoot));
                mGoDic.Add(i + "_2", Utility.Control(i + "_2", energyRoot));
            }

            UIEvent.Inst.RegClick(mGoDic["BtnPause"], OnClickBtnPause);
        }

        private void OnClickBtnPause(UnityEngine.EventSystems.BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.PAUSEGAME, EventCom.WND_ID.START_WND);
        }

        public void Show(bool bShow)
        {
            Utility.Show(goStartWnd, bShow);
        }

        public void ShowAlarm(bool bShow)
        {
            if (mGoDic["Alarm"].activeSelf != bShow)
                mGoDic["Alarm"].SetActive(bShow);
        }

        public void CoinSet(int coin)
        {
            mTxtCoin.text = coin.ToString();
        }

        public void GemSet(int gem)
        {
            mTxtGem.text = gem.ToString();
        }

        public void DistanceSet(int dis)
        {
            mTxtDistance.text = dis.ToString();
        }

        /// <summary>
        /// part 1 is the slot's filling gauge, part 2 its full mark. Level 4 (EnergyLv.Max) is on
        /// slot 3.
        /// </summary>
        public GameObject GetEnergySlot(int level, int part)
        {
            if (level > 3) level = 3;
            return mGoDic[level + "_" + part];
        }

        /// <summary>
        /// World position of the energy slot a collected coin flies to.
        /// </summary>
        public Vector3 GetEnergyPos(int level)
        {
            return GetEnergySlot(level, 1).transform.position;
        }
    }
}
