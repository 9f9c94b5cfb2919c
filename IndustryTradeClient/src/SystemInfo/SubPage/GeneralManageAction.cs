/*
 * Code-behind for the general management page. On start, CommonFunc.SetImageButtonPNG is applied
 * to the form, and each image button opens a function whose numeric id is stored in the button's
 * Tag.
 */
namespace IndustryTradeClient.SystemInfo.SubPage {
    using ClientCommonLibrary;
    using ClientCommonLibrary.Common;
    using Carpa;
    using Carpa.Collections;
    using Carpa.Common;
    using Carpa.Net;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using IndustryTradeServer.SystemInfo.SubPage.Proxy;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CommonClient.Common;

    public class GeneralManageAction : PageAction<GeneralManageForm, GeneralManageServiceProxy> {
        public override void Initialize() {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(Form);
        }
        internal void DoClick(object sender, EventArgs e) {
            ImageButton btn = sender as ImageButton;
            // Tag must hold integer text, or int.Parse throws. The parsed id is passed to
            // MenuCheckAction.OpenFunctionFrom.
            MenuCheckAction.OpenFunctionFrom(int.Parse(btn.Tag.ToString()));
        }
        #region 构造函数
        public GeneralManageAction(GeneralManageForm form): base(form) {}
        #endregion
        #region 工厂方法
        public GeneralManageAction(): base() {}
        protected override GeneralManageForm CreateForm() {
            return GamlReader.LoadForm<GeneralManageForm>("SystemInfo/SubPage/GeneralManage.gaml");
        }
        #endregion
    }
}
