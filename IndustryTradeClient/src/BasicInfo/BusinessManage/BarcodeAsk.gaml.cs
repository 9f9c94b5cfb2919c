/*
 * Declares BarcodeAskForm, a form with a toolbar area and OK and Close toolbar buttons, whose
 * layout is loaded from a gaml file.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Runtime.CompilerServices;

    public class BarcodeAskForm : Form
    {
        internal ToolBarArea tools;
        internal CMToolButton btnOk;
        internal CMToolButton btnClose;
    }
}
