/*
 * Finds the LoadingWnd object under GameSingleton once in Init and shows or hides it through
 * Utility.Show; Init must run before Show.
 */
using UnityEngine;

namespace Melnolix
{
    public class Loading : Common<Loading>
    {
        private GameObject goLoading;

        public void Init()
        {
            GameObject gameSingleton = GameObject.Find("/GameSingleton");
            goLoading = Utility.Control("LoadingWnd", gameSingleton);
        }

        public void Show(bool bShow)
        {
            Utility.Show(goLoading, bShow);
        }
    }
}
