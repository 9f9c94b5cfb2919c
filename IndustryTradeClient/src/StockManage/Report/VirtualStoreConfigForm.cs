/*
 * InitializeAction fetches the hidden field hidlist and the check box list cblParams into fields
 * by name. It then hooks the local button __button1 to DoOKClick on VirtualStoreConfigAction.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存状态表(对于虚仓)。
    /// 此窗口选择显示的项目
    /// </summary>
    public class VirtualStoreConfigForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField hidlist;
        internal Galbenia.Windows.Controls.CheckBoxList cblParams;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.hidlist = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidlist");
            this.cblParams = this.GetControl<Galbenia.Windows.Controls.CheckBoxList>("cblParams");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            // An Action of any other type makes this cast throw InvalidCastException before the
            // click is wired.
            VirtualStoreConfigAction _action = ((VirtualStoreConfigAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click+=new System.EventHandler(_action.DoOKClick);
        }
    }
}
