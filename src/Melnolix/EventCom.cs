/*
 * Shared IDs for UI events and windows. WNDNAME lists window object names in WND_ID order, so
 * WNDNAME[(int) id] gives a window's name. Each MAX value equals the number of real entries before
 * it.
 */
namespace Melnolix
{
    public class EventCom
    {
        /// <summary>
        /// Ten names for WND_ID values 0 to 9. A new window needs an enum value and a name at the
        /// same position.
        /// </summary>
        public static string[] WNDNAME = new string[] { "HomeWnd", "StartWnd", "PauseWnd", "EndWnd", "OptionWnd", "ColorWnd", "ChanllengeWnd", "StoreWnd", "PrizeWnd", "RankWnd" };

        public enum EVENT_ID
        {
            HOMEGAME = 0,
            STARTGAME = 1,
            PAUSEGAME = 2,
            RESUMEGAME = 3,
            ENDGAME = 4,
            RESTARTGAME = 5,
            NETLOGIN = 6,
            OPENWND = 7,
            UPDATEDATA = 8,
            UNLOCK = 9,
            NETWORKERROR = 10,
            NETWORK = 11,
            MAX = 12
        }

        public enum WND_ID
        {
            HOME_WND = 0,
            START_WND = 1,
            PAUSE_WND = 2,
            END_WND = 3,
            OPT_WND = 4,
            CLR_WND = 5,
            CHANGE_WND = 6,
            STORE_WND = 7,
            PRIZE_WND = 8,
            RANK_WND = 9,
            MAX = 10
        }
    }
}
