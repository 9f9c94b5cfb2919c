/*
 * Wraps an HttpSessionState behind ISessionGateway, forwarding the indexer straight to it; the
 * session reference is excluded from serialization, so a deserialized copy holds null.
 */
using System;
using System.Web.SessionState;

namespace ServerCommonLibrary.Common
{
    [Serializable]
    public class SessionGateway 
        :
        ISessionGateway
    {
        [NonSerialized]
        private HttpSessionState session;

        public SessionGateway(HttpSessionState session)
        {
            this.session = session;
        }
        public object this[string name]
        {
            get
            {
                return session[name];
            }
            set
            {
                session[name] = value;
            }
        }
    }
}
