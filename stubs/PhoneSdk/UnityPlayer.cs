// Stand-in of the phone SDK (ads, billing, sign-in) behind the Android activity; not the real SDK.
// Built into the UnityEngine stand-in, which reaches it through AndroidJavaClass/AndroidJavaObject.
// Answers go to the game's DllImportMgr object as UnitySendMessage would, on the next frame.
using UnityEngine;

namespace PhoneSdk
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        internal static object Class(string className)
        {
            return new UnityPlayer();
        }
    }

    public class Activity
    {
        private const string Receiver = "DllImportMgr";

        private static void Record(string call)
        {
            Debug.Log("[phone] " + call);
        }

        /// <summary>The SDK starts and hands over the device's id.</summary>
        public void InitDHSDK()
        {
            Record("InitDHSDK");
            Engine.SendMessage(Receiver, "OBVINORInit", "");
            Engine.SendMessage(Receiver, "DidSet", SystemInfo.deviceUniqueIdentifier);
        }

        /// <summary>The ad is always watched to the end.</summary>
        public void PlayAdv(int adType)
        {
            Record("PlayAdv " + adType);
            Engine.SendMessage(Receiver, "PlayAdvDone", adType.ToString());
        }

        /// <summary>Sign-in always succeeds.</summary>
        public void Login()
        {
            Record("Login");
            Engine.SendMessage(Receiver, "Login", "");
        }

        /// <summary>Billing answers unpaid.</summary>
        public void Pay(string uid, int payType)
        {
            Record("Pay " + payType);
            Engine.SendMessage(Receiver, "PayFailed", payType.ToString());
        }

        public void StartLevel(int index) { Record("StartLevel " + index); }
        public void FinishLevel(int index) { Record("FinishLevel " + index); }
        public void FailLevel(int index) { Record("FailLevel " + index); }
        public void BuyCoin(int price, int coin) { Record("BuyCoin " + price + " " + coin); }
        public void BuyCar(int index, int price) { Record("BuyCar " + index + " " + price); }
        public void BuyLevel(int index, int price) { Record("BuyLevel " + index + " " + price); }
    }
}
