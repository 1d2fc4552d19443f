/*
 * Loads and saves the player's data as JSON. Init checks a PlayerPrefs marker: on first run it
 * passes the bundled init JSON to LoginCom.SingleLogin and sets the marker. Later runs read the
 * save file from the persistent data path and fall back to the bundled JSON if it is empty.
 * SaveData writes LoginCom's mRspData back to that file. CheckDailyFirst keeps a timestamp in
 * PlayerPrefs to tell whether more than a day has passed.
 */
using System;
using UnityEngine;

namespace Melnolix
{
    public class DataPrefs : Common<DataPrefs>
    {
        public string LoginKey = "FirsLogin";
        public string InitJsonData = "TxtTables/InitData";
        public string InitJsonFillData = "TxtTables/InitDataFilll";
        public string SaveJsonData = "SaveData.txt";
        public string DailyFirstKey = "DailyFirst";

        public DataPrefs()
        {

        }

        public bool CheckFirstLogin()
        {
            return PlayerPrefs.HasKey(LoginKey);
        }

        public void Init()
        {
            if (!CheckFirstLogin())
            {
                TextAsset textAsset = (TextAsset)UnityEngine.Resources.Load(InitJsonData);
                Common<LoginCom>.Inst.SingleLogin(textAsset.text);
                // The marker is set only after SingleLogin returns, so an exception while loading
                // leaves the next run treated as a first run.
                PlayerPrefs.SetString(LoginKey, LoginKey);
            }
            else
            {

                string jsondata = FileInfo.ReadFromDataPath(SaveJsonData);
                if (string.IsNullOrEmpty(jsondata))
                {
                    TextAsset textAsset = (TextAsset)UnityEngine.Resources.Load(InitJsonData);
                    jsondata = textAsset.text;
                }
                Common<LoginCom>.Inst.SingleLogin(jsondata);
            }
        }

        public void SaveData()
        {
            string savejsonData = LitJson.JsonMapper.ToJson(Common<LoginCom>.Inst.mRspData);
            FileInfo.WriteDataPath(SaveJsonData, savejsonData);
        }

        public bool CheckDailyFirst()
        {
            if (!PlayerPrefs.HasKey(DailyFirstKey))
            {
                // A TimeSpan built from DateTime.Now.Ticks gives local time as seconds since year
                // 1.
                TimeSpan timeSpan = new TimeSpan(System.DateTime.Now.Ticks);
                double miao = timeSpan.TotalSeconds;
                PlayerPrefs.SetString(DailyFirstKey, miao.ToString());
                return true;
            }

            string timeString = PlayerPrefs.GetString(DailyFirstKey);
            double m_miao = double.Parse(timeString);

            TimeSpan m_timeSpan = new TimeSpan(System.DateTime.Now.Ticks);
            double m_curtime = m_timeSpan.TotalSeconds;

            // The window is a rolling 86400 seconds, not a calendar day: stored at 10:00, a check
            // at 09:00 the next day gives 82800 and returns false.
            if (m_curtime - m_miao > 24 * 60 * 60)
            {
                PlayerPrefs.SetString(DailyFirstKey, m_curtime.ToString());
                return true;
            }

            return false;
        }

        public void CheckDailyFirstLogin()
        {
            if (CheckDailyFirst())
            {

            }

        }

        public void Cheat(bool bCheat)
        {
            if (bCheat)
            {
                // This only changes the resource path, so it affects Init only if it is called
                // before Init.
                InitJsonData = InitJsonFillData;


            }
        }
    }
}
