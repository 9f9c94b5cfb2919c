using System;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Silverlight;

namespace Galbenia.Web.Framework.UI
{
    /// <summary>
    /// "_FW/UI/MultiFileUpload.gspx": the client's file uploads (multipart/form-data); the files
    /// are kept for the session by MultiFileReceiver, where the services read them.
    /// </summary>
    public class MultiFileUpload : FileContent
    {
        public override void Initialize()
        {
            base.Initialize();
            MultiFileReceiver.Receive(HttpContext);
            End();
        }
    }
}
