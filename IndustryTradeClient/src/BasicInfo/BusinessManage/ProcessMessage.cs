using System.Collections.Generic;

namespace IndustryTradeServer.Helpers
{
    /// <summary>
    /// Messages handed between the parts of the client by key; a message set again under the same
    /// key replaces the one before.
    /// </summary>
    public static class ProcessMessage
    {
        private static readonly Dictionary<string, object> messages = new Dictionary<string, object>();

        public static void SetMessage(string key, object message)
        {
            messages[key] = message;
        }
    }
}
