/*
 * Builds the store's buttons once from the CostPriceManager rows and routes their clicks. Init
 * looks up each row's "Item" + ID button, writes the row's name and price on its Text child and
 * registers a click that carries that row. A click on a TYPE 0 row checks the coin balance in
 * LoginCom's response data and buys; any other row goes to DllImportMgr.doPay. Show and UpdateData
 * use the objects Init stores, so Init runs first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Melnolix
{
    /// <summary>
    /// Store: one button per CostPrice row, "Item" + ID. TYPE 0 rows trade coins for gems, the
    /// others are paid with money through the phone's billing.
    /// </summary>
    public class StoreWnd : Common<StoreWnd>
    {
        private GameObject goStoreWnd;
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so calling Init twice, or two rows sharing an
        /// ID, throws ArgumentException.
        /// </summary>
        private Dictionary<string, GameObject> mGoDic = new Dictionary<string, GameObject>();

        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            goStoreWnd = Utility.Control("StoreWnd", gameSingleton);
            mGoDic.Add("StoreWnd", goStoreWnd);

            GameObject CoinIcon = Utility.Control("CoinIcon", goStoreWnd);
            GameObject GemIcon = Utility.Control("GemIcon", goStoreWnd);
            mGoDic.Add("TxtCoin", Utility.Control("TxtCoin", CoinIcon));
            mGoDic.Add("TxtGem", Utility.Control("TxtGem", GemIcon));

            GameObject btnClose = Utility.Control("BtnClose", goStoreWnd);
            mGoDic.Add("BtnClose", btnClose);
            UIEvent.Inst.RegClick(btnClose, OnClickBtnClose);

            PriceUnit[] items = Singleton<CostPriceManager>.Inst.GetAllItem();
            for (int i = 0; i < items.Length; i++)
            {
                PriceUnit item = items[i];
                GameObject btnItem = Utility.Control("Item" + item.ID, goStoreWnd);
                mGoDic.Add("Item" + item.ID, btnItem);
                // The label is the name, a space, then the price, e.g. a row with NAME "Gems" and
                // PRICE 100 reads "Gems 100".
                Utility.Control("Text", btnItem).GetComponent<Text>().text = item.NAME + " " + item.PRICE.ToString();
                // item is declared inside the loop body, so each delegate captures its own row
                // rather than the last one.
                UIEvent.Inst.RegClick(btnItem, delegate (BaseEventData arg0) { OnClickBtnItem(item); });
            }
        }

        private void OnClickBtnItem(PriceUnit item)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            // Money rows pass their ID less 6, e.g. row 8 calls doPay(2).
            if (item.TYPE != 0)
            {
                // DllImportMgr.Pay answers with ID - 6 and reads row 6 + that back.
                DllImportMgr.Inst.doPay(item.ID - 6);
                return;
            }

            int curCoin = Common<LoginCom>.Inst.RspData.pdata.curCoin;
            // A price equal to the balance passes, e.g. 100 coins buys a 100-coin row; only a
            // higher price shows the message.
            if (item.PRICE > curCoin)
            {
                Common<MessageBox>.Inst.Show(true, null, " not enough coin ! ");
                return;
            }

            // Both calls get the same price and NUM, and both run only after the balance check.
            Common<DllImport>.Inst.BuyCoin(item.PRICE, item.NUM);
            Common<BuyCom>.Inst.SingleBuyMoney(item.PRICE, item.NUM);
        }

        private void OnClickBtnClose(BaseEventData arg0)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            Show(false);
            // Closing hides the store first, then fires OPENWND for the home window.
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
        }

        public void UpdateData()
        {
            // Reads the balances straight from LoginCom's last response, so it shows whatever that
            // data held when called.
            mGoDic["TxtCoin"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curCoin.ToString();
            mGoDic["TxtGem"].GetComponent<Text>().text = Common<LoginCom>.Inst.RspData.pdata.curGem.ToString();
        }

        public void Show(bool bShow)
        {
            Utility.Show(goStoreWnd, bShow);
        }
    }
}
