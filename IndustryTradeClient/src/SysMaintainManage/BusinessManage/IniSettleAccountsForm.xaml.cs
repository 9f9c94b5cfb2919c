/*
 * Form with an initialise-accounts Button and a CloseButton. Setup looks up both by name and wires
 * only the first button's Click, to BtnIniAccountsClick. btnCancel receives no handler from this
 * class.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

//添加命名空间引用

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class IniSettleAccountsForm : Form
    {
        internal Button btniniAccounts;
        internal CloseButton btnCancel;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.btniniAccounts = base.GetControl<Button>("btniniAccounts");
            this.btnCancel = base.GetControl<CloseButton>("btnCancel");

            // 为内部控件设置事件或操作的绑定
            IniSettleAccountsAction action = this.Action as IniSettleAccountsAction;
            this.btniniAccounts.Click += new EventHandler(action.BtnIniAccountsClick);
        }
    }
}
