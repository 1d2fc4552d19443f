/*
 * Applies purchases to the local player data and reports purchases to the shop endpoint. The
 * Single methods unlock a stage or car, or trade coins for gems, on LoginCom's response data, then
 * save through DataPrefs and fire UPDATEDATA and UNLOCK events. The networked Buy methods build a
 * query string with an item type code (3 for a stage, 0 for a car, 4 for money) and send a GET
 * request. Each After callback handles network errors and the 200 and 201 codes in the same way.
 */
using UnityEngine;
using LitJson;

namespace Melnolix
{
    public class BuyCom : Common<BuyCom>
    {
        private RspData mRspData;
        public BuyCom() { }

        public void SingleBuyLevel(int id, int cost)
        {
            // id is 1-based: id 1 unlocks stages[0], and 0 or a value past the array length
            // throws. The balance is not checked here, so curGem can go negative.
            Common<LoginCom>.Inst.RspData.pdata.stages[id - 1].unlock = true;
            Common<LoginCom>.Inst.RspData.pdata.curGem -= cost;

            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);
        }

        public void SingleBuyCar(int id, int cost)
        {
            // Same 1-based indexing as stages, using cars and the coin balance.
            Common<LoginCom>.Inst.RspData.pdata.cars[id - 1].unlock = true;
            Common<LoginCom>.Inst.RspData.pdata.curCoin -= cost;
            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);
        }

        /// <summary>
        /// price is spent in coins and num is gained in gems; only SumGem changes, because SumCoin
        /// counts earnings, not spending.
        /// </summary>
        public void SingleBuyMoney(int price, int num)
        {

            Common<LoginCom>.Inst.RspData.pdata.curCoin -= price;
            Common<LoginCom>.Inst.RspData.pdata.curGem += num;
            Common<LoginCom>.Inst.RspData.pdata.SumGem += num;
            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);
        }

        string UrlFormat(int itype, int id, int cost)
        {
            // Example: UrlFormat(0, 2, 500) with device id "abc" gives
            // "?device_id=abc&itemType=0&cost=500&itemId=2".
            return "?device_id=" + Common<Config>.Inst.SystemUID + "&itemType=" + itype.ToString() + "&cost=" + cost.ToString() + "&itemId=" + id.ToString();
        }

        public void BuyLevelInfo(int id, int cost)
        {
            string url = Common<Config>.Inst.BuyAPI + UrlFormat(3, id, cost);
            HttpClient.Inst.GetRequest(url, AfterBuyLevelInfo);
        }

        public void BuyCarInfo(int id, int cost)
        {
            string url = Common<Config>.Inst.BuyAPI + UrlFormat(0, id, cost);
            HttpClient.Inst.GetRequest(url, AfterBuyCar);
        }

        public void BuyMoney(int id, int cost)
        {
            string url = Common<Config>.Inst.BuyAPI + UrlFormat(4, id, cost);
            HttpClient.Inst.GetRequest(url, AfterBuyMoney);
        }

        /// <summary>
        /// The handler is empty, so pressing OK only closes the message box.
        /// </summary>
        void MessageBoxClickOk()
        {

        }

        void AfterBuyCar(WWW www)
        {
            
            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, www.error);
                return;
            }

            // mRspData is shared by all three callbacks, so it holds whichever reply was parsed
            // last.
            mRspData = JsonMapper.ToObject<RspData>(www.text);

            if (mRspData.code == 200)
            {
                Common<PlayerCom>.Inst.UpdateUserInfo();
            }

            else if (mRspData.code == 201)
            {
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, mRspData.msg);
            }
        }

        void AfterBuyLevelInfo(WWW www)
        {
            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, www.error);
                return;
            }

            mRspData = JsonMapper.ToObject<RspData>(www.text);

            if (mRspData.code == 200)
            {
                Common<PlayerCom>.Inst.UpdateUserInfo();
            }

            else if (mRspData.code == 201)
            {
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, mRspData.msg);

            }
        }

        void AfterBuyMoney(WWW www)
        {
            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, www.error);
                return;
            }

            mRspData = JsonMapper.ToObject<RspData>(www.text);

            if (mRspData.code == 200)
            {
                Common<PlayerCom>.Inst.UpdateUserInfo();
            }

            else if (mRspData.code == 201)
            {
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, mRspData.msg);
            }
        }
    }
}
