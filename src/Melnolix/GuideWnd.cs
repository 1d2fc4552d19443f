/*
 * Shows a first-play guide of four pages loaded from UITextures/GuideWnd/1 to 4, advanced by any
 * click on the window. Finishing writes GuideKey to PlayerPrefs, hides the window and calls the
 * callback given to Show, so CheckPrefs reports the guide as seen from then on.
 */
namespace Melnolix
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuideWnd : Common<GuideWnd>
    {
        private int Count;
        private GameObject goGuideWnd;
        public FinishGuideCallback FinisGuide;
        private string GuideKey = "GuideKey";

        public bool CheckPrefs()
        {
            return PlayerPrefs.HasKey(this.GuideKey);
        }

        public void Init()
        {
            GameObject target = GameObject.Find("/GameSingleton");
            this.goGuideWnd = Utility.Control("GuideWnd", target);
            UUIEventListener.Get(this.goGuideWnd).onClick = new UUIEventListener.VoidDelegate(this.OnClickBtnImg);
        }

        private void OnClickBtnImg(GameObject go)
        {
            SoundManager.Inst.PlayingSound("ClickBtn");
            // Show puts Count back to page 1; clicks show pages 2 to 4, and the fourth click
            // finishes.
            this.Count++;
            if (this.Count > 4)
            {
                // Stores 5. CheckPrefs tests only whether the key exists, not the stored value.
                PlayerPrefs.SetInt(this.GuideKey, this.Count);
                Utility.Show(this.goGuideWnd, false);
                if (this.FinisGuide != null)
                {
                    this.FinisGuide();
                }
            }
            else
            {
                RawImage image = this.goGuideWnd.GetComponent<RawImage>();
                image.texture = Resources.Load("UITextures/GuideWnd/" + this.Count.ToString()) as Texture2D;
            }
        }

        /// <summary>
        /// Resets to page 1 and replaces the callback on every call, including when bShow is false.
        /// </summary>
        public void Show(bool bShow, FinishGuideCallback callback)
        {
            Utility.Show(this.goGuideWnd, bShow);
            this.FinisGuide = callback;
            this.Count = 1;
            RawImage image = this.goGuideWnd.GetComponent<RawImage>();
            image.texture = Resources.Load("UITextures/GuideWnd/" + this.Count.ToString()) as Texture2D;
        }

        public delegate void FinishGuideCallback();
    }
}
