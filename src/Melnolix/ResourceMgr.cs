/*
 * Changes the block materials' textures and the speed-up object to match the current combo count.
 * Each frame, Update reads the count from Common<GameCom>. When the count crosses 20, 40 or 200,
 * or drops to 1 or below, Update moves mComboState into a passing state (Blueing, Yellowing,
 * Reding or Flying). ChangeTexture then applies that state's textures and effects once and moves
 * on to the matching settled state. Four seconds in Fly turn the state into Max, which keeps the
 * speed-up off until the count falls into a lower band. Start sets the static Inst. Refresh
 * applies the current state's textures again without changing the state.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Melnolix
{
    public class ResourceMgr : MonoBehaviour
    {
        /// <summary>
        /// Each colour has an -ing state, which ChangeTexture applies and then settles into the
        /// plain state; Max comes after four seconds of Fly.
        /// </summary>
        public enum ComboState
        {
            Invalid = 0,
            Blueing,
            Blue,
            Yellowing,
            Yellow,
            Reding,
            Red,
            Flying,
            Fly,
            Max
        }

        // Variables
        private int mCountMax;
        private ComboState mComboState;
        public List<Texture2D> BlockTexBlueList = new List<Texture2D>();
        public List<Texture2D> BlockTexYellowList = new List<Texture2D>();
        public List<Texture2D> BlockTexRedList = new List<Texture2D>();
        public List<Material> BlockMatList = new List<Material>();
        /// <summary>
        /// StageIconGet maps the names Music1 to Music3 to indexes 0 to 2 of this list.
        /// </summary>
        public List<Texture2D> StageIconList = new List<Texture2D>();

        public GameObject SpeedUp;

        private float SpeedUpTime = 0;

        /// <summary>
        /// Combo thresholds: 20 starts yellow, 40 starts red and 200 starts fly.
        /// </summary>
        private int mComboYellow = 20;
        private int mComboRed = 40;
        private int mComboFly = 200;

        /// <summary>
        /// Seconds spent in Fly before the state moves to Max.
        /// </summary>
        private float SpeedUpDuring = 4;
        private static ResourceMgr mInst;
        static Dictionary<string, int> cp;
        // Functions
        public static ResourceMgr Inst
        {
            get { return mInst; }
        }
        //-------------------------------------------------------
        public Texture2D StageIconGet(string iconname)
        {
            // Any other name falls back to the first icon, so the list needs at least three
            // entries for the named cases.
            switch (iconname)
            {
                case "Music1":
                    return StageIconList[0];
                case "Music2":
                    return StageIconList[1];
                case "Music3":
                    return StageIconList[2];
                default:
                    return StageIconList[0];
            }
        }
        //-------------------------------------------------------
        private void ChangeTexture()
        {
            // The loops stop at the blue list's count, so BlockMatList and the yellow and red
            // lists need at least that many entries.
            int count = BlockTexBlueList.Count;
            // Invalid is treated like Blueing, so a reset state that Update leaves alone still
            // gets the blue textures.
            if (mComboState == ComboState.Blueing || mComboState == ComboState.Invalid)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexBlueList[i];
                }
                mComboState = ComboState.Blue;
                UIEffectManager.Inst.ScreenEffectShow(false);
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Yellowing)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexYellowList[i];
                }
                mComboState = ComboState.Yellow;
                UIEffectManager.Inst.ScreenEffectShow(true);
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Reding)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexRedList[i];
                }
                mComboState = ComboState.Red;
                UIEffectManager.Inst.ScreenEffectShow(true);
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Flying)
            {
                // Fly keeps the block textures of the previous colour and only turns the speed-up
                // object on.
                SpeedUpSet(true);
                mComboState = ComboState.Fly;
                UIEffectManager.Inst.ScreenEffectShow(true);
            }
        }

        public ComboState ComboStateGet()
        {
            return mComboState;
        }

        public void StateReset()
        {
            mComboState = ComboState.Invalid;
            SpeedUpSet(false);
        }

        public void Reset()
        {
            // Resets the combo on Item as well as this class's own state.
            Item.ComboReset();

            StateReset();
        }
        // Use this for initialization
        void Start()
        {
            // Inst stays null until this object's Start has run.
            mInst = this;
        }

        void SpeedUpSet(bool flag)
        {
            // SetActive is skipped when the object is already in the requested state.
            if (flag != SpeedUp.activeSelf)
            {
                SpeedUp.SetActive(flag);
            }
        }

        public void Refresh()
        {
            int count = BlockTexBlueList.Count;
            // Unlike ChangeTexture, this handles both the passing and the settled states and
            // leaves mComboState alone; Invalid matches no branch and changes nothing.
            if (mComboState == ComboState.Blueing || mComboState == ComboState.Blue)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexBlueList[i];
                }
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Yellowing || mComboState == ComboState.Yellow)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexYellowList[i];
                }
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Reding || mComboState == ComboState.Red)
            {
                for (int i = 0; i < count; i++)
                {
                    BlockMatList[i].mainTexture = BlockTexRedList[i];
                }
                SpeedUpSet(false);
            }
            else if (mComboState == ComboState.Flying || mComboState == ComboState.Fly)
            {
                SpeedUpSet(true);
            }
            else if (mComboState == ComboState.Max)
            {
                SpeedUpSet(false);
            }
        }
        // Update is called once per frame
        void Update()
        {
            // At most one branch runs per frame. Each entry branch requires that the state is not
            // already in its band, so a band change is detected only once.
            mCountMax = Common<GameCom>.Inst.ComboCountGet();
            // A count from 2 to 19 matches no entry branch, so the last colour stays until the
            // count reaches 20 or drops to 1.
            if (mCountMax <= 1 && mComboState != ComboState.Blueing && mComboState != ComboState.Blue)
            {
                mComboState = ComboState.Blueing;
            }

            else if (mCountMax >= mComboYellow && mCountMax < mComboRed &&
                mComboState != ComboState.Yellowing && mComboState != ComboState.Yellow)
            {
                mComboState = ComboState.Yellowing;
            }
            else if (mCountMax >= mComboRed && mCountMax < mComboFly &&
                mComboState != ComboState.Reding && mComboState != ComboState.Red)
            {
                mComboState = ComboState.Reding;
            }
            else if (mCountMax >= mComboFly && mComboState != ComboState.Flying && mComboState != ComboState.Fly
                && mComboState != ComboState.Max)
            {
                mComboState = ComboState.Flying;
                SpeedUpTime = 0;
            }
            else if (mCountMax >= mComboFly && mComboState == ComboState.Fly)
            {
                // At 60 fps, the state reaches Max after about 240 frames of Fly.
                SpeedUpTime += Time.deltaTime;
                if (SpeedUpTime >= SpeedUpDuring)
                {
                    mComboState = ComboState.Max;
                }
            }
            else if (mComboState == ComboState.Max)
            {
                // Max also keeps the timer at zero and the speed-up object off on every frame.
                SpeedUpTime = 0;
                SpeedUpSet(false);
            }
            // Called every frame, but it only acts on the passing states.
            ChangeTexture();
        }
    }
}
