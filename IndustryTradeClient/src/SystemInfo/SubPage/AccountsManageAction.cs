/*
 * Sets up the accounts-management hub page. After base initialization it points the arrow
 * background at a system image and applies PNG images to the form's image buttons.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// [类名]AccountsManageAction
	/// [描  述]AccountsManageAction
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class AccountsManageAction : PageAction<AccountsManageForm, IndustryTradeServer.SystemInfo.SubPage.Proxy.AccountsManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            Form.arrowImage.Url = CommonFunc.GetSYSImageName("账务处理箭头背景.JPG", true);

            // The same CommonFunc helper is used by WorkManageAction, while UpdateManageAction
            // keeps its own SetImageButtonPNG that derives each button's images from its Label.
            CommonFunc.SetImageButtonPNG(Form);
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public AccountsManageAction(AccountsManageForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public AccountsManageAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>AccountsManageForm</returns>
        protected override AccountsManageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AccountsManageForm>("SystemInfo/SubPage/AccountsManage.gaml");
        }
    }
}
