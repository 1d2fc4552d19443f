/*
 * Lays a level's track into the scene in batches of blocks along z, each block carrying rows of
 * reward objects. Init caches template objects found under the root PreCache object and spawns a
 * trigger object; BuildPattern then starts a chain of coroutines, each starting the next. The
 * chain lays a batch, waits for the trigger's collision flag, moves the trigger ahead, destroys
 * all but the two newest blocks and lays the next batch. mCurIndex counts placed blocks,
 * mNextIndex picks the trigger spot, and mCurState tracks the phase. After a short final batch the
 * state is Ending, and the next contact ends the race as a win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Melnolix;

public class PatternProcess : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, giving other code one static access point.
    /// </summary>
    public static PatternProcess Inst;

    public enum ProcState
    {
        Invalid,
        Init,
        Process,
        InitEnd,
        ReProcess,
        Ending
    }

    public ProcState mCurState;

    public GameObject mSpawnObj;
    public ColliderSpawnCheck mColSpawnCheck;

    public int mCurIndex;
    public int mNextIndex;

    public string[] BuildingName = { "Block_1_1", "Block_1_2", "Block_1_3", "Block_1_4", "Block_1_5" };
    public string[] RewardName = { "Blank", "Coin", "Gem", "Barrier" };

    /// <summary>
    /// Template objects keyed by block or reward name; every placed block and reward is an
    /// Instantiate clone of one of these.
    /// </summary>
    public Dictionary<string, GameObject> mDicPreCache = new Dictionary<string, GameObject>();

    /// <summary>
    /// Z where the first block starts; also added to every computed track position.
    /// </summary>
    public int mDefaultLength = 32;
    public int mDefaultStep = 10;
    public int mContinueCount = 1;

    /// <summary>
    /// Reward rows per block: row i of mRewardListCache belongs to block i / 32 at the default.
    /// </summary>
    public int mPerBlockReward = 32;
    public float mRewardMarginZ = 1.0f;

    public float mRewardLeftX = -2.0f;
    public float mRewardMarginX = 2.0f;

    public List<LvUnit> mLevelListCache = new List<LvUnit>();
    public List<LvReward> mRewardListCache = new List<LvReward>();

    public List<LvUnit> mLevelList = new List<LvUnit>();
    public List<LvReward> mRewardList = new List<LvReward>();

    /// <summary>
    /// Placed objects in placement order, so the oldest sit at the front for removal.
    /// </summary>
    public List<GameObject> mBlockList = new List<GameObject>();
    public List<GameObject> mRewardGoList = new List<GameObject>();

    private Vector3 mVposStart = new Vector3(-100, -100, 100);


    public ProcState CurState
    {
        get
        {
            return mCurState;
        }
    }

    
    void Awake()
    {
        Inst = this;
    }

    /// <summary>
    /// Needs Init to have run first, since it writes to the spawned trigger object and its collider
    /// component.
    /// </summary>
    public void Reset()
    {
        mCurIndex = 0;
        mNextIndex = 0;
        mContinueCount = 1;

        mCurState = ProcState.Invalid;

        mColSpawnCheck.isCollision = false;
        mSpawnObj.transform.localPosition = mVposStart;

        //clear
        ClearOldBuilding();
    }

    public void BuildPattern()
    {
        StartCoroutine(Prepare());
    }

    public void Init()
    {
        mContinueCount = 1;

        int max = BuildingName.Length;

        for (int i = 0; i < max; ++i)
        {
            string name = BuildingName[i];

            // Names already present are not searched again, even when the earlier Find returned
            // null.
            if (!mDicPreCache.ContainsKey(name))
            {
                mDicPreCache[name] = GameObject.Find("/PreCache/" + name);
            }
        }

        max = RewardName.Length;

        for (int i = 0; i < max; ++i)
        {
            string name = RewardName[i];

            if (!mDicPreCache.ContainsKey(name))
            {
                mDicPreCache[name] = GameObject.Find("/PreCache/" + name);
            }
        }

        SpawnObjInit();
    }

    public void SpawnObjInit()
    {
        GameObject preObj = Resources.Load("Prefabs/SpawnObj/SpawnObj") as GameObject;
        mSpawnObj = GameObject.Instantiate(preObj, mVposStart, Quaternion.identity) as GameObject;

        // ResetColSpawnCheckPosition moves headParent, so the whole spawned object travels with
        // the trigger.
        mColSpawnCheck = mSpawnObj.GetComponentInChildren<ColliderSpawnCheck>();
        mColSpawnCheck.headParent = mSpawnObj;
    }

    private IEnumerator Prepare()
    {
        mCurState = ProcState.Init;

        StartCoroutine(SetPosStarter());

        yield return 0;
    }

    private IEnumerator SetPosStarter()
    {
        // Race modes other than Story and Challenge keep whatever lists were loaded before.
        int curLevel = Common<GameCom>.Inst.GetCurLevel();

        if (Common<GameCom>.Inst.raceMode == RaceMode.Story)
        {
            mLevelListCache = Common<GameCom>.Inst.LoadUnits(curLevel);
            mRewardListCache = Common<GameCom>.Inst.LoadRewards(curLevel);
        }
        else if (Common<GameCom>.Inst.raceMode == RaceMode.Challenge)
        {
            mLevelListCache = Common<GameCom>.Inst.LoadUnit(curLevel);
            mRewardListCache = Common<GameCom>.Inst.LoadReward(curLevel);
        }
        

        // Blocks sit at x = -11; each one starts where the previous block's Len ends.
        Vector3 vPos = Vector3.zero;
        vPos.x = -11;
        vPos.z = mDefaultLength;

        int count = 0;
        int CurStep = CountCurStep();

        mCurState = ProcState.Process;

        while (count < CurStep)
        {
            AddBuildingToFloor(count, vPos);

            vPos.z += mLevelListCache[count].Len;
            ++count;
                                  
            // One block per frame spreads the instantiation cost over frames.
            yield return 0;
        }

        // Both indices equal the placed count, so the trigger lands at the start of the
        // second-to-last placed block.
        mCurIndex = count;
        mNextIndex = count;

        ResetColSpawnCheckPosition();

        // Collisions are only acted on a second after the first batch is laid.
        yield return new WaitForSeconds(1f);

        mCurState = ProcState.InitEnd;

        StartCoroutine(WaitCheckFloor());

        yield return 0;
    }

    private IEnumerator WaitCheckFloor()
    {
        while (!mColSpawnCheck.isCollision)
        {
            yield return 0;
        }

        // Ending was set when the shorter last batch was placed, so this contact marks the end of
        // the track.
        if (mCurState == ProcState.Ending)
        {
            StartCoroutine(AfterEndRace());

            yield return 0;
        }
        else
        {
            // Cleared before building so that only a fresh contact at the new trigger spot
            // continues the chain.
            mColSpawnCheck.isCollision = false;

            StartCoroutine(SetPosFloor());
        }

        yield return 0;
    }

    private IEnumerator SetPosFloor()
    {
        // mCurIndex has not advanced yet, so mNextIndex becomes mCurIndex plus the size of the
        // batch about to be built, and the trigger moves before that batch exists.
        NextIndexCount();

        ResetColSpawnCheckPosition();

        //delect some old one
        RemoveOldBuillding();

        StartCoroutine(AddNextStepBuilding());

        yield return 0;
    }

    private IEnumerator AddNextStepBuilding()
    {
        int CurStep = CountCurStep();

        Vector3 vPos = Vector3.zero;
        vPos.x = -11;
        vPos.z = GetCurLatestPos();

        // A full batch leaves the chain running; a short one is the last. Example: 25 blocks with
        // step 10 give batches of 10, 10 and 5, and only the third sets Ending.
        if (CurStep >= mDefaultStep)
        {
            mCurState = ProcState.ReProcess;
        }
        else
        {
            mCurState = ProcState.Ending;
        }

        int count = 0;

        while (count < CurStep)
        {            
            AddBuildingToFloor(count + mCurIndex, vPos);

            vPos.z += mLevelListCache[count + mCurIndex].Len;
            ++count;

            yield return 0;
        }

        // Advanced after the loop so GetCurLatestPos and CountCurStep see the new end of the
        // track.
        mCurIndex += count;

        yield return 0;

        StartCoroutine(WaitCheckFloor());

        yield return 0;
    }
    
    private IEnumerator AfterEndRace()
    {
        // Waits six seconds after the final contact, then fires the end-game event and records a
        // win.
        yield return new WaitForSeconds(6f);

        //win pannel
        UIEvent.Inst.FireEvent(EventCom.EVENT_ID.ENDGAME, EventCom.WND_ID.START_WND);

        Common<GameCom>.Inst.raceRet = RaceResult.Win;

        yield return 0;
    }

    private void NextIndexCount()
    {
        int step = CountCurStep();
        mNextIndex += step;
    }

    /// <summary>
    /// Size of the next batch: blocks left, capped at mDefaultStep. Example: 25 blocks with
    /// mCurIndex 20 give 5.
    /// </summary>
    private int CountCurStep()
    {
        int max = mLevelListCache.Count;
        int left = max - mCurIndex;

        return (left < mDefaultStep) ? left : mDefaultStep;
    }

    private void AddBuildingToFloor(int index, Vector3 vPos)
    {
        string name = mLevelListCache[index].Name;
        GameObject go = GameObject.Instantiate(mDicPreCache[name]);
        go.name = "Floor_" + index + "__" + name;

        go.transform.position = vPos;

        mBlockList.Add(go);

        // RemoveOldBuillding later passes BuildingMgr the number of blocks it dropped.
        BuildingMgr.Inst.CollectAnimaGameObject(go);

        AddRewardToBuilding(index, vPos);
    }


    private void AddRewardToBuilding(int index, Vector3 vPos)
    {
        // Each block owns a fixed slice of reward rows: with 32 per block, block 2 uses rows 64 to
        // 95.
        int begin = index * mPerBlockReward;
        int end = (index + 1) * mPerBlockReward;
        int sizeOfBlock = mLevelListCache[index].Len;


        Vector3 vTmp = vPos;

        int count = 0;
        int mergeX = 16;

        for (int i = begin; i < end; ++i)
        {
            // Running out of reward rows logs the counts and skips the rest of this block's rows.
            if (i >= mRewardListCache.Count)
            {
                Log.Inst.Error(" mRewardListCache.Count = " + mRewardListCache.Count);
                Log.Inst.Error(" i = " + i);

                return;
            }

            bool rewardExistsFlag = false;

            //left
            {
                vPos.x = mRewardLeftX;

                // Rows start 16 units plus half the block length behind the block's origin, and
                // each later row is mRewardMarginZ further on; -sizeOfBlock / 2 is integer
                // division. Example: a block at z 32 with Len 32 puts row 0 at z 0 and row 31 at z
                // 31.
                vPos.z = vPos.z - mergeX + (-sizeOfBlock / 2) + mRewardMarginZ * count;
                int type = mRewardListCache[i].Left;
                // The type indexes RewardName, so 0 is Blank, 1 Coin, 2 Gem and 3 Barrier; Blank
                // entries are spawned as objects too.
                string name = RewardName[type];

                GameObject go = GameObject.Instantiate(mDicPreCache[name]);
                go.name = i + "_" + RewardName[type] + "_left_" + mContinueCount;

                go.transform.position = vPos;
                mRewardGoList.Add(go);

                // Only Coin and Gem mark the row as holding a reward.
                if (type > 0 && type < 3)
                {
                    rewardExistsFlag = true;
                }
            }

            //mid
            {
                // Lanes are mRewardMarginX apart: x = -2, 0 and 2 at the defaults.
                vPos.x += mRewardMarginX;

                int type = mRewardListCache[i].Mid;
                string name = RewardName[type];

                GameObject go = GameObject.Instantiate(mDicPreCache[name]);
                go.name = i + "_" + RewardName[type] + "_mid_" + mContinueCount;

                go.transform.position = vPos;
                mRewardGoList.Add(go);

                if (type > 0 && type < 3)
                {
                    rewardExistsFlag = true;
                }
            }

            //right
            {
                vPos.x += mRewardMarginX;

                int type = mRewardListCache[i].Right;
                string name = RewardName[type];

                GameObject go = GameObject.Instantiate(mDicPreCache[name]);
                go.name = i + "_" + RewardName[type] + "_right_" + mContinueCount;

                go.transform.position = vPos;
                mRewardGoList.Add(go);

                if (type > 0 && type < 3)
                {
                    rewardExistsFlag = true;
                }
            }

            // Restores the block origin, since the lanes changed vPos in place.
            vPos = vTmp;
            ++count;

            if (rewardExistsFlag)
            {
                // The counter only feeds the names of later reward objects.
                ++mContinueCount;
            }
        }
    }

    /// <summary>
    /// Keeps only the two newest blocks and destroys the rest, together with the reward objects
    /// placed for them.
    /// </summary>
    private void RemoveOldBuillding()
    {
        int max = mBlockList.Count;

        RemoveOldReward(max - 2);

        for (int i = 0; i < max - 2; ++i)
        {
            if (mBlockList[i] != null)
            {
                Destroy(mBlockList[i]);
            }
        }

        mBlockList.RemoveRange(0, max - 2);


        // BuildingMgr receives the same count of removed blocks.
        BuildingMgr.Inst.RemoveOldOne(max - 2);
    }

    private void ClearOldBuilding()
    {
        int max = mBlockList.Count;

        for (int i = 0; i < max; ++i)
        {
            if (mBlockList[i] != null)
            {
                Destroy(mBlockList[i]);
            }
        }

        mBlockList.Clear();

        ClearOldReward(max);
    }

    private void RemoveOldReward(int countMax)
    {
        // Each block spawned three objects per row, 96 at the defaults, so n blocks account for up
        // to n * 96 reward objects, clamped to the list size.
        int endIndex = countMax * 3 * mPerBlockReward;
        endIndex = (mRewardGoList.Count > endIndex) ? endIndex : mRewardGoList.Count;
        
        for (int i = 0; i < endIndex; ++i)
        {
            if (mRewardGoList[i] != null)
            {
                Destroy(mRewardGoList[i]);
            }
        }

        mRewardGoList.RemoveRange(0, endIndex);
    }

    private void ClearOldReward(int countMax)
    {
        int endIndex = countMax * 3 * mPerBlockReward;
        endIndex = (mRewardGoList.Count > endIndex) ? endIndex : mRewardGoList.Count;

        for (int i = 0; i < endIndex; ++i)
        {
            if (mRewardGoList[i] != null)
            {
                Destroy(mRewardGoList[i]);
            }
        }

        // Unlike RemoveOldReward, the whole list is emptied, whatever the destroy count was.
        mRewardGoList.Clear();
    }

    /// <summary>
    /// Start z for the next block: mDefaultLength plus the lengths of all placed blocks. Example:
    /// ten blocks of Len 32 give 32 + 320 = 352.
    /// </summary>
    private int GetCurLatestPos()
    {
        int pos = 0;

        for (int i = 0; i < mCurIndex; ++i)
        {
            pos += mLevelListCache[i].Len;
        }

        pos += mDefaultLength;

        return pos;
    }

    /// <summary>
    /// Puts the trigger at the start of block mNextIndex - 2. Example: mNextIndex 20 with blocks of
    /// Len 32 gives 32 + 18 * 32 = 608.
    /// </summary>
    private void ResetColSpawnCheckPosition()
    {
        int posZ = 0;

        for (int i = 0; i < mNextIndex - 2; ++i)
        {
            posZ += mLevelListCache[i].Len;
        }

        posZ += mDefaultLength;

        Vector3 vTmp = Vector3.zero;
        vTmp.z = posZ;

        // In the Ending state the trigger moves a further half default length, 16 units at the
        // defaults.
        if (mCurState == ProcState.Ending)
        {
            vTmp.z = posZ + mDefaultLength / 2;
        }

        mColSpawnCheck.headParent.transform.position = vTmp;
    }
}
