/*
 * Wires a right-group input dialog: the title label, group name, memo and OK button are kept in
 * fields. The cancel button is found under its generated name and held only as a local. OK goes to
 * OnOkClick and cancel goes to OnCelClick on RightGroupInputAction.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 权限组输入界面
    public class RightGroupInputForm : Form
    {

        internal CMTitleLable lTitle;
        internal TextEdit groupName;
        internal MemoEdit groupMemo;
        internal Button btnOk;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Controls are fetched before the subscriptions below, which dereference these
            // references.
            this.lTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lTitle");
            this.groupName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("groupName");
            this.groupMemo = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("groupMemo");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            Button btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            RightGroupInputAction action = ((RightGroupInputAction)(this.Action));
            this.btnOk.Click += new System.EventHandler(action.OnOkClick);
            btnCancel.Click += new System.EventHandler(action.OnCelClick);
        }
    }
}
