/*
 * Tracks an energy pool made from the player's CoinMax and GemMax. The energy is spent in three
 * tiers of 10, 40 and 80 points, and each tier is shown as a bar under StartWnd. SumPoint works
 * out what is left, coins plus gems minus what the three EnergyUnits have used, and picks the
 * EnergyLv band. AttackNPC and HittedReduce only record spending on the units. SumPoint must run
 * again afterwards to update mSum and the band, and ValidateUI to redraw the bars. Init must come
 * first, because it creates the units and looks up their UI objects.
 */
using UnityEngine;

namespace Melnolix
{
    public class EnergyMgr : Common<EnergyMgr>
    {
        /// <summary>
        /// Levels are bands of remaining energy. One is below 10, Two is 10 to 49, Three is 50 to
        /// 129, and Max is 130 or more.
        /// </summary>
        public enum EnergyLv
        {
            /// <summary>
            /// SumPoint never produces Invalid, because its four ranges together cover every
            /// integer.
            /// </summary>
            Invalid = 0,
            One,
            Two,
            Three,
            Max
        }
        /// <summary>
        /// One tier of energy. What it has used is AttackCount whole tier costs plus any
        /// ReducePoints. It owns a fill bar (mPercent) and a full marker (mFull).
        /// </summary>
        public class EnergyUnit
        {
            private int mIndex;
            private int mPoint;
            public int AttackCount;
            public int ReducePoints;

            private GameObject mPercent;
            private GameObject mFull;

            public EnergyUnit(int index)
            {
                AttackCount = 0;
                ReducePoints = 0;
                this.mIndex = index;

                // The objects are found by absolute path under EnergyRoot, named <index>_1 and
                // <index>_2; index 2, for example, gives 2_1 and 2_2. GameObject.Find returns null
                // if the object is missing or inactive at that moment.
                mPercent = GameObject.Find("/GameSingleton/UIRoot/Canvas/StartWnd/EnergyRoot/" + index + "_1");
                mFull = GameObject.Find("/GameSingleton/UIRoot/Canvas/StartWnd/EnergyRoot/" + index + "_2");
            }

            /// <summary>
            /// Tier sizes. Their running totals of 10, 50 and 130 are the band edges that SumPoint
            /// uses.
            /// </summary>
            public static readonly int mEnergyLv1 = 10;
            public static readonly int mEnergyLv2 = 40;
            public static readonly int mEnergyLv3 = 80;

            // ------------------------------------------------------
            public void ReducePoint(int delta)
            {
                // Adds to the running total, so repeated hits pile up until Reset.
                ReducePoints += delta;
            }

            // ------------------------------------------------------
            public int Sum()
            {
                int sum = 0;
                // Each attack costs one whole tier. Unit 2 with AttackCount 3 and ReducePoints 5
                // has used 3*40+5 = 125. An index other than 1 to 3 counts as 0.
                switch (mIndex)
                {
                    case 1:
                        sum = AttackCount * mEnergyLv1 + ReducePoints;
                        break;
                    case 2:
                        sum = AttackCount * mEnergyLv2 + ReducePoints;
                        break;
                    case 3:
                        sum = AttackCount * mEnergyLv3 + ReducePoints;
                        break;
                    default: break;
                }
                return sum;
            }

            // ------------------------------------------------------
            public void Reset()
            {
                AttackCount = 0;
                ReducePoints = 0;
            }

            // ------------------------------------------------------
            private void ShowUI(int count, int max)
            {
                // count is the energy inside this tier. At zero or below, both images are hidden;
                // at max or above, only the full image shows; in between, the bar is scaled.
                if (count <= 0)
                {
                    if (mFull.activeSelf)
                    {
                        mFull.SetActive(false);
                    }
                    if (mPercent.activeSelf)
                    {
                        mPercent.SetActive(false);
                    }
                }

                else if (count >= max)
                {
                    if (mPercent.activeSelf)
                    {
                        mPercent.SetActive(false);
                    }
                    if (!mFull.activeSelf)
                    {
                        mFull.SetActive(true);
                    }
                }
                else
                {
                    if (mFull.activeSelf)
                    {
                        mFull.SetActive(false);
                    }
                    if (!mPercent.activeSelf)
                    {
                        mPercent.SetActive(true);
                    }
                    // With count 25 and max 40, the bar is scaled to 0.625 in x and y.
                    float value = (float)count / max;
                    mPercent.transform.localScale = new Vector3(value, value, 1.0f);
                }
            }

            // ------------------------------------------------------
            public void SetEnergy(int count)
            {
                mPoint = count;
                switch (mIndex)
                {
                    case 1:
                        ShowUI(count, mEnergyLv1);
                        break;
                    case 2:
                        // The lower tiers are subtracted first. With a total of 30, unit 1 gets
                        // 30, which is at least 10, so it shows full. Unit 2 gets 30-10 = 20 of
                        // 40. Unit 3 gets 30-50 = -20 and is hidden.
                        ShowUI(count - mEnergyLv1, mEnergyLv2);
                        break;
                    case 3:
                        ShowUI(count - mEnergyLv1 - mEnergyLv2, mEnergyLv3);
                        break;
                }
            }
        }

        // Variables
        private int mCoin;
        private int mGem;
        private int mSum;
        /// <summary>
        /// Stays One until the SumPoint inside Init replaces it.
        /// </summary>
        private EnergyLv mEnergyLv = EnergyLv.One;
        private EnergyUnit mEnUnitOne;
        private EnergyUnit mEnUnitTwo;
        private EnergyUnit mEnUnitThree;
        // Functions
        public EnergyLv EnergyLV
        {
            get { return mEnergyLv; }
        }
        // ------------------------------------------------------
        public void Init()
        {
            mEnUnitOne = new EnergyUnit(1);
            mEnUnitTwo = new EnergyUnit(2);
            mEnUnitThree = new EnergyUnit(3);

            PointInit();
        }
        // ------------------------------------------------------
        private void PointInit()
        {
            SumPoint();
        }
        // ------------------------------------------------------
        public int SumPoint()
        {
            // The total is rebuilt from scratch on each call instead of kept as a running value,
            // so it always matches what the units have recorded.
            mCoin = Common<PlayerCom>.Inst.CoinMax;
            mGem = Common<PlayerCom>.Inst.GemMax;
            mSum = mCoin + mGem;
            // Example: 100 coins plus 30 gems, with unit 1 having one attack (10), leaves 120,
            // which is in band Three (50 to 129). A result below 10, including a negative one,
            // gives One.
            mSum -= (mEnUnitOne.Sum() + mEnUnitTwo.Sum() + mEnUnitThree.Sum());

            if (mSum < EnergyUnit.mEnergyLv1)
            {
                mEnergyLv = EnergyLv.One;
            }
            else if (mSum >= EnergyUnit.mEnergyLv1 && mSum < EnergyUnit.mEnergyLv1 + EnergyUnit.mEnergyLv2)
            {
                mEnergyLv = EnergyLv.Two;
            }
            else if (mSum >= (EnergyUnit.mEnergyLv1 + EnergyUnit.mEnergyLv2)
                && mSum < (EnergyUnit.mEnergyLv1 + EnergyUnit.mEnergyLv2 + EnergyUnit.mEnergyLv3))
            {
                mEnergyLv = EnergyLv.Three;
            }
            else if (mSum >= (EnergyUnit.mEnergyLv1 + EnergyUnit.mEnergyLv2 + EnergyUnit.mEnergyLv3))
            {
                mEnergyLv = EnergyLv.Max;
            }
            return mSum;
        }
        // ------------------------------------------------------
        public void Reset()
        {
            // Clears what every unit has used, then recomputes the total and the band from the
            // coin and gem counts.
            mEnUnitOne.Reset();
            mEnUnitTwo.Reset();
            mEnUnitThree.Reset();
            SumPoint();
        }
        // ------------------------------------------------------
        public void HittedReduce()
        {
            // Takes all the remaining energy. Each tier below the current band is charged its full
            // size and the current tier is charged the rest; mSum 70 in Three gives unit 3 70-50 =
            // 20, unit 2 40 and unit 1 10, which adds up to 70. It uses mSum and the band from the
            // last SumPoint.
            switch (mEnergyLv)
            {
                case EnergyLv.Max:
                case EnergyLv.Three:
                    mEnUnitThree.ReducePoint(mSum - EnergyUnit.mEnergyLv1 - EnergyUnit.mEnergyLv2);
                    mEnUnitTwo.ReducePoint(EnergyUnit.mEnergyLv2);
                    mEnUnitOne.ReducePoint(EnergyUnit.mEnergyLv1);
                    break;
                case EnergyLv.Two:
                    mEnUnitTwo.ReducePoint(mSum - EnergyUnit.mEnergyLv1);
                    mEnUnitOne.ReducePoint(EnergyUnit.mEnergyLv1);
                    break;
                case EnergyLv.One:
                    mEnUnitOne.ReducePoint(mSum);
                    break;
                default: break;
            }
        }
        // ------------------------------------------------------
        public bool AttackNPC()
        {
            // With less than 10 energy the attack is refused and no unit changes.
            if (mSum >= EnergyUnit.mEnergyLv1)
            {
                // An attack uses up the tier below the current band: Two charges unit 1, Three
                // charges unit 2 and Max charges unit 3, each through AttackCount. With mSum 60
                // (Three), unit 2 gains one attack, so the next SumPoint gives 20, which is band
                // Two.
                switch (mEnergyLv)
                {
                    case EnergyLv.One:
                        return false;
                    case EnergyLv.Two:
                        mEnUnitOne.AttackCount++;
                        break;
                    case EnergyLv.Three:
                        mEnUnitTwo.AttackCount++;
                        break;
                    case EnergyLv.Max:
                        mEnUnitThree.AttackCount++;
                        break;
                    default:
                        return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        // ------------------------------------------------------
        public void ValidateUI()
        {
            // Every unit gets the same total; SetEnergy subtracts the lower tiers for each one.
            mEnUnitOne.SetEnergy(mSum);
            mEnUnitTwo.SetEnergy(mSum);
            mEnUnitThree.SetEnergy(mSum);
        }
    }
}
