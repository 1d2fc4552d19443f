/*
 * Handles the visitor login round trip. VisitorLogin shows the loading panel and sends a GET with
 * the device id, and AfterLogin checks for an HTTP error. SingleLogin then parses the JSON body
 * into rspData, saves local records and fires the UI events that open the home window and refresh
 * data. A request error or an empty reply shows a message box whose OK button quits the
 * application.
 */
using UnityEngine;
using LitJson;

namespace Melnolix
{
    public class LoginCom : Common<LoginCom>
    {
        /// <summary>
        /// These types mirror the server's JSON, and LitJson maps keys to public field names, so
        /// renaming a field changes what is read.
        /// </summary>
        public struct loginData
        {
            public int gender;
            public int age;
            public string nickname;
            public int login_type;
            public string deviceId;
        }

        public struct CarInfo
        {
            public string name;
            public int id;
            public int cost;
            public bool unlock;

        };

        public struct Stageinfo
        { 
            public string name; 
            public int id; 
            public int cost; 
            public bool unlock; 
            public int score; 
        };

        public class playerData
        { 
            public SmartInt curCoin; 
            public SmartInt curGem;

            public int BestScore; 
            public float StageProc; 
            public int BestDis; 
            public int BestCombo; 
            public int SumEnermy; 
            public int SumCoin; 
            public int SumGem;
            public CarInfo[] cars; 
            public Stageinfo[] stages;
        };

        public class rspData
        {
            public int code;
            public loginData ldata;
            public playerData pdata;
            public string msg;
        }

        /// <summary>
        /// Shared with PlayerCom.AfterGetUserInfo, which replaces it when the server answers with
        /// code 200.
        /// </summary>
        public rspData mRspData = new rspData();

        public rspData RspData
        {
            get { return mRspData; }
            set { mRspData = value; }
        }

        /// <summary>
        /// Writes into Common&lt;LoginCom&gt;.Inst rather than this instance, and takes any
        /// non-empty body as a login without reading code. A body that is not valid JSON makes
        /// JsonMapper throw.
        /// </summary>
        public void SingleLogin(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                Common<MessageBox>.Inst.Show(true, new MessageBox.OnClickOkCallBack(MessageBoxClickOk), "Init Error");
                return;
            }

            Common<LoginCom>.Inst.mRspData = JsonMapper.ToObject<rspData>(content);

            // 更新本地玩家记录
            Common<DataPrefs>.Inst.SaveData();

            Common<Loading>.Inst.Show(false);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.OPENWND, EventCom.WND_ID.HOME_WND);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);

            // The network state is only reported to the UI; login has already completed either
            // way.
            if(Utility.CheckNetWork())
            {
                UIEvent.Inst.FireEvent(EventCom.EVENT_ID.NETWORK, EventCom.WND_ID.MAX);
            }
            else
            {
                UIEvent.Inst.FireEvent(EventCom.EVENT_ID.NETWORKERROR, EventCom.WND_ID.MAX);
            }
        }

        /// <summary>
        /// Every part starts with '&amp;', so the result is meant to follow an existing query
        /// parameter, and values are inserted as given. Example: plat 1, version 3 and channel 0
        /// give "&amp;platform=1&amp;version=3&amp;version_code=...&amp;channel=0&amp;...".
        /// </summary>
        public string UrlFormat(int plat, int version, string vcode, int channel, string uid, string sid, string sign)
        {
            return "&platform=" + plat.ToString() +
                "&version=" + version.ToString() +
                "&version_code=" + vcode +
                "&channel=" + channel.ToString() +
                "&uid=" + uid +
                "&sid=" + sid +
                "&sign=" + sign;
        }

        // login with local device id default is android device.
        public void VisitorLogin()
        {
            Common<Loading>.Inst.Show(true);
            //游客登陆方式
            string url =
                Common<Config>.Inst.VisitorAPI
                + "?platform=" + 2
                + "&device_id=" + Common<Config>.Inst.SystemUID;

            HttpClient.Inst.GetRequest(url, AfterLogin);
        }

        private void AfterLogin(WWW www)
        {
            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, new MessageBox.OnClickOkCallBack(MessageBoxClickOk), www.error);
                return;
            }
            Common<Loading>.Inst.Show(false);
            SingleLogin(www.text);
        }

        private void MessageBoxClickOk()
        {
            Application.Quit();
        }
    }
}
