using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.PtypeBatchPrint
{
    /// <summary>
    /// 格式窗体
    /// </summary>
    public class PtypeBatchPrintForm : Form
    {
        internal CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal CMToolButton btnSetting;

        internal CMToolButton btnClose;

        internal CMTitleLable lbTitle;

        internal CMXWGrid grid;

        /// <summary>
        /// 从窗体资源中初始化对象
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            #region"从资源得到对象"
            this.btnPrint = ((CMToolPrintButton)(this.GetControl<CMToolPrintButton>("btnPrint")));
            this.printAction = ((Grasp.IndustryTrade.Controls.CMControls.CMReportAction)(this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction")));
            this.btnSetting = ((CMToolButton)(this.GetControl<CMToolButton>("btnSetting")));
            this.btnClose = ((CMToolButton)(this.GetControl<CMToolButton>("btnClose")));
            this.lbTitle = ((CMTitleLable)(this.GetControl<CMTitleLable>("lbTitle")));
            this.grid = ((CMXWGrid)(this.GetControl<CMXWGrid>("grid")));
            #endregion

            PtypeBatchPrintAction Action = (PtypeBatchPrintAction)this.Action;

            this.Loading += Action.DoFormLoading;
            this.btnSetting.Click += Action.btnSettingClick;
            this.btnClose.Click += Action.btnCloseClick;
            this.grid.AfterReset += Action.DoGridReset;
        }
    }
}
