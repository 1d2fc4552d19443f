/*
 * Drives a chasing car while bOpenAI is on. Every frame it advances in z at a speed set by its
 * state and eases its x toward a target lane. Every DuringThink seconds it picks a new lane: from
 * a side lane back to the middle, or from the middle to a random side. Closing within 8 units
 * shows the alarm, and within 3 switches to ATTACK, where it matches the player's lane. A Missile
 * trigger counts a hit, spawns an effect and places the car mDisty behind the player; level data
 * read each frame supplies the speed percentage and that distance.
 */
using Melnolix;
using UnityEngine;

/// <summary>
/// Car CarAI.
/// </summary>
public class CarAI : MonoBehaviour
{
    /// <summary>
    /// NORMAL, LEFT and RIGHT are 0, 1 and 2, matching the ints returned by dirRandom; MAX
    /// separates them from the remaining states.
    /// </summary>
    public enum AI
    {
        NORMAL = 0,
        LEFT,
        RIGHT,
        MAX,
        // 攻击状态
        ATTACK,
        // 跳跃状态
        JUMP,
        // 碰撞状态
        CRASH,
        //触发销毁
        DESTROY,
    }
    
    public GameObject player;                       // 主人公
    public float DuringThink = 4.0f;                // AI思考时间
    public bool bOpenAI = false;                    // 是否打开AI开关
    /// <summary>
    /// Lane x values are x_offset + x_width for left (-0.6), x_offset for middle (1.4) and x_offset
    /// - x_width for right (3.4).
    /// </summary>
    private float x_offset = 1.4f;                  // 偏移初始位置
    private float x_width = -2;                     // 半个车道宽度
    private Controller.Position curDir = Controller.Position.Left;//车辆
    private Vector3 vPosStart = new Vector3( 0, -999, -24.5f);
    private Vector3 vPosTrace = Vector3.zero;
    private float Speed = 10f;                      //追赶速度
    public GameObject goAttacked;                   //被攻击特效
    public int Attckcount=0;                        //被攻击次数
    /// <summary>
    /// Changed only by setCarAIState, Start and Reset; UpdateCarAItate reads it to decide whether
    /// to track the player's lane.
    /// </summary>
    AI mState;                                      // CarAI状态机
    /// <summary>
    /// Starts at 0, so unless Reset sets it, the first lane choice comes once Time.time reaches
    /// DuringThink.
    /// </summary>
    private float aiThinkLastTime;                  // 上次AI思考时间戳
    private float x_axis;                           // x轴偏移
    private Controller.Position myDir;              //方向
    private float mSpeedy;                          //汽车速度倍率
    private int mDisty;                             //汽车追赶玩家后保持的距离

    private static CarAI mInst;

    #region UNITY

   
   [HideInInspector] 
   public static CarAI Inst
    {
        get
        {
            return mInst; 
        }
    }

   [HideInInspector] 
    public int AttCount
    {
        get
        {
            return Attckcount;
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {
        // Each Missile trigger adds one hit, so a car hit twice counts 2 until Start or Reset
        // clears it.
        if (col.tag == "Missile")
        {
            Attckcount++;
            InitAttackedEffect();
            BeAttacked();
        }
        
    }

    /// <summary>
    /// 被子弹攻击,触发CarAI销毁
    /// </summary>
    void BeAttacked()
    {
        Speed = Common<PlayerCom>.Inst.GetSpeed() ;

        //zTrace ->玩家当前位置
        vPosTrace.z = Common<PlayerCom>.Inst.GetCurPlayerPos().z - mDisty;
      
        // Only z moves here; x keeps its current eased value.
        transform.localPosition = vPosTrace;


        // DESTROY runs the car at exactly the player's speed, so the mDisty gap set above holds.
        ChangeState(AI.DESTROY);
    }

    /// <summary>
    /// 初始化车辆被攻击特效
    /// </summary>
    void InitAttackedEffect()
    {
        if (goAttacked == null)
        {
            Log.Inst.Error(" AttackEffect  prefab is null! ");
            return;
        }

        // The effect is spawned at the car's position without a parent, so it stays where the hit
        // happened.
        var obj = (GameObject)Instantiate(goAttacked, transform.position, Quaternion.identity);
        obj.name = "CarCrashEffect";
     
    }

    /// <summary>
    ///   模块初始化
    /// </summary>
    void Awake()
    {
        // Inst is set in Awake, ahead of the Start methods, so other components can reach this car
        // from their own Start.
        mInst = this;
    }

    /// <summary>
    /// 初始化设置
    /// </summary>
    void Start()
    {
        Attckcount = 0;
        mState = AI.NORMAL;
        // The starting x is the middle lane.
        vPosStart.x = x_offset;
        transform.localPosition = vPosStart;
        vPosTrace = vPosStart;
        Speed = Common<PlayerCom>.Inst.GetSpeed();
    }

    /// <summary>
    /// 每帧逻辑
    /// </summary>
    void Update()
    {
         if (bOpenAI)
             CarAILoop();
    }
  
    #endregion

    #region logic 

    /// <summary>
    /// CarAI循环
    /// </summary>
    void CarAILoop()
    {
        // While paused, the car neither thinks nor moves.
        if (Common<AppCom>.Inst.IsPause())
        {
            return;
        }
        else
        {
            // Level values are read again every frame, so setCarAIState always scales with the
            // current level's Speedy.
            int index = Common<GameCom>.Inst.GetCurLevel();
            InfoUnit lv = Singleton<LevelInfoManager>.Inst.GetItem(index);
            //玩家速度倍率
            mSpeedy = lv.Speedy;
            //追赶玩家时保持的距离
            mDisty = lv.Disty;

            if (isAIthink())
                CarAIthinkState();

            UpdateCarAItate();
        }

    }

    /// <summary>
    /// 0-count的随机
    /// </summary>
    /// <param name="count"></param>
    private int getRandom(int count)
    {
        System.Random random = new System.Random(); 
        // Next(count) returns a value from 0 to count-1.
        return random.Next(count);
	}

    /// <summary>
    /// 是否间隔一定时间允许思考
    /// </summary>
    bool isAIthink()
    {
        // Returns true at most once per DuringThink seconds and restarts the timestamp when it
        // does.
        if (Time.time - aiThinkLastTime >= DuringThink)
        {
            aiThinkLastTime = Time.time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 思考一个方向
    /// </summary>
    int dirRandom()
    {
        // From a side lane the car always returns to the middle; the returned state names the
        // direction of that drift.
        if (myDir == Controller.Position.Left)
        {
            x_axis = x_offset;
            myDir = Controller.Position.Middle;
            return (int)AI.RIGHT;
        }

        if (myDir == Controller.Position.Right)
        {
            x_axis = x_offset;
            myDir = Controller.Position.Middle;
            return (int)AI.LEFT;
        }

        if (myDir == Controller.Position.Middle)
        {
            // getRandom(200)/100 is 0 or 1 by integer division, so index mixes whole seconds with
            // a coin flip. At Time.time 7.3 with a draw of 150, 7 + 1 = 8 and 8 % 2 = 0, which
            // picks left.
            int seed = (int)Time.time + getRandom(200) / 100;
            int index = seed % 2;

            switch (index)
            {
                case 0:
                    myDir = Controller.Position.Left;
                    x_axis = x_offset + x_width;
                    break;
                case 1:
                    myDir = Controller.Position.Right;
                    x_axis = x_offset - x_width;
                    break;
            }
            return index + 1;               // LEFT or RIGHT
        }
        // Reached only if myDir is none of the three lanes.
        return (int)AI.NORMAL;
    }

    /// <summary>
    ///  CarAI思考中的状态
    /// </summary>
    void CarAIthinkState(AI max = AI.MAX)
    {
        // dirRandom updates myDir and x_axis itself; this only turns its result into a state.
        int dir = dirRandom();
        switch(dir)
        {
            case (int)AI.NORMAL:
                setCarAIState(AI.NORMAL);
                break;
            // Drif Left
            case (int)AI.LEFT:
                setCarAIState(AI.LEFT);
                break;
            // Drift Right
            case (int)AI.RIGHT:
                setCarAIState(AI.RIGHT);
                break;
           default:
                break;
        }
    }

    /// <summary>
    /// 设置CarAI状态速度
    /// </summary>
    void setCarAIState(AI newState)
    {
        mState = newState;
        string info = string.Empty;

        switch (mState)
        {
            case AI.NORMAL:
            case AI.LEFT:
            case AI.RIGHT:
                // mSpeedy is a percentage: a Speedy of 120 gives 1.2 times the player's speed.
                // JUMP falls to default and keeps the previous Speed.
                Speed = Common<PlayerCom>.Inst.GetSpeed() * mSpeedy/100;
                break;

            case AI.ATTACK:
                Speed = Common<PlayerCom>.Inst.GetSpeed() * 3;
                break;

            case AI.CRASH:
                Speed = Common<PlayerCom>.Inst.GetSpeed() * 5;
                break;

            case AI.DESTROY:
                Speed = Common<PlayerCom>.Inst.GetSpeed();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 更新CarAI状态
    /// </summary>
    void UpdateCarAItate()
    {
        // A positive z means the car is behind the player by that many units.
        float z = player.transform.position.z - transform.position.z;
        //如果汽车追上人物，启动警报，距离更近时进入攻击状态
        if (z <= 8.0f)
        {
            Common<StartWnd>.Inst.ShowAlarm(true);
            if (z <= 3.0f)
            {
                //汽车快到玩家时的攻击状态
                setCarAIState(AI.ATTACK);
            }
        }
        else
        {
            Common<StartWnd>.Inst.ShowAlarm(false);
            //汽车远离玩家时的攻击状态
            if (mState == AI.ATTACK)
            {
                // Leaving attack range returns to NORMAL and its cruise speed; CRASH, DESTROY and
                // JUMP are left as they are.
                setCarAIState(AI.NORMAL);
            }
        }

        switch (mState)
        {
            //normal, left , right,属于正常情况，逐渐拉近距离
            case AI.NORMAL:
            case AI.LEFT:
            case AI.RIGHT:
                break;

            case AI.ATTACK:
                // In ATTACK the target x follows the player's current lane every frame.
                curDir = Controller.Inst.GetPosStand();

                if (curDir == Controller.Position.Left)
                {
                    x_axis = x_offset + x_width;
                }
                else if (curDir == Controller.Position.Middle)
                {
                    x_axis = x_offset;
                }
                else if (curDir == Controller.Position.Right)
                {
                    x_axis = x_offset - x_width;
                }
                break;
            case AI.JUMP:

                #region AI_JUMP
                break;
            #endregion

            case AI.CRASH:

                break;

            case AI.DESTROY:

                break;
        }

        // x closes 20% of the remaining gap to x_axis each frame, so moving from 1.4 toward 3.4
        // the first frame reaches 1.8.
        vPosTrace.x = Mathf.Lerp(vPosTrace.x, x_axis, 0.2f);
        // Mathf.Lerp clamps t to 1, so with Speed of 1 or more z simply advances by Speed *
        // deltaTime, for example 10 * 0.02 = 0.2 per frame.
        vPosTrace.z = Mathf.Lerp(vPosTrace.z, vPosTrace.z + Speed * Time.deltaTime, Speed);
        transform.localPosition = vPosTrace;
    }

    /// <summary>
    /// 改变想要的状态
    /// </summary>
    public void ChangeState( AI newState )
    {
        setCarAIState(newState);
    }

    /// <summary>
    /// 改变CarAI与玩家的距离
    /// </summary>
    public void ChangeDis()
    {
        // A gap above 12 snaps the car to 12 behind the player and sets JUMP. A gap below 12 sets
        // CRASH at five times the player's speed. A gap of exactly 12 changes nothing.
        float z = player.transform.position.z - transform.position.z;
        if (z > 12.0f)
        {
            vPosTrace.z = player.transform.localPosition.z - 12.0f;
            transform.localPosition = vPosTrace;
            ChangeState(AI.JUMP);
        }
        else if (z < 12.0f)
        {
            ChangeState(AI.CRASH);
        }
    }

    /// <summary>
    /// 重置CarAI的状态
    /// </summary>
    public void Reset()
    {
         // With the AI off, Reset leaves state, hit count and position untouched.
         if (!bOpenAI)
            return;

        // Restarting the think timer here delays the first lane change by DuringThink.
        aiThinkLastTime = Time.time;
        Attckcount = 0;
        mState = AI.NORMAL;  
        Speed = Common<PlayerCom>.Inst.GetSpeed();
        vPosStart.x = x_offset;
        x_axis = x_offset;
        myDir = Controller.Position.Middle;
        vPosTrace = vPosStart;
        transform.localPosition = vPosStart;
    }
    #endregion       
}
