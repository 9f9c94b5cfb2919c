/*
 * Hooks a grid and a modify button to GZPeriodTaxRateGroupSetAction after looking both up by name.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// 薪酬类别设置窗体
    /// </summary>
    public class GZPeriodTaxRateGroupSetForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.Button btnModify;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnModify = this.GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            // A row double-click on grid (subscribed through its DataGrid type) and a btnModify
            // click both go to btnModifyClick, so the two gestures run the same handler. A change
            // to that handler affects both.
            GZPeriodTaxRateGroupSetAction _action = ((GZPeriodTaxRateGroupSetAction)(this.Action));
            ((Galbenia.Windows.Controls.DataGrid)(this.grid)).RowDoubleClick+=new System.EventHandler(_action.btnModifyClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnModify)).Click+=new System.EventHandler(_action.btnModifyClick);
        }
    }
}
