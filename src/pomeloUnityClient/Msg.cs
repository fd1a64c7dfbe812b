/*
 * Holds one message: a numeric id, an event name and its message text.
 */
namespace pomeloUnityClient
{
    public class Msg
    {
        public int id;
        public string eventName;
        public string msg;
        public Msg(int id, string eventName, string msg)
        {
            this.id = id;
            this.eventName = eventName;
            this.msg = msg;
        }
    }
}
