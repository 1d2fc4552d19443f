/*
 * Grants rewards for watched ads to the locally stored player data and reports ad views to a
 * server. The Single methods change currency on LoginCom's response data, save it through
 * DataPrefs, then fire UPDATEDATA so the UI refreshes. ReportAdv sends a GET request with the
 * device id. AfterAdv shows HTTP errors or a 201 message in a message box and asks PlayerCom to
 * refresh user info on 200.
 */
using UnityEngine;
using LitJson;


namespace Melnolix
{
    public class AdvCom : Common<AdvCom>
    {
        private RspData mRspData;

        public AdvCom() { }

        public void SingleHomeAdv()
        {
            // The current balance and the running total both rise by 30, so SumGem tracks
            // everything ever earned.
            Common<LoginCom>.Inst.RspData.pdata.curGem += 30;
            Common<LoginCom>.Inst.RspData.pdata.SumGem += 30;
            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
        }

        public void SingleEndAdv()
        {
            Common<LoginCom>.Inst.RspData.pdata.curCoin += 200;
            Common<LoginCom>.Inst.RspData.pdata.SumCoin += 200;
            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
        }

        public void SingleEndAdvDoubel()
        {
            // Adds the coins and gems from the last match once more; saving and the UI event are
            // left to this method.
            Common<EndCom>.Inst.DoubleReward();
            Common<DataPrefs>.Inst.SaveData();
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
        }

        string UrlFormat()
        {
            // If SystemUID is empty it logs an error but still returns it, giving an empty
            // device_id value.
            return "?device_id=" + Common<Config>.Inst.SystemUID;
        }

        public void ReportAdv()
        {
            string url = Common<Config>.Inst.AdvAPI + UrlFormat();
            HttpClient.Inst.GetRequest(url, AfterAdv);
        }
        
        void MessageBoxClickOk()
        {

        }

        void AfterAdv(WWW www)
        {

            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, www.error);
                return;
            }

            // Codes other than 200 and 201 are parsed but produce no action.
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
