/*
 * Applies end-of-match results to the player data and reports the match to the server. SingleMatch
 * turns raw pickups into rewards and adds them, and keeps the highest score, combo and distance.
 * Depending on raceMode it also updates story progress or the stage's best score, then saves and
 * fires UPDATEDATA and UNLOCK. It remembers the amounts granted in lastCoin and lastGem so
 * DoubleReward, called from AdvCom after an ad, can add them once more. ReportMatch sends the raw
 * stats as a GET query, and AfterReportMatch handles the reply.
 */
using UnityEngine;
using LitJson;

namespace Melnolix
{
    public class EndCom : Common<EndCom>
    {
        private RspData mRspData;
        /// <summary>
        /// Both start at 0, so DoubleReward before any match adds nothing; they are overwritten by
        /// each SingleMatch.
        /// </summary>
        SmartInt lastCoin = 0;
        SmartInt lastGem = 0;
        public EndCom() { }

        /// <summary>
        /// Each call adds the amounts again, because nothing resets lastCoin or lastGem after
        /// doubling.
        /// </summary>
        public void DoubleReward()
        {
            Common<LoginCom>.Inst.RspData.pdata.curCoin += lastCoin;
            Common<LoginCom>.Inst.RspData.pdata.curGem += lastGem;
            Common<LoginCom>.Inst.RspData.pdata.SumCoin += lastCoin;
            Common<LoginCom>.Inst.RspData.pdata.SumGem += lastGem;
        }

        public void SingleMatch(int id, int coin, int gem, int combo, int enermy,
            float distance, int score, float stageproc = 0.0f)
        {
            var mode = Common<GameCom>.Inst.raceMode;

            // Coins are halved and gems divided by ten, both rounding up: coin 7 gives 4, gem 25
            // gives 3, and gem 1 gives 1.
            lastCoin = Mathf.CeilToInt(coin / 2.0f);
            lastGem = Mathf.CeilToInt(gem / 10.0f);
            Common<LoginCom>.Inst.RspData.pdata.curCoin += lastCoin;
            Common<LoginCom>.Inst.RspData.pdata.curGem += lastGem;
            Common<LoginCom>.Inst.RspData.pdata.BestScore = Common<LoginCom>.Inst.RspData.pdata.BestScore > score ? Common<LoginCom>.Inst.RspData.pdata.BestScore : score;
            Common<LoginCom>.Inst.RspData.pdata.BestCombo = Common<LoginCom>.Inst.RspData.pdata.BestCombo > combo ? Common<LoginCom>.Inst.RspData.pdata.BestCombo : combo;
            // Distance is cut to an int before comparing, so 123.9 counts as 123.
            Common<LoginCom>.Inst.RspData.pdata.BestDis = Common<LoginCom>.Inst.RspData.pdata.BestDis > (int)distance ? Common<LoginCom>.Inst.RspData.pdata.BestDis : (int)distance;
            Common<LoginCom>.Inst.RspData.pdata.SumCoin += lastCoin;
            Common<LoginCom>.Inst.RspData.pdata.SumGem += lastGem;
            Common<LoginCom>.Inst.RspData.pdata.SumEnermy += enermy;

            // Modes other than Story and Challenge update neither story progress nor stage scores.
            if (mode == RaceMode.Story)
            {
                Common<LoginCom>.Inst.RspData.pdata.StageProc = Common<LoginCom>.Inst.RspData.pdata.StageProc > stageproc ? Common<LoginCom>.Inst.RspData.pdata.StageProc : stageproc;
            }

            else if (mode == RaceMode.Challenge)
            {
                // id is 1-based here as well, so id 1 updates stages[0].
                Common<LoginCom>.Inst.RspData.pdata.stages[id - 1].score = Common<LoginCom>.Inst.RspData.pdata.stages[id - 1].score > score ? Common<LoginCom>.Inst.RspData.pdata.stages[id - 1].score : score;
            }

            Common<DataPrefs>.Inst.SaveData();

            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UPDATEDATA, EventCom.WND_ID.MAX);
            UIEvent.Inst.FireEvent(EventCom.EVENT_ID.UNLOCK, EventCom.WND_ID.MAX);
        }

        string UrlFormat(int id, int coin, int gem, int combo, int enermy,
            float distance, int score, float stageproc = 0.0f)
        {
            // The query reports the raw coin and gem counts as blueStone and redStone, not the
            // reduced rewards that SingleMatch grants.
            return "?device_id=" + Common<Config>.Inst.SystemUID + "&mode=" + Common<GameCom>.Inst.raceMode.ToString() + "&stage=" + id.ToString() + "&blueStone="
                + coin.ToString() + "&redStone=" + gem.ToString() + "&combo=" + combo.ToString() + "&enermy=" + enermy.ToString()
                + "&distance=" + distance.ToString() + "&score=" + score.ToString() + "&stageproc=" + stageproc.ToString();
        }



        public void ReportMatch(int id, int coin, int gem, int combo, int enermy,
            float distance, int score, float stageproc = 0.0f)
        {
            string url = Common<Config>.Inst.ReportAPI + UrlFormat(id, coin, gem, combo, enermy,
                distance, score, stageproc);
            HttpClient.Inst.GetRequest(url, AfterReportMatch);
        }

        void MessageBoxClickOk()
        {

        }


        void AfterReportMatch(WWW www)
        {
            if (www.error != null)
            {
                Log.Inst.Error("Http Request Error: " + www.error);
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, www.error);
                return;
            }

            mRspData = JsonMapper.ToObject<RspData>(www.text);

            if (mRspData.code == 200)
            {
                Common<PlayerCom>.Inst.UpdateUserInfo();
            }

            else if (mRspData.code == 201)
            {
                Common<MessageBox>.Inst.Show(true, MessageBoxClickOk, mRspData.msg);
            }
        }
    }
}
