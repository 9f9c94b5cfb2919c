/*
 * Looks up the view's two buttons by name and sends btnIniReAccount's Click to IniReAccountClick
 * on the form's IniReSettleAccountsAction. The cast throws when another action type is attached.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 初始化反结账窗体：控件及事件与 IniReSettleAccountsForm.xaml 一致
    /// </summary>
    public class IniReSettleAccountsForm : Form
    {
        internal Button btnIniReAccount;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            btnIniReAccount = GetControl<Button>("btnIniReAccount");
            btnCancel = GetControl<CloseButton>("btnCancel");
            btnIniReAccount.Click += ((IniReSettleAccountsAction)Action).IniReAccountClick;
        }
    }
}
