using System.Collections;

namespace Galbenia.XiWa.Script
{
    public static class XWUtils
    {
        /// <summary>The messages waiting for each user that is reading them: user id → Queue.</summary>
        public static readonly Hashtable usersMessageQueue = Hashtable.Synchronized(new Hashtable());

        /// <summary>Puts the message in the receiver's queue, when the receiver is reading messages.</summary>
        public static void SendMessage(string receiverId, object message)
        {
            Queue queue = (Queue)usersMessageQueue[receiverId];
            if (queue == null) return;
            lock (queue)
            {
                queue.Enqueue(message);
            }
        }
    }
}
