/*
 * Queues pickup feedback raised elsewhere and plays it from Update. Collected effect objects fly
 * along a curved DOTween path to an energy slot on the start window. Scale pulses run over the
 * animated pieces gathered for each block. Update empties the fly queue fully, then serves at most
 * one pulse request per frame. After each flight's duration, a coroutine refreshes the energy UI
 * and shows an add effect only when the energy sum has risen since the last refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Melnolix;
using DG.Tweening;

/// <summary>
/// Building mgr.
/// </summary>
public class BuildingMgr : MonoBehaviour 
{
    private GameObject goDst = null;
    private GameObject goParent;
    private float offset = 0.0f;
    /// <summary>
    /// Set in Start, so it is still null for any caller that runs before this component's Start.
    /// </summary>
    public static BuildingMgr Inst;
    
    /// <summary>
    /// Energy sum seen at the last UI refresh; StartUIEffect compares against it to decide whether
    /// the add effect plays.
    /// </summary>
    int mPreSum = 0;
    /// <summary>
    /// Scale keyframes for the block pulse, filled in Start.
    /// </summary>
    Vector3[] vProcess = new Vector3[3];
    Vector3[] vItemProcess = new Vector3[5];

    /// <summary>
    /// One entry per collected block; bHas false marks a block with none of the animated pieces,
    /// kept so that list positions stay one per block.
    /// </summary>
    public class AnimaGameObject
    {
        public bool bHas;
        public GameObject goAnim;
    }

    /// <summary>
    /// Pending flight: Dir is 1, 2 or 3 for left, middle or right, the values Item.getItemDir
    /// produces.
    /// </summary>
    public class ItemFlyGameObject
    {
        public int Dir;
        public GameObject goItem;
    }
    private List<AnimaGameObject> mListGoAnim = new List<AnimaGameObject>();
    /// <summary>
    /// Each entry asks for one pulse; DoAnimation only uses how many entries there are.
    /// </summary>
    private Queue<bool> mAnimationQue = new Queue<bool>();
    private Queue<ItemFlyGameObject> mDoTgOQue = new Queue<ItemFlyGameObject>();

    private void Start()
    {
        // The keyframes stretch z by 20% and return: (1,1,1) to (1,1,1.2) to (1,1,1).
        Vector3 v1 = new Vector3(1, 1, 1);
        Vector3 v2 = new Vector3(1, 1, 1.2f);
        Vector3 v3 = new Vector3(1, 1, 1);
        vProcess[0] = v1;
        vProcess[1] = v2;
        vProcess[2] = v3;
		// Parent for flying effects; ItemTweenRoad reparents each one here, so an object must
		// exist at this scene path.
		goParent = GameObject.Find("/GameSingleton/UIRoot/Canvas/StartWnd/Effect2D");
        BuildingMgr.Inst = this;
    }

    /// <summary>
    ///  入队拾取宝石动画队列
    /// </summary>
    public void EnqueueItemGem()
    {
        mAnimationQue.Enqueue(true);
    }

    /// <summary>
    /// 入队拾取金币宝石飞路线队列
    /// </summary>
    public void EnqueueDoTweenItem(GameObject go, int dir)
    {
        ItemFlyGameObject itemGo = new ItemFlyGameObject();
        itemGo.goItem = go;
        itemGo.Dir = dir;
        mDoTgOQue.Enqueue(itemGo);
    }


    /// <summary>
    ///    搜集几种动画物体，动作标准
    /// </summary>
    public void CollectAnimaGameObject( GameObject parent )
    {
        // Child names are tried in this order and only the first match is recorded, so each call
        // adds exactly one entry.
        GameObject obj1 = Utility.Control("Block_1_lan01", parent);
        if (obj1)
        {
            AnimaGameObject anim = new AnimaGameObject();
            anim.bHas = true;
            anim.goAnim = obj1;
            mListGoAnim.Add(anim);
            return;
        }
        GameObject obj2 = Utility.Control("Block_2_lan02", parent);
        if (obj2)
        {
            AnimaGameObject anim = new AnimaGameObject();
            anim.bHas = true;
            anim.goAnim = obj2;
            mListGoAnim.Add(anim);
            return;
        }
        GameObject obj3 = Utility.Control("Block_1_chuan", parent);
        if (obj3)
        {
            AnimaGameObject anim = new AnimaGameObject();
            anim.bHas = true;
            anim.goAnim = obj3;
            mListGoAnim.Add(anim);
            return;
        }
        // No animated child found: a placeholder still goes in, so RemoveOldOne can drop entries
        // by block count.
        AnimaGameObject emptyanim = new AnimaGameObject();
        emptyanim.bHas = false;
        emptyanim.goAnim = null;
        mListGoAnim.Add(emptyanim);

    }

    /// <summary>
    /// Drops the oldest count entries from the front; List.RemoveRange throws if count is negative
    /// or exceeds the list size.
    /// </summary>
    public void RemoveOldOne(int count)
    {
        //去掉跑过去的
        mListGoAnim.RemoveRange(0, count);
    }


    private void DoAnimation()
    {
        // At most one request is served per frame; three enqueues in one frame pulse on three
        // successive frames.
        if (mAnimationQue.Count > 0)
        {
            bool bIs = mAnimationQue.Dequeue();
            int count = mListGoAnim.Count;
            for (int i = 0; i < count; ++i)
            {
                if (mListGoAnim[i].bHas)
                {
                    // Every recorded piece pulses together over 0.1 seconds.
                    Utility.DOTweenScale(vProcess, mListGoAnim[i].goAnim, 0.1f);
                }
            }
        }
    }

    private IEnumerator StartUIEffect( float delay )
    {
        // The sum is read before the wait, while mPreSum still holds the value from the previous
        // refresh.
        int CurSum = Common<EnergyMgr>.Inst.SumPoint();
        yield return new WaitForSeconds(delay );
        // Example: with mPreSum 3 and CurSum 4 the add effect plays; a later CurSum of 4 again
        // shows only the full effect.
        if (mPreSum < CurSum)
        {
            Common<UIManager>.Inst.ShowUIAddEffect(CurSum);
        }
        Common<UIManager>.Inst.ShowUIFullEffect(CurSum);
        mPreSum = CurSum;
		Common<EnergyMgr>.Inst.ValidateUI ();
    }



    private void LeftmySequence(GameObject go,Vector3 vDst)
    {
        // The path takes 0.8 s, and the UI refresh below is delayed by the same amount so that it
        // follows the arrival.
        float dur = 0.8f;
        Vector3 point0 = go.transform.position;
        Vector3 end = vDst;
        // The control point stays at start height, with x picked between start and target, which
        // bends the curve sideways toward the target.
        Vector3 point1 = new Vector3(Random.Range(point0.x, end.x), point0.y, end.z);
        Vector3[] waypoint = new Vector3[3] { point0, point1, end };
        Tween flyTween = go.transform.DOPath(waypoint, dur, PathType.CatmullRom).SetOptions(false).
                         SetLookAt(0.01f).SetEase(Ease.Linear).SetLoops(0);
        StartCoroutine(StartUIEffect(dur));
    }


    private void MidmySequence(GameObject go, Vector3 vDst)
    {
        float dur = 0.8f;
        Vector3 point0 = go.transform.position;
        Vector3 end = vDst;
        // x is drawn between end.x and its absolute value: for end.x of -2 it falls in -2..2, and
        // for a positive end.x it is end.x itself. The point also sits 0.3 above the start.
        Vector3 point1 = new Vector3(Random.Range(end.x, System.Math.Abs(end.x)), point0.y + 0.3f, end.z);
        Vector3[] waypoint = new Vector3[3] { point0, point1, end };
        Tween flyTween = go.transform.DOPath(waypoint, dur, PathType.CatmullRom).SetOptions(false).
                         SetLookAt(0.01f).SetEase(Ease.Linear).SetLoops(0);

        StartCoroutine(StartUIEffect(dur));
    }

    private void RightmySequence(GameObject go, Vector3 vDst)
    {
        float dur = 0.8f;
        Vector3 point0 = go.transform.position;
        Vector3 end = vDst;
        // The control point is lifted 1 above the start, with x between the start and the absolute
        // target x, giving the highest arc of the three.
        Vector3 point1 = new Vector3(Random.Range(point0.x, System.Math.Abs(end.x)), point0.y + 1, end.z);
        Vector3[] waypoint = new Vector3[3] { point0, point1, end };
        Tween flyTween = go.transform.DOPath(waypoint, dur, PathType.CatmullRom).SetOptions(false).
                         SetLookAt(0.01f).SetEase(Ease.Linear).SetLoops(0);

        StartCoroutine(StartUIEffect(dur));
    }


    private void ItemTweenRoad(int dir,GameObject go)
    {
        // Reparenting and zeroing the local position makes the flight start at goParent's origin,
        // not where the item was picked up.
        go.transform.parent = this.goParent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        Vector3 v;
        switch (dir)
        { 
            case 1:
                // The target slot is chosen by the current energy level, cast to int for
                // GetEnergyPos.
                v = Common<StartWnd>.Inst.GetEnergyPos((int)Common<EnergyMgr>.Inst.EnergyLV);
                LeftmySequence(go, v);
                break;
            case 2:
                v = Common<StartWnd>.Inst.GetEnergyPos((int)Common<EnergyMgr>.Inst.EnergyLV);
                MidmySequence(go, v);
                break;
            case 3:
                v = Common<StartWnd>.Inst.GetEnergyPos((int)Common<EnergyMgr>.Inst.EnergyLV);
                RightmySequence(go, v);
                break;
            // Any other Dir leaves the object reparented but not flown.
            default:
                break;
        }
    }

    private void DoTweenItemFly()
    {
        // The whole queue is drained each frame, so every flight requested since the last Update
        // starts now.
        while (mDoTgOQue.Count > 0)
        {
            ItemFlyGameObject itemGo = mDoTgOQue.Peek();
            ItemTweenRoad(itemGo.Dir, itemGo.goItem);
            // The entry is removed only after its flight has been started.
            mDoTgOQue.Dequeue();
        }
    }

    private void Update()
    {
        DoTweenItemFly();
        DoAnimation();
    }


}
