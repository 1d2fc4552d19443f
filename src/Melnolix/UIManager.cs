namespace Melnolix
{
    /// <summary>
    /// Initialises every window once, and writes the race HUD and its energy effects.
    /// </summary>
    public class UIManager : Common<UIManager>
    {
        /// <summary>
        /// Energy bands already full, so the blink plays once when a band fills.
        /// </summary>
        private int mFullCount;

        /// <summary>
        /// Every window starts hidden; LoginCom.SingleLogin hides Loading and opens Home.
        /// </summary>
        public void Init()
        {
            Common<Loading>.Inst.Init();
            Common<MessageBox>.Inst.Init();
            Common<GuideWnd>.Inst.Init();
            Common<HomeWnd>.Inst.Init();
            Common<ChallengeWnd>.Inst.Init();
            Common<PrizeWnd>.Inst.Init();
            Common<OptionWnd>.Inst.Init();
            Common<StoreWnd>.Inst.Init();
            Common<StartWnd>.Inst.Init();
            Common<PauseWnd>.Inst.Init();
            Common<EndWnd>.Inst.Init();

            Common<MessageBox>.Inst.Show(false);
            Common<GuideWnd>.Inst.Show(false, null);
            Common<HomeWnd>.Inst.Show(false);
            Common<ChallengeWnd>.Inst.Show(false);
            Common<PrizeWnd>.Inst.Show(false);
            Common<OptionWnd>.Inst.Show(false);
            Common<StoreWnd>.Inst.Show(false);
            Common<StartWnd>.Inst.Show(false);
            Common<PauseWnd>.Inst.Show(false);
            Common<EndWnd>.Inst.Show(false);
        }

        public void SetScoreText(int coins)
        {
            Common<StartWnd>.Inst.CoinSet(coins);
        }

        public void SetScoreRedText(int gems)
        {
            Common<StartWnd>.Inst.GemSet(gems);
        }

        public void SetDistanceText(int distance)
        {
            Common<StartWnd>.Inst.DistanceSet(distance);
        }

        /// <summary>
        /// Called by GameCom.ResetGame after PlayerCom.Reset, so the gauge sums to zero.
        /// </summary>
        public void Reset()
        {
            SetScoreText(0);
            SetScoreRedText(0);
            SetDistanceText(0);
            Common<StartWnd>.Inst.ShowAlarm(false);
            mFullCount = 0;
            Common<EnergyMgr>.Inst.Reset();
            Common<EnergyMgr>.Inst.ValidateUI();
        }

        /// <summary>
        /// 1 below 10 energy, 2 below 50, 3 below 130, 4 when every band is full.
        /// </summary>
        private int EnergyBand(int sum)
        {
            int lv1 = EnergyMgr.EnergyUnit.mEnergyLv1;
            int lv2 = lv1 + EnergyMgr.EnergyUnit.mEnergyLv2;
            int lv3 = lv2 + EnergyMgr.EnergyUnit.mEnergyLv3;
            if (sum < lv1) return 1;
            if (sum < lv2) return 2;
            if (sum < lv3) return 3;
            return 4;
        }

        public void ShowUIAddEffect(int sum)
        {
            UIEffectManager.Inst.ScaleStar(Common<StartWnd>.Inst.GetEnergySlot(EnergyBand(sum), 1));
        }

        public void ShowUIFullEffect(int sum)
        {
            int full = EnergyBand(sum) - 1;
            if (full > mFullCount)
            {
                UIEffectManager.Inst.ScaleBlinkStar(Common<StartWnd>.Inst.GetEnergySlot(full, 2));
            }
            mFullCount = full;
        }
    }
}
