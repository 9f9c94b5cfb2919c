/*
 * Backs a page of image buttons that each open a function screen. Initialize applies PNG images to
 * the form's buttons. DoClick turns the clicked button's Tag into an integer function number for
 * MenuCheckAction.OpenFunctionFrom. The layout comes from the GAML file loaded in CreateForm.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using CommonClient.Common;
using IndustryTradeClient.SystemInfo.SubPage;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class SystemManageAction : PageAction<SystemManageForm, SystemManageServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(Form);
        }

        //打开对应操作管理界面
        internal void DoClick(object sender, EventArgs e)
        {
            // The handler expects an ImageButton sender; any other sender gives null here and an
            // exception on the next line.
            Galbenia.Windows.Controls.ImageButton imgbtn =sender as Galbenia.Windows.Controls.ImageButton;
            // Each button's Tag must hold an integer string: a Tag of "12" opens function 12,
            // while a non-numeric Tag makes int.Parse throw.
            MenuCheckAction.OpenFunctionFrom(int.Parse(imgbtn.Tag.ToString()));
        }



        public SystemManageAction(SystemManageForm form)
            : base(form)
        {
        }

        public SystemManageAction()
        {
        }

        protected override SystemManageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SystemManageForm>("SystemInfo/SubPage/SystemManage.gaml");
        }
    }
}
