using System;
using System.IO;

namespace Galbenia.Web.Script.UI
{
    /// <summary>The writer a script control writes its part of an HTML page with.</summary>
    public class HtmlTextWriter : System.Web.UI.HtmlTextWriter
    {
        public HtmlTextWriter(TextWriter writer)
            : base(writer)
        {
        }
    }

    /// <summary>
    /// A tag of a server HTML page that adds script to the page: the page's script includes,
    /// named controls and start-up lines.
    /// </summary>
    public abstract class ScriptControl
    {
        /// <summary>The page the control is on.</summary>
        protected Page context;

        public string ID { get; set; }

        public Page Page
        {
            get { return context; }
        }

        protected abstract void InitScript();

        public virtual void RegisterInitScript(HtmlTextWriter writer)
        {
        }
    }
}
