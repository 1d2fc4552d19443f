/*
 * Passes game events to methods of the current Android activity through Unity's Java bridge: SDK
 * start-up, ads, payment, login, level start, finish and fail, and purchases. Every public method
 * works the same way. It logs the call, and on Android it reads the static currentActivity from
 * UnityPlayer and calls the Java method of the same name with its arguments. On any other platform
 * it only logs. The class derives from Common<DllImport>, and each instance creates its
 * UnityPlayer class handle once, in a field initializer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Melnolix
{
    /// <summary>
    /// <para>class: Android调用类</para>
    /// </summary>
    public class DllImport : Common<DllImport>
    {
        /// <summary>
        /// Only logs; the AndroidJc field below is already set when this runs, because C# field
        /// initializers run before the constructor body.
        /// </summary>
        public DllImport()
        {
            Melnolix.Log.Inst.Info(" DllImport Construct ");
        }
        /// <summary>
        /// Handle to Unity's UnityPlayer Java class; every method uses it to read the
        /// currentActivity static field.
        /// </summary>
        public AndroidJavaClass AndroidJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        // ---------------------------------------------------------
        public void DHSDKInit()
        {
            Melnolix.Log.Inst.Info(" DllImport.DHSDKInit ");
            // The Java bridge is used only when running on an Android device; the editor and other
            // platforms just log.
            if (Application.platform == RuntimePlatform.Android)
            {
                // currentActivity is read fresh on each call, so the call goes to whichever
                // activity is current at that moment.
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // AndroidJavaObject.Call finds the Java method by name and argument types at run
                // time, so the activity must have a public InitDHSDK that takes no arguments.
                AndroidJo.Call("InitDHSDK");
                Melnolix.Log.Inst.Info(" AndroidJo.DHSDKInit ");
            }
            else
                Melnolix.Log.Inst.Info("DHSDKInit in other platform");
        }
        // ---------------------------------------------------------
        public void PlayAdv(int adType)
        {
            Melnolix.Log.Inst.Info(" DllImport.PlayAdv ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // adType is passed as a Java int, so the activity's PlayAdv must take exactly one
                // int.
                AndroidJo.Call("PlayAdv", adType);
                Melnolix.Log.Inst.Info(" AndroidJo.PlayAdv ");
            }
            else
                Melnolix.Log.Inst.Info("PlayAdv in other platform");
        }
        // ---------------------------------------------------------
        public void Pay(int payType)
        {
            Melnolix.Log.Inst.Info(" DllImport.Pay ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Sends Common<Config>.Inst.SystemUID first and payType second, so the Java Pay
                // method must declare its parameters in that order.
                AndroidJo.Call("Pay", Common<Config>.Inst.SystemUID, payType);
                Melnolix.Log.Inst.Info(" AndroidJo.Pay ");
            }
            else
                Melnolix.Log.Inst.Info("Pay in other platform");
        }
        // ---------------------------------------------------------
        public void Login()
        {
            Melnolix.Log.Inst.Info(" DllImport.Login ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Login is called with no arguments.
                AndroidJo.Call("Login");
                Melnolix.Log.Inst.Info(" AndroidJo.Login ");
            }
            else
                Melnolix.Log.Inst.Info("Login in other platform");
        }

        // ---------------------------------------------------------
        public void StartLevel(int index)
        {
            Melnolix.Log.Inst.Info(" DllImport.StartLevel ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // The level index is passed on unchanged as the only argument.
                AndroidJo.Call("StartLevel", index);
                Melnolix.Log.Inst.Info(" AndroidJo.StartLevel ");
            }
            else
                Melnolix.Log.Inst.Info("StartLevel in other platform");
        }
        // ---------------------------------------------------------
        public void FinishLevel(int index)
        {
            Melnolix.Log.Inst.Info(" DllImport.FinishLevel ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Same pattern as StartLevel; the Java FinishLevel must take one int.
                AndroidJo.Call("FinishLevel", index);
                Melnolix.Log.Inst.Info(" AndroidJo.FinishLevel ");
            }
            else
                Melnolix.Log.Inst.Info("FinishLevel in other platform");
        }
        // ---------------------------------------------------------
        public void FailLevel(int index)
        {
            Melnolix.Log.Inst.Info(" DllImport.FailLevel ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Same pattern as StartLevel; the Java FailLevel must take one int.
                AndroidJo.Call("FailLevel", index);
                Melnolix.Log.Inst.Info(" AndroidJo.FailLevel ");
            }
            else
                Melnolix.Log.Inst.Info("FailLevel in other platform");
        }
        // ---------------------------------------------------------
        public void BuyCoin(int price, int coin)
        {
            Melnolix.Log.Inst.Info(" DllImport.BuyCar ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Price goes before coin, following this method's own parameter order.
                AndroidJo.Call("BuyCoin", price, coin);
                Melnolix.Log.Inst.Info(" AndroidJo.BuyCoin ");
            }
            else
                Melnolix.Log.Inst.Info("BuyCoin in other platform");
        }
        // ---------------------------------------------------------
        public void BuyCar(int index, int price)
        {
            Melnolix.Log.Inst.Info(" DllImport.BuyCar ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Index comes first and price second, the reverse of BuyCoin's price-first order,
                // so callers must not swap the arguments.
                AndroidJo.Call("BuyCar", index, price);
                Melnolix.Log.Inst.Info(" AndroidJo.BuyCar ");
            }
            else
                Melnolix.Log.Inst.Info("BuyCar in other platform");
        }
        // ---------------------------------------------------------
        public void BuyLevel(int index, int price)
        {
            Melnolix.Log.Inst.Info(" DllImport.BuyLevel ");
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject AndroidJo = AndroidJc.GetStatic<AndroidJavaObject>("currentActivity");
                if (AndroidJo == null)
                {
                    Melnolix.Log.Inst.Error("AndroidJoIsNull");
                }

                // Same argument order as BuyCar: index, then price.
                AndroidJo.Call("BuyLevel", index, price);
                Melnolix.Log.Inst.Info(" AndroidJo.BuyLevel ");
            }
            else
                Melnolix.Log.Inst.Info("BuyLevel in other platform");
        }
    }
}
