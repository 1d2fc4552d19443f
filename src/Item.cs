/*
 * Handles one coin, gem, obstacle or power-up on the track. ItemGet applies its effect by
 * typeItem, spawns hit and under-car effects that add a second layer at higher combo states, and
 * parks the object at (-100,-100,-100) once used. Coin and gem pickups also show a floating combo
 * number and pass a fly effect to BuildingMgr, which moves it to the energy UI. Static counters
 * shared by all items track runs of pickups whose names end in consecutive numbers. UseAbsorb
 * pulls the item toward a target each frame until it arrives, then credits it and resets it.
 */
using UnityEngine;
using System.Collections;
using Melnolix;

/// <summary>
/// Item.
/// </summary>
public class Item : MonoBehaviour 
{
    // 道具种类
    public enum TypeItem
    {
        //== 初始
        Null = 0,
        //== 金币
        Coin,
        //== 宝石
        Gem,
        //== 障碍物
        Obstacle,
        Obstacle_Roll,
        //========================
        //==【道具】
        //== 跳跃祝福符
        ItemJump,
        //== 金刚不壊符
        ItemSprite,
        //== 强力加速符
        ItemMagnet,
        //== 金币双倍符
        ItemMultiply,
        /// <summary>
        /// End is 9, the value that follows ItemMultiply (8).
        /// </summary>
        End = 9,
    };
    //加分数
    public float scoreAdd;
    //get
    public float socreBigAdd;
    //kou xue
    public int decreaseLife;

    // ID
    //BlockManager里有一个用于检查隔离的方法中会用到
    [HideInInspector]
    public int itemID;

    // 道具的作用时间
    public float duration;

    // 道具的效果参数
    public float itemEffectValue;

    // 道具的旋转动作
    public ItemRotate itemRotate;

    //效果
    public GameObject effectHitLv1;
    public GameObject effectHitLv2;
    public GameObject effectHitLv3;

    public GameObject effectCarLv1;
    public GameObject effectCarLv2;
    public GameObject effectCarLv3;

    public GameObject effectFly; //飞向UI界面的特效

    public GameObject goComboNum;
    
    /// <summary>
    /// 是否激活
    /// </summary>
    [HideInInspector]
    public bool itemActive = false;

    // 当前道具的种类
    public TypeItem typeItem;

    //碰撞后玩家的反应
    [HideInInspector]
    public bool useAbsorb = true;

    #region Combo

    // 连击计数结束值
    [HideInInspector]
    public static int mComboEnd;

    // 连击计数累加值
    [HideInInspector]
    public static int mComboCount;

    // 连击最大值
    [HideInInspector]
    public static int mComboMax;

    // 连击计数开始值
    [HideInInspector]
    public static int mComboStart = -1;

    #endregion

    #region UNITY

    /// <summary>
    /// 初始化
    /// </summary>
    void Start() { }

    #endregion

    #region Combo

    /// <summary>
    /// 计数重置
    /// </summary>
    public static void ComboReset()
    {
        // mComboStart and mComboEnd are left as they are, so the next coin or gem either extends
        // from the last index or starts a new run at 1.
        mComboCount = 0;
        mComboMax = 0;
    }

    /// <summary>
    /// 最大连击计数
    /// </summary>
    /// <returns></returns>
    public static int ComboMaxGet()
    {
        return mComboMax;
    }

    /// <summary>
    /// 当前连击计数
    /// </summary>
    /// <returns></returns>
    public static int ComboCountGet()
    {
        return mComboCount;
    }
    /// <summary>
    /// 连续收集判断
    /// </summary>
    /// <param name="goname"></param>
    /// <param name="type"></param>
    public static void ComboCount(string goname, TypeItem type)
    {
        // Example: Coin_3, Coin_4, Coin_6 give counts 1, 2, 1 and leave mComboMax at 2; any other
        // type ends the run with a count of 0.
        if (type == TypeItem.Coin || type == TypeItem.Gem)
        {
            int i = GetColItemIndex(goname);
            // An mComboStart of -1 means no run is open.
            if (mComboStart == -1)
            {
                mComboStart = i;
                mComboEnd = i;
                mComboCount = 1;
            }
            else if (i == mComboEnd + 1)
            {
                mComboEnd = i;
                mComboCount++;
            }
            else
            {
                mComboStart = i;
                mComboEnd = i;
                mComboCount = 1;
            }
        }
        else
        {
            mComboStart = -1;
            mComboCount = 0;
        }
        // The maximum is checked after every call, so it holds the longest run since ComboReset.
        if (mComboCount > mComboMax)
        {
            mComboMax = mComboCount;
        }
    }

    /// <summary>
    ///  获取Coin 或者 Gem的ID (名字的最后一位)
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    static int GetColItemIndex(string name)
    {
        // Example: "Gem_12" yields 12. A name with no underscore is parsed whole, and a last
        // segment that is not an integer makes int.Parse throw FormatException.
        if (string.IsNullOrEmpty(name)) { return -1; }
        string[] split = name.Split('_');
        int value = int.Parse(split[split.Length - 1]);
        return value;
    }
    #endregion

    #region Item 获得

    /// <summary>
    ///  碰撞拾取，分为 落地和 警察碰撞
    /// </summary>
    public void PoliceHitItemGet()
    {
        // Only coins, gems and plain obstacles react, and without crediting coins or gems; other
        // types are ignored.
        switch (typeItem)
        {
            case TypeItem.Coin:
            case TypeItem.Gem:
            case TypeItem.Obstacle:
                initItemEffect();
                HideObj();
                break;
        } 
    }

    /// <summary>
    /// 拾取道具
    /// </summary>
    public void ItemGet()
    {
        switch (typeItem)
        {
            // 得到金币
            case TypeItem.Coin :
                HitCoin();
                break;
            // 得到宝石
            case TypeItem.Gem:
                HitGem();
                break;

            case TypeItem.Obstacle:
                 HitObstacle();
                break;

            // Sprite状态
            case TypeItem.ItemSprite:
                // itemEffectValue and duration are this item's inspector values, passed on to the
                // Controller's power-up.
                Controller.Inst.SpriteFunc(itemEffectValue, duration); 
                HideObj();
                initItemEffect();
                break;
            // Magnet状态
            case TypeItem.ItemMagnet: 
                Controller.Inst.Magnet(duration); 
                HideObj();
                initItemEffect();
                break;
            // Multiply状态
            case TypeItem.ItemMultiply:
                Controller.Inst.Multiply(duration);
                Common<GameCom>.Inst.SetMultiplyTime(itemEffectValue);         
                HideObj();
                initItemEffect();
                break;
            // ItemJump, Obstacle_Roll, Null and End land here and only log an error.
            default:
                 Debug.LogError(" TypeItem.Unknown !! ");
                break;
        }
    }

    /// <summary>
    /// 隐藏物体
    /// </summary>
    public void HideObj()
    {
        // The parent is cleared first, so the local position set next is also the world position.
        transform.parent = null;
        transform.localPosition = new Vector3(-100, -100, -100);
    }

    /// <summary>
    /// 拾取金币并后续操作
    /// </summary>
    void HitCoin()
    {
        // Effects are spawned before HideObj moves the item away, because they read its current
        // position.
        Common<GameCom>.Inst.SetCoin();
        initComboNumEffect();
        initItemEffect();
        initCollectItemEffect();
        initEffectUnderCar();
        HideObj();
    }

    /// <summary>
    /// 拾取宝石
    /// </summary>
    void HitGem()
    {
        Common<GameCom>.Inst.SetGem();  
        initComboNumEffect();
        initItemEffect();
        initCollectItemEffect();
        initEffectUnderCar();
        HideObj();
    }

    /// <summary>
    ///  撞上障碍物
    /// </summary>
    void HitObstacle()
    {
        initItemEffect();
        HideObj();
    }


    #endregion

    #region ItemFly特效方向
    /// <summary>
    /// Returns 1, 2 or 3, the Dir values BuildingMgr.ItemTweenRoad accepts. A name containing
    /// several markers takes the first one checked, and a name with none counts as left.
    /// </summary>
    int getItemDir()
    {
        //=========== left mid right 固定顺序
        if (this.gameObject.name.Contains("left"))
        {
            return 1;//left
        }
        if (this.gameObject.name.Contains("mid"))
        {
            return 2;//mid
        }
        if (this.gameObject.name.Contains("right"))
        {
            return 3;//right
        }
        return 1;//left
    }
    #endregion

    #region Effect

    /// <summary>
    /// 显示combo特效
    /// </summary>
    void initComboNumEffect()
    {
        if (goComboNum == null)
        {
            Log.Inst.Error(" popup Effect goComboNum is null ! ");
            return;
        }
        // The count is read as ComboCount last left it; a count of 0 shows nothing.
        int combocount = Item.ComboCountGet();
        if (combocount <= 0)
            return;
        // Shown 1 right and 2 up from the item, and removed after 0.5 seconds through
        // BillboardScript.
        var obj = (GameObject)Instantiate(goComboNum, transform.position + new Vector3(1, 2, 0), Quaternion.identity);
        TextMesh tm = obj.GetComponent<TextMesh>();
        tm.text = combocount.ToString();
        BillboardScript dest = obj.AddComponent<BillboardScript>(); //给生成组建添加展示脚本
        dest.SetDestroyTime(0.5f);

        // Every tenth combo (10, 20, ...) grows by 0.4 instead of 0.2 over 0.3 seconds, starting
        // from this item's scale.
        if (combocount %10 == 0)
        {
            Vector3[] v1 = new Vector3[2];
            v1[0] = this.transform.localScale;
            v1[1] = v1[0] + new Vector3(0.4f, 0.4f, 0.0f);
            Melnolix.Utility.DOTweenScale(v1, obj, 0.3f);
        }
        else
        {
            Vector3[] v1 = new Vector3[2];
            v1[0] = this.transform.localScale;
            v1[1] = v1[0] + new Vector3(0.2f, 0.2f, 0.0f);
            Melnolix.Utility.DOTweenScale(v1, obj, 0.3f);
        }
    }

    /// <summary>
    /// 显示拿到ITEM特效
    /// </summary>
    void initCollectItemEffect()
    {
        if (effectFly == null)
        {
            Log.Inst.Error(" collectGem effectFly is null! ");
            return;     
        }
        var obj = (GameObject)Instantiate( effectFly, this.transform.position, Quaternion.identity);
        // BuildingMgr flies the effect on its next Update; BuildingMgr.Inst must already have been
        // set by its Start.
        BuildingMgr.Inst.EnqueueDoTweenItem(obj, this.getItemDir());
    }


    /// <summary>
    ///  拾取到物品后效果
    /// </summary>
    void initItemEffect()
    {
        //基本效果
        if (effectHitLv1 == null)
        {
            Log.Inst.Error(" InitEffect HitLv1 is null! ");
            return;
        }
        var obj = (GameObject)Instantiate(effectHitLv1, transform.position, Quaternion.identity);
        // The effect is placed at the item's local coordinates shifted 0.5 up and 0.6 in z; since
        // the effect has no parent, these act as world coordinates.
        obj.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 0.5f,
                                                  this.transform.localPosition.z + 0.6f);

        // A combo state of Yellowing or beyond adds the second hit effect over the basic one.
        if (ResourceMgr.Inst.ComboStateGet() >= ResourceMgr.ComboState.Yellowing)
        {
            if (effectHitLv2 == null)
            {
                Log.Inst.Error(" InitEffect HitLv1 is null! ");
                return;
            }
            var obj1 = (GameObject)Instantiate(effectHitLv2, transform.position, Quaternion.identity);
            obj1.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 0.5f,
                                                       this.transform.localPosition.z + 0.6f);
        }
        if (ResourceMgr.Inst.ComboStateGet() >= ResourceMgr.ComboState.Reding)
        {
        }
    }

    /// <summary>
    /// 拾取后Car下面效果
    /// </summary>
    void initEffectUnderCar()
    {
        if (effectCarLv1 == null)
        {
            Log.Inst.Error(" InitEffect  prefab is null! ");
            return;
        }
        // Spawned at the Controller and parented to it, so the effect travels with the player; z
        // is then pushed 0.4 forward in the Controller's local space.
        var obj = (GameObject)Instantiate(effectCarLv1, Controller.Inst.transform.position, Quaternion.identity);
        obj.transform.parent = Controller.Inst.transform;
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z + 0.4f);
        if (ResourceMgr.Inst.ComboStateGet() >= ResourceMgr.ComboState.Yellowing)
        {
            if (effectCarLv2 == null)
            {
                Log.Inst.Error(" InitEffect effectCarLv2 is null! ");
                return;
            }
            var obj1 = (GameObject)Instantiate(effectCarLv2, transform.position, Quaternion.identity);
            obj1.transform.parent = Controller.Inst.transform;
            // The second effect takes the first effect's local position, including the 0.4 offset.
            obj1.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        }
        if (ResourceMgr.Inst.ComboStateGet() >= ResourceMgr.ComboState.Reding)
        {
        }
    }
    #endregion

    #region 吸引过来后化为己有
    // 吸引过来后化为己有
    public IEnumerator UseAbsorb(GameObject targetObj)
    {
        bool isLoop = true;
        useAbsorb = true;
        while (isLoop)
        {

            // Each frame closes a share of the gap to a point 0.5 past the target in z; the share
            // is player speed * 2 * smoothDeltaTime, so at speed 10 and 0.02 s it is 40%.
            transform.position = Vector3.Lerp(transform.position, targetObj.transform.position+ new Vector3(0.0f,0.0f,0.5f), Common<PlayerCom>.Inst.GetSpeed()*2.0f * Time.smoothDeltaTime);
            // Arrival is judged on z alone, within 0.05 of the target's own z rather than of the
            // offset point being approached.
            if (Mathf.Abs(transform.position.z - targetObj.transform.position.z) <= 0.05f )
            {
                isLoop = false;
                // Every absorbed item is credited through HitCoin, which also spawns its effects
                // and hides it.
                HitCoin();
            }
            yield return 0;
        }
        Reset();
        StopCoroutine("UseAbsorb");
        yield return 0;
    }

    /// <summary>
    /// 重置状态、位置
    /// </summary>
    public void Reset()
    {
        // Position is set while the item is still parented and the parent is cleared afterwards,
        // so the world position stays at (-100,-100,-100).
        itemActive = false;
        transform.position = new Vector3(-100, -100, -100);
        transform.parent = null;
    }
    #endregion
}
