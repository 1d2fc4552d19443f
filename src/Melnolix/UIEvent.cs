/*
 * Hooks pointer clicks onto GameObjects and turns game events into calls on the window, game, app,
 * sound and SDK singletons. FireEvent switches on the event id and forwards only OPENWND's window
 * id, to OpenWnd. The windows are reached through Common<T>.Inst, so each event reaches the single
 * instance of each window it names.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melnolix
{
    /// <summary>
    /// Click registration for the windows, and the events they send each other. FireEvent reads
    /// the WND_ID only for OPENWND; the other events are sent with any value, MAX included.
    /// </summary>
    public class UIEvent : Common<UIEvent>
    {
        /// <summary>
        /// Same shape as the UnityAction&lt;BaseEventData&gt; that an EventTrigger entry calls.
        /// </summary>
        public delegate void OnClickCallBack(BaseEventData arg0);

        /// <summary>
        /// A pointer click on go calls callback, through an EventTrigger on go.
        /// </summary>
        public void RegClick(GameObject go, OnClickCallBack callback)
        {
            // Reuses an existing EventTrigger, so repeated calls add entries to one component;
            // registering the same object twice calls both callbacks on each click.
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = go.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            // Wrapped in a lambda because entry.callback is a UnityEvent that takes a UnityAction,
            // not this delegate type.
            entry.callback.AddListener(delegate (BaseEventData arg0) { callback(arg0); });
            trigger.triggers.Add(entry);
        }

        public void FireEvent(EventCom.EVENT_ID id, EventCom.WND_ID wndId)
        {
            switch (id)
            {
                case EventCom.EVENT_ID.OPENWND:
                    OpenWnd(wndId);
                    break;
                case EventCom.EVENT_ID.UPDATEDATA:
                    // Six windows are refreshed in this order; UNLOCK below touches only three of
                    // them, and NETWORK only two.
                    Common<HomeWnd>.Inst.UpdateData();
                    Common<ChallengeWnd>.Inst.UpdateData();
                    Common<PrizeWnd>.Inst.UpdateData();
                    Common<OptionWnd>.Inst.UpdateData();
                    Common<StoreWnd>.Inst.UpdateData();
                    Common<EndWnd>.Inst.UpdateData();
                    break;
                case EventCom.EVENT_ID.UNLOCK:
                    Common<HomeWnd>.Inst.UpdateUnLock();
                    Common<ChallengeWnd>.Inst.UpdateUnLock();
                    Common<PrizeWnd>.Inst.UpdateUnLock();
                    break;
                case EventCom.EVENT_ID.NETWORK:
                    // NETWORK passes true and NETWORKERROR passes false to the same two windows.
                    Common<HomeWnd>.Inst.UpdateAdv(true);
                    Common<EndWnd>.Inst.UpdateAdv(true);
                    break;
                case EventCom.EVENT_ID.NETWORKERROR:
                    Common<HomeWnd>.Inst.UpdateAdv(false);
                    Common<EndWnd>.Inst.UpdateAdv(false);
                    break;
                case EventCom.EVENT_ID.STARTGAME:
                case EventCom.EVENT_ID.RESTARTGAME:
                    // A track coroutine of the race before would build into this one or end it.
                    PatternProcess.Inst.StopAllCoroutines();
                    Common<GameCom>.Inst.ResetGame();
                    Common<GameCom>.Inst.ReStart();
                    Common<AppCom>.Inst.Resume();
                    // Read after ResetGame and ReStart, so StartLevel and the music lookup get
                    // whatever level those calls leave current.
                    int level = Common<GameCom>.Inst.GetCurLevel();
                    Common<DllImport>.Inst.StartLevel(level);
                    if (Common<GameCom>.Inst.raceMode == RaceMode.Story)
                    {
                        SoundManager.Inst.PlayingStoryMusic();
                    }
                    else
                    {
                        // Outside Story mode, the current level must have a LevelInfo row with
                        // that key. GetItem returns default when no row matches, and reading
                        // ClipName from a null row throws.
                        SoundManager.Inst.PlayingChanllengeMusic(Singleton<LevelInfoManager>.Inst.GetItem(level).ClipName);
                    }
                    break;
                case EventCom.EVENT_ID.PAUSEGAME:
                    // Pauses the game, then the music, then shows the pause window. RESUMEGAME
                    // below does not hide that window.
                    Common<AppCom>.Inst.Pause();
                    SoundManager.Inst.PauseMusic();
                    Common<PauseWnd>.Inst.Show(true);
                    break;
                case EventCom.EVENT_ID.RESUMEGAME:
                    Common<AppCom>.Inst.Resume();
                    SoundManager.Inst.ResumeMusic();
                    break;
                case EventCom.EVENT_ID.ENDGAME:
                    Common<AppCom>.Inst.Pause();
                    SoundManager.Inst.StopMusic();
                    Common<StartWnd>.Inst.Show(false);
                    // EndWnd is shown before ValidateUI runs on it, after the HUD window is
                    // hidden.
                    Common<EndWnd>.Inst.Show(true);
                    Common<EndWnd>.Inst.ValidateUI();
                    break;
                case EventCom.EVENT_ID.HOMEGAME:
                    // Stops track coroutines and resets the race as STARTGAME does, but leaves
                    // music and windows alone.
                    PatternProcess.Inst.StopAllCoroutines();
                    Common<AppCom>.Inst.Pause();
                    Common<GameCom>.Inst.ResetGame();
                    break;
                default:
                    // Any other id, MAX included, is ignored.
                    break;
            }
        }

        private void OpenWnd(EventCom.WND_ID wndId)
        {
            // Only shows the requested window and hides none of the others. Ids without a case are
            // ignored.
            switch (wndId)
            {
                case EventCom.WND_ID.HOME_WND:
                    Common<HomeWnd>.Inst.Show(true);
                    break;
                case EventCom.WND_ID.START_WND:
                    Common<StartWnd>.Inst.Show(true);
                    break;
                case EventCom.WND_ID.OPT_WND:
                    Common<OptionWnd>.Inst.Show(true);
                    break;
                case EventCom.WND_ID.CHANGE_WND:
                    // CHANGE_WND opens the challenge window.
                    Common<ChallengeWnd>.Inst.Show(true);
                    break;
                case EventCom.WND_ID.STORE_WND:
                    Common<StoreWnd>.Inst.Show(true);
                    break;
                case EventCom.WND_ID.PRIZE_WND:
                    Common<PrizeWnd>.Inst.Show(true);
                    break;
                default:
                    break;
            }
        }
    }
}
