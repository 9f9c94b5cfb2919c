/*
 * Partial action class that pairs ShowPtypeImageForm with WGtypeInfoServiceProxy; it provides a
 * constructor bound to an existing form and a parameterless one.
 */
using Galbenia.Windows.Controls;
using CommonServer.BaseTypeInfo.Proxy;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Carpa.Net;
using System.Windows;

namespace CommonClient.BaseTypeInfo
{
    public partial class ShowPtypeImageAction : PageAction<ShowPtypeImageForm, WGtypeInfoServiceProxy>
    {
        public ShowPtypeImageAction(ShowPtypeImageForm form)
            : base(form)
        {
        }

        public ShowPtypeImageAction()
        {
        }
    }
}
