/*
 * Gives callers a PageServiceProxy bound to the InputSplitCountService path string, adding no
 * operations beyond those it inherits.
 */
namespace CommonServer.CommonBox.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Serialization;

    public class InputSplitCountServiceProxy : PageServiceProxy
    {
        public InputSplitCountServiceProxy() : base("CommonServer/CommonServer.CommonBox.InputSplitCountService.ajax")
        {
        }
    }
}
