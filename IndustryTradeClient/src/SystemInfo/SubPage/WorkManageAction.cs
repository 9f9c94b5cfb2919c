/*
 * Sets up the work-management hub page. Image buttons get their images from the shared CommonFunc
 * helper, and each button opens an application function whose numeric id is stored in its Tag.
 */
using System;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// [类名]WorkManageAction
	/// [描  述]WorkManageAction
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class WorkManageAction : PageAction<WorkManageForm, IndustryTradeServer.SystemInfo.SubPage.Proxy.WorkManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            ClientCommonLibrary.Common.CommonFunc.SetImageButtonPNG(Form);
        }

        /// <summary>
        /// 打开按钮对应的功能页面
        /// </summary>
        /// <param name="sender">ImageButton</param>
        /// <param name="e">EventArgs</param>
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton cmButton = sender as ImageButton;
            // Tag must hold a decimal integer that fits in an int, otherwise int.Parse throws. The
            // parsed id is handed to MenuCheckAction.OpenFunctionFrom.
            MenuCheckAction.OpenFunctionFrom(int.Parse(cmButton.Tag.ToString()));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public WorkManageAction(WorkManageForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public WorkManageAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>WorkManageForm</returns>
        protected override WorkManageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<WorkManageForm>("SystemInfo/SubPage/WorkManage.gaml");
        }
    }
}
