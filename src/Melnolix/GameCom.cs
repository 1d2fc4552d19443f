/*
 * Holds game-wide run state and acts as a front for PlayerCom, CameraFollow, SoundManager and the
 * other managers. Its Init loads the text tables, puts the player at its start position and pauses
 * AppCom and the music, so play starts only once something else resumes them. Each frame
 * MainScript calls CountDistance and CountSpeed, which copy PlayerCom's totals into mCurDistance
 * and mCurSpeed. Sound and music flags are persisted in PlayerPrefs as 1 or 0. Level data is
 * gathered from nine per-level unit and reward managers, either one level at a time or all at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Melnolix
{

    public class GameCom : Common<GameCom>
    {
    
        /// <summary>
        /// mlevelID is the current level, and GetLevelCount returns mlevelMax. Neither value is
        /// checked against the 1 to 9 range that LoadUnit and LoadReward accept.
        /// </summary>
        public int mlevelID = 1;     
        public int mlevelMax = 2; 

        private ResourceMgr mResManger;

        public float mCurDistance;
        public float mCurSpeed;


        public RaceMode raceMode;
        // race is over ?
        public RaceResult raceRet;

        private bool mbSound;
        private bool mbMusic;
        private string MusicKey = "MusicKey";
        private string SoundKey = "SoundKey";

        /// <summary>
        /// Setting Sound or Music writes the flag to PlayerPrefs at once under its key, so the
        /// choice survives a restart. SoundSet and MusicSet do the same.
        /// </summary>
        public bool Sound
        {
            get { return mbSound; }
            set
            {
                mbSound = value;
                PlayerPrefs.SetInt(SoundKey, mbSound ? 1 : 0);
            }
        }

        public bool Music
        {
            get { return mbMusic; }
            set
            {
                mbMusic = value;
                PlayerPrefs.SetInt(MusicKey, mbMusic ? 1 : 0);
            }
        }

        public void SoundSet(bool bsound)
        {
            mbSound = bsound;
            PlayerPrefs.SetInt(SoundKey, mbSound ? 1 : 0);
        }

        public void MusicSet(bool bmusic)
        {
            mbMusic = bmusic;
            PlayerPrefs.SetInt(MusicKey, mbMusic ? 1 : 0);
        }

        /// <summary>
        /// Reads the stored flags and treats any stored value above 0 as on. A missing key defaults
        /// to 1, and that default is written back. Example: with no MusicKey and SoundKey = 0,
        /// Music is on (and MusicKey is saved as 1) and Sound is off. MainScript.Init calls this
        /// before the other Init steps.
        /// </summary>
        public void SomePlayerPrefs()
        {
			int bmusic = 1;
			int bsound = 1;

			if (PlayerPrefs.HasKey (MusicKey)) {
				bmusic = PlayerPrefs.GetInt (MusicKey);
			} else {
				PlayerPrefs.SetInt (MusicKey, bmusic);
			}

			if (PlayerPrefs.HasKey (SoundKey)) {
				bsound = PlayerPrefs.GetInt (SoundKey);
			} else {
				PlayerPrefs.SetInt (SoundKey, bsound);
			}

			SoundSet (bsound>0);
			MusicSet (bmusic>0);
			
        }

        public void ShakeCamera()
        {
            CameraFollow.Inst.ActiveShake();
        }

        /// <summary>
        /// Stores PlayerCom's running total, not the per-frame step, so mCurDistance is the whole
        /// distance since the last PlayerCom Init or Reset.
        /// </summary>
        public void CountDistance(float deltatime)
        {
            //Distance of run
            mCurDistance = Common<PlayerCom>.Inst.CountDistance(deltatime);
        }

        public void CountSpeed(float deltatime)
        {
            //Current speed
            mCurSpeed = Common<PlayerCom>.Inst.CountSpeed(deltatime);
        }

        /// <summary>
        /// go must not be null; a null from GetCurPlayer would throw here.
        /// </summary>
        public void SetCameraFol(GameObject go)
        {
            CameraFollow.Inst.target = go.transform;
        }

        // Coin ++;
        public void SetCoin()
        {
            Common<PlayerCom>.Inst.CountCoin();
        }

        // Gem ++;
        public void SetGem()
        {
            Common<PlayerCom>.Inst.CountGem();
        }

        public void SetMultiply(bool bMul)
        {
            Common<PlayerCom>.Inst.SetMultiply(bMul);
        }

        public void SetMultiplyTime(float time)
        {
            Common<PlayerCom>.Inst.SetMultiplyTime(time);
        }

        public Vector3 GetStartPosition()
        {
            return Common<PlayerCom>.Inst.GetBornPlace();
        }

        public float GetStartPositionZ()
        {
            return Common<PlayerCom>.Inst.GetBornPlace().z;
        }

        /// <summary>
        /// Rebuilds the track patterns and resumes the music without resetting player or UI state;
        /// ResetGame does the full reset.
        /// </summary>
        public void ReStart()
        {
            PatternProcess.Inst.BuildPattern();
            SoundManager.Inst.ResumeMusic();
        }

        public void ResMgrInit(ResourceMgr ResMgr)
        {
            mResManger = ResMgr;
        }

        /// <summary>
        /// ResMgrInit must have run first, otherwise mResManger is null and this throws. ResetGame
        /// goes through ResourceMgr.Inst instead of this field.
        /// </summary>
        public void ResRefresh()
        {
            mResManger.Refresh();
        }

        /// <summary>
        /// Music is stopped before any subsystem is reset, and BGMReset runs last, so no track
        /// plays while state is being torn down.
        /// </summary>
        public void ResetGame()
        {
            SoundManager.Inst.StopMusic();
            //重置资源
            ResourceMgr.Inst.Reset();
            //玩家属性重置
            Common<PlayerCom>.Inst.Reset();
            //摄影师重置
            CameraFollow.Inst.Reset();
            //路线管理员重置
            PatternProcess.Inst.Reset();
            //控制器重置
            Controller.Inst.Reset();
            //CarAI重置
            CarAI.Inst.Reset();
            //UI管理员重置
            Common<UIManager>.Inst.Reset();
            //播放音乐
            SoundManager.Inst.BGMReset();
        }

        public void ResetCarPos()
        {
            Common<PlayerCom>.Inst.SetPlayerBornPlace();
        }

        //返回连击数播放声音
        public int ComboCountGet()
        {
            return Item.ComboCountGet();
        }

        public int GetLevelCount()
        {
            return mlevelMax;
        }

        public void SetCurLevel(int lv)
        {
            mlevelID = lv;
        }

        public int GetCurLevel()
        {
            return mlevelID;
        }

        /// <summary>
        /// Calls GetAllItem on the car cost, cost price and level info managers; the returned
        /// arrays are not kept here.
        /// </summary>
        public void LoadTxt()
        {
            Singleton<CarCostManager>.Inst.GetAllItem();
            Singleton<CostPriceManager>.Inst.GetAllItem();
            Singleton<LevelInfoManager>.Inst.GetAllItem();
        }

        // after check ok, do init
        public void Init()
        {
            LoadTxt();
            InitPlayers();

            Common<AppCom>.Inst.Pause();
            //声音的处理
            SoundManager.Inst.PauseMusic();
        }

        public GameObject GetCurPlayer()
        {
            return Common<PlayerCom>.Inst.GetCurPlayer();
        }

        /// <summary>
        /// PlayerCom.Init must already have found the player, because a null player makes
        /// gameobj.transform throw. Uses localPosition, so the start point is relative to the
        /// player's parent.
        /// </summary>
        public void InitPlayers()
        {
            GameObject gameobj = Common<PlayerCom>.Inst.GetCurPlayer();
            Vector3 bornplace = Common<PlayerCom>.Inst.GetBornPlace();
            gameobj.transform.localPosition = bornplace;
        }

        // 收集当前关卡单元模块
        public void CollectUnits(LvUnit[] unitarray, ref List<LvUnit> tmplist)
        {
            int tlen = unitarray.Length;
            for (int i = 0; i < tlen; ++i)
            {
                tmplist.Add(unitarray[i]);
            }
        }

        public void CollectRewards(LvReward[] reward, ref List<LvReward> tmplist)
        {
            int tlen = reward.Length;
            for (int i = 0; i < tlen; ++i)
            {
                tmplist.Add(reward[i]);
            }
        }

        /// <summary>
        /// Returns a new list holding only the chosen level's units. Any lv outside 1 to 9 logs an
        /// error and returns an empty list, never null.
        /// </summary>
        public List<LvUnit> LoadUnit(int lv)
        {
           
            List<LvUnit> unitList = new List<LvUnit>();
            switch (lv)
            {
                case 1:
                    CollectUnits(Singleton<LvUnitOneManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 2:
                    CollectUnits(Singleton<LvUnitTwoManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 3:
                    CollectUnits(Singleton<LvUnitThreeManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 4:
                    CollectUnits(Singleton<LvUnitFourManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 5:
                    CollectUnits(Singleton<LvUnitFiveManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 6:
                    CollectUnits(Singleton<LvUnitSixManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 7:
                    CollectUnits(Singleton<LvUnitSevenManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 8:
                    CollectUnits(Singleton<LvUnitEightManager>.Inst.GetAllItem(), ref unitList);
                    break;
                case 9:
                    CollectUnits(Singleton<LvUnitNineManager>.Inst.GetAllItem(), ref unitList);
                    break;
                default:
                    Log.Inst.Error(" cur lv = " + lv.ToString() + "is error !");
                    break;
            }
            return unitList;
        }

        /// <summary>
        /// Same selection as LoadUnit, but over the nine reward managers; an unknown lv also yields
        /// an empty list.
        /// </summary>
        public List<LvReward> LoadReward(int lv)
        {
            List<LvReward> rewardList = new List<LvReward>();
            switch (lv)
            {
                case 1:
                    CollectRewards(Singleton<LvRwOneManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 2:
                    CollectRewards(Singleton<LvRwTwoManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 3:
                    CollectRewards(Singleton<LvRwThreeManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 4:
                    CollectRewards(Singleton<LvRwFourManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 5:
                    CollectRewards(Singleton<LvRwFiveManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 6:
                    CollectRewards(Singleton<LvRwSixManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 7:
                    CollectRewards(Singleton<LvRwSevenManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 8:
                    CollectRewards(Singleton<LvRwEightManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                case 9:
                    CollectRewards(Singleton<LvRwNineManager>.Inst.GetAllItem(), ref rewardList);
                    break;
                default:
                    Log.Inst.Error(" cur lv = " + lv.ToString() + "is error !");
                    break;
            }
            return rewardList;
        }

        /// <summary>
        /// Concatenates the units of all nine levels in order One to Nine. It then sums their Len
        /// values and passes the total to PlayerCom.PureDisMaxSet, the denominator for stage
        /// progress. Example: units with Len 40, 60 and 100 give maxLen 200, so a pure distance of
        /// 50 reads as 0.25 progress.
        /// </summary>
        public List<LvUnit> LoadUnits(int lv)
        {
            List<LvUnit> unitList = new List<LvUnit>();
            CollectUnits(Singleton<LvUnitOneManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitTwoManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitThreeManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitFourManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitFiveManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitSixManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitSevenManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitEightManager>.Inst.GetAllItem(), ref unitList);
            CollectUnits(Singleton<LvUnitNineManager>.Inst.GetAllItem(), ref unitList);

            int i = unitList.Count;
            int maxLen = 0;
            for (int l = 0; l<i; l ++)
            {
                maxLen += unitList[l].Len;
            }
            Common<PlayerCom>.Inst.PureDisMaxSet(maxLen);
            return unitList;
        }

        /// <summary>
        /// Gathers rewards from all nine levels in the same order as LoadUnits, but sets no
        /// distance total.
        /// </summary>
        public List<LvReward> LoadRewards(int lv)
        {
            List<LvReward> rewardList = new List<LvReward>();
            CollectRewards(Singleton<LvRwOneManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwTwoManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwThreeManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwFourManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwFiveManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwSixManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwSevenManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwEightManager>.Inst.GetAllItem(), ref rewardList);
            CollectRewards(Singleton<LvRwNineManager>.Inst.GetAllItem(), ref rewardList);
            return rewardList;
        }

    }
}
