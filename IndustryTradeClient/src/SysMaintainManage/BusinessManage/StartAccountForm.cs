/*
 * Wires the start-account dialog: btnStart is stored and sends its click to BtnStartClick. The
 * close button is found under its generated name, kept only as a local, and sends its click to
 * OnCloseClick.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// 启用账套
    public class StartAccountForm : Form
    {

        internal Button btnStart;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.btnStart = this.GetControl<Galbenia.Windows.Controls.Button>("btnStart");
            CloseButton btnExit = this.GetControl<Galbenia.Windows.Controls.CloseButton>("__closeButton1");
            StartAccountAction action = ((StartAccountAction)(this.Action));
            this.btnStart.Click += new System.EventHandler(action.BtnStartClick);
            btnExit.Click += new System.EventHandler(action.OnCloseClick);
        }
    }
}
