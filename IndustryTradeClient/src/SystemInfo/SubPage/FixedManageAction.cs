/*
 * Shows a page of image buttons that open other functions. Initialize runs the base setup and then
 * applies CommonFunc.SetImageButtonPNG to the form. DoClick reads the clicked button's Tag as a
 * function number and passes it to MenuCheckAction.OpenFunctionFrom.
 */
namespace IndustryTradeClient.SystemInfo.SubPage
{
    using System;
    using System.Windows;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using IndustryTradeServer.SystemInfo.SubPage.Proxy;

    public class FixedManageAction : PageAction<FixedManageForm, FixedManageServiceProxy>
    {
        #region 初始化

        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(this.Form);
        }

        #endregion
        #region 按钮点击事件
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton btnclose = sender as ImageButton;

            // The sender must be an ImageButton whose Tag holds integer text; int.Parse throws on
            // anything else, such as an empty Tag.
            MenuCheckAction.OpenFunctionFrom(int.Parse(btnclose.Tag.ToString()));
        }
        #endregion
        /// <summary>
        /// 初始化一个新的实例
        /// </summary>
        /// <param name="form">所属窗体</param>
        public FixedManageAction(FixedManageForm form) : base(form)
        {
        }

        public FixedManageAction()
        {
        }

        /// <summary>
        /// 创建窗体实例
        /// </summary>
        /// <returns>返回窗体</returns>
        protected override FixedManageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<FixedManageForm>("SystemInfo/SubPage/FixedManage.gaml");
        }
    }
}
