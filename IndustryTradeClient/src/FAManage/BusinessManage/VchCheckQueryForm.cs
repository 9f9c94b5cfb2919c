/*
 * Wires a voucher check query dialog: two date editors and a check box are stored in internal
 * fields, and the OK button sends its click to btnOk_Click. The OK button is looked up under its
 * generated name and kept only as a local.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// 凭证审核查询
    public class VchCheckQueryForm : Form
    {

        internal DateEdit dateBegin;
        internal DateEdit dateEnd;
        internal CheckBox chkCheck;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.dateBegin = this.GetControl<Galbenia.Windows.Controls.DateEdit>("dateBegin");
            this.dateEnd = this.GetControl<Galbenia.Windows.Controls.DateEdit>("dateEnd");
            this.chkCheck = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCheck");
            OkButton btnOk = this.GetControl<Galbenia.Windows.Controls.OkButton>("__okButton1");
            VchCheckQueryAction action = ((VchCheckQueryAction)(this.Action));
            btnOk.Click += new System.EventHandler(action.btnOk_Click);
        }
    }
}
