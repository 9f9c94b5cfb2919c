/*
 * Hosts a page of image buttons that each open a fee payment screen. Initialize sets the PNG
 * images on the form's buttons. DoClick reads the clicked button's Tag as an integer function id
 * and opens that function through MenuCheckAction. CreateForm loads the layout from its GAML file.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using IndustryTradeServer.SystemInfo.SubPage.Proxy;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// 支付管理Action
    /// </summary>
    public class PayManageAction : PageAction<PayManageForm, PayManageServiceProxy>
    {
        /// <summary>
        /// 支付管理Action初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            ClientCommonLibrary.Common.CommonFunc.SetImageButtonPNG(this.Form);
        }

        /// <summary>
        /// 点击事件，打开相应的费用支付界面
        /// </summary>
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton _image = sender as ImageButton;

            // Each button's Tag must hold an integer string, since int.Parse throws on anything
            // else, and the sender must be an ImageButton or _image is null.
            CommonClient.Common.MenuCheckAction.OpenFunctionFrom(int.Parse(_image.Tag.ToString()));
        }

        #region 构建函数
        public PayManageAction(PayManageForm form)
            :base(form)
        { 
        
        }
        public PayManageAction()
        { 
        }

        #endregion
        #region 获取窗体对象
        protected override PayManageForm CreateForm()
        {
            return GamlReader.LoadForm<PayManageForm>(@"SystemInfo/SubPage/PayManage.gaml");
        }

        #endregion


    }
}
