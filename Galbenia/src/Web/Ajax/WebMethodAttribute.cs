using System;

namespace Galbenia.Web.Ajax
{
    /// <summary>
    /// Marks a public method of a PageService as callable through the service's ".ajax" URL.
    /// Only methods carrying it are called by the handler.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebMethodAttribute : Attribute
    {
        public WebMethodAttribute()
        {
        }

        /// <param name="enableSession">true when the method needs the session.</param>
        public WebMethodAttribute(bool enableSession)
        {
            EnableSession = enableSession;
        }

        public bool EnableSession { get; set; }

        /// <summary>The method only reads the session, so calls of one session may overlap.</summary>
        public bool ReadOnlySession { get; set; }
    }

    /// <summary>
    /// Marks a web method for which the client proxy also gets a synchronous call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class NeedSyncProxyAttribute : Attribute
    {
        public NeedSyncProxyAttribute()
        {
            NeedSync = true;
        }

        public NeedSyncProxyAttribute(bool needSync)
        {
            NeedSync = needSync;
        }

        public bool NeedSync { get; private set; }
    }

    /// <summary>
    /// Marks a data source that is not queried with the page, only when the client asks for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DelayQueryAttribute : Attribute
    {
    }

    /// <summary>
    /// Names the script namespace under which the client proxy of a service is registered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AjaxNamespaceAttribute : Attribute
    {
        public AjaxNamespaceAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
