/*
 * Static helpers for UI objects, DOTween animations and coordinate conversion. Windows are hidden
 * by moving them 4000 units up rather than by deactivating them. WorldToUI maps a world position
 * to an offset from the centre of the Canvas reference resolution.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Melnolix
{
    public class Utility
    {
        /// <summary>
        /// GetComponentsInChildren includes the parent itself but skips inactive children by
        /// default, and the first name match in that order wins.
        /// </summary>
        public static GameObject Control(string name, GameObject parent)
        {
            if (parent == null)
                return null;

            Transform[] ts = parent.GetComponentsInChildren<Transform>();

            foreach (Transform t in ts)
            {
                if (t.name == name)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Objects stay active, so their scripts keep running while hidden. Showing puts them back
        /// at the local origin, so any other resting position is lost.
        /// </summary>
        public static void Show(GameObject goParent, bool bShow)
        {
            if (goParent != null)
            {
                if (bShow)
                {
                    goParent.transform.localPosition = Vector3.zero;
                }
                else
                {
                    goParent.transform.localPosition = new Vector3(0.0f, 4000.0f, 0.0f);
                }
            }
        }

        public static void SetBtnGray(GameObject go, bool gray)
        {
            if (go == null)
            {
                return;
            }

            if (gray)
            {
                // Loads the gray material from Resources on each call; go must have a RawImage or
                // this throws.
                go.GetComponent<RawImage>().material = Resources.Load("UITextures/Gray_mat") as Material;
            }
            else
            {
                go.GetComponent<RawImage>().material = null;
            } 
        }

        public static void RawImageChangeSprite(GameObject go, string path)
        {
            if (go == null)
            {
                Log.Inst.Warn(" RawImage's GameObject is null ");
                return;
            }

            RawImage ri = go.GetComponent<RawImage>();

            if (ri == null)
            {
                Log.Inst.Warn(" Component RawImage is null ");
                return;
            }

            ri.texture = Resources.Load(path) as Texture2D;
        }

        public static void DOItemTween(GameObject go, Vector3[] vKeyFrame, float dt = 0.1f)
        {
            // Builds a Catmull-Rom path through the key frames, closed back to the start by
            // SetOptions(true), and turns the object to look slightly ahead along it. dt is the
            // duration of the whole path.
            Tween t = go.transform.DOPath(vKeyFrame, dt, PathType.CatmullRom, PathMode.Full3D, 10).SetOptions(true, AxisConstraint.None, AxisConstraint.None).SetLookAt(0.001f);
            t.SetEase(Ease.Linear);
            t.SetLoops(0);
        }

        public static void DOTweenMove(Vector3[] vTo, GameObject go, float dt = 0.1f)
        {
            if(go == null)
            {
                return;
            }
            // Each step is appended, so the moves play one after another and the total time is dt
            // times the point count; 3 points at 0.1 give 0.3 seconds. An empty array makes an
            // empty sequence.
            Sequence SQ = DOTween.Sequence();
            int i = vTo.Length;
            for(int j = 0; j<i; j++)
            {
                SQ.Append(go.transform.DOMove(vTo[j], dt, false));
            }
        }

        public static void DOTweenScale(Vector3[] vTo, GameObject go, float dt = 0.1f)
        {
            if (go == null)
            {
                return;
            }
            Sequence SQ = DOTween.Sequence();
            int i = vTo.Length;
            for (int j = 0; j < i; j++)
            {
                SQ.Append(go.transform.DOScale(vTo[j], dt));
            }
        }

        public static Vector3 WorldToUI(Vector3 pos)
        {
            // Both lookups run on every call and throw if either object is missing.
            CanvasScaler UIRoot = GameObject.Find("/GameSingleton/UIRoot/Canvas").GetComponent<CanvasScaler>();
            Camera UICamera = GameObject.Find("/GameSingleton/UICamera").GetComponent<Camera>();

            float GuiWidth = UIRoot.referenceResolution.x;
            float GuiHeight = UIRoot.referenceResolution.y;

            Vector3 worldPos = pos;

            //把世界坐标转换为视图坐标
            Vector3 viewPos = UICamera.WorldToViewportPoint(worldPos);

            //把视图坐标映射到GUI二维坐标系
            Vector3 guiPos = new Vector3(viewPos.x * GuiWidth - GuiWidth * 0.5f, viewPos.y * GuiHeight - GuiHeight * 0.5f, 0);

            return guiPos;
        }

        /// <summary>
        /// Only reflects whether any network is reachable, not whether a server answers.
        /// </summary>
        public static bool CheckNetWork()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }
    }
}
