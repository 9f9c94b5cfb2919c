using System.Collections.Generic;
using ServerCommonLibrary.Common;

namespace Tests.ServerCommonLibrary
{
    /// <summary>A session of the tests' own: the values that a signed-in session would hold.</summary>
    internal class MemorySession : ISessionGateway
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name]
        {
            get { object value; return values.TryGetValue(name, out value) ? value : null; }
            set { values[name] = value; }
        }
    }
}
