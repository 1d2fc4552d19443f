/*
 * Holds the server endpoints and the device identity. Each API property joins a base URL and a
 * path. The login and visitor properties ending in s, plus the ad, report, buy and info endpoints,
 * use the HTTPS base; LoginAPI and VisitorAPI use the HTTP base on port 8080. SystemUID wraps
 * AndroidUid and logs an error whenever it is read while empty.
 */
using UnityEngine;

namespace Melnolix
{
    public class Config : Common<Config>
    {
        string AuthsUrl = "https://api.racer.example/racer/";
        string AuthUrl = "http://api.racer.example:8080/racer/";
        string LoginUrl = "login_api/dh_login";
        string VisitorUrl = "login_api/visitor_login";
        string AdvUrl = "";
        string MatchUrl = "user_api/reportMatch";
        string ShopUrl = "shop_api/buy";
        string GetInfoUrl = "user_api/getUserInfo";

        /// <summary>
        /// Platform and verSion are public fields that other code can read or change.
        /// </summary>
        public int Platform = 1;
        public string verSion = "1.0.0";

        string AndroidUid = "";

        public string LoginsAPI
        {
            get { return AuthsUrl + LoginUrl; }
        }

        public string VisitorsAPI
        {
            get { return AuthsUrl + VisitorUrl; }
        }

        public string LoginAPI
        {
            get { return AuthUrl + LoginUrl; }
        }

        public string VisitorAPI
        {
            get { return AuthUrl + VisitorUrl; }
        }

        public string AdvAPI
        {
            get { return AuthsUrl + AdvUrl; }
        }



        public bool bDHSDKInit { get; set; }
        public bool bDHSDKLogin { get; set; }
        public string SystemUID
        {
            get
            {
                // The empty value is still returned after logging, so URL builders get an empty
                // device_id instead of an exception.
                if (string.IsNullOrEmpty(AndroidUid))
                {
                    Log.Inst.Error("UnityAndroid is null!!");
                }
                return AndroidUid;
            }
            set
            {
                AndroidUid = value;
            }
        }

        public string ReportAPI
        {
            get { return AuthsUrl + MatchUrl; }
        }

        public string BuyAPI
        {
            get { return AuthsUrl + ShopUrl; }
        }

        public string GetInfoAPI
        {
            get { return AuthsUrl + GetInfoUrl; }
        }



    }
}
