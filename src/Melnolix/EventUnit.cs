/*
 * Pairs an event with a target window and takes the window's name from EventCom.WNDNAME when
 * constructed.
 */
namespace Melnolix
{
    public class EventUnit
    {
        public EventCom.EVENT_ID eventID;
        public EventCom.WND_ID wndID;
        public string wndName;

        public EventUnit(EventCom.EVENT_ID id, EventCom.WND_ID wndid)
        {
            this.eventID = id;
            this.wndID = wndid;
            this.wndName = EventCom.WNDNAME[(int) wndid];
        }
    }
}
