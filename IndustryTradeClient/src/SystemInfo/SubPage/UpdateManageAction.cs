/*
 * Sets up the update-management hub page. Initialize sets the arrow background and then gives each
 * image button normal and hover images named after its label. DoClick opens the address held in
 * the clicked button's Tag in the browser, so each button's Tag carries its target address and its
 * Label names its images.
 */
using System;
using Galbenia.Windows.Controls;
using Carpa.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// [类名]UpdateManageAction
	/// [描  述]UpdateManageAction
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class UpdateManageAction : PageAction<UpdateManageForm, IndustryTradeServer.SystemInfo.SubPage.Proxy.UpdateManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            Form.arrowImage.Url = CommonFunc.GetSYSImageName("updateback.png", true);
            SetImageButtonPNG(Form);
        }


        public void SetImageButtonPNG(Form form)
        {
            foreach (IControl cl in form.Controls)
            {
                // Matches by runtime type name, so any control whose type name contains
                // ImageButton is handled here. For Label "X" the normal image is "X.png" and the
                // hover image is "X1.png", both resolved through GetSYSImageName.
                if (cl.GetType().ToString().Contains("ImageButton"))
                {
                    ImageButton imageButton = cl as ImageButton;
                    imageButton.Image = CommonFunc.GetSYSImageName(imageButton.Label + ".png", true);
                    imageButton.HoverImage = CommonFunc.GetSYSImageName(imageButton.Label + "1.png", true);
                }
            }
        }

        /// <summary>
        /// 打开按钮对应的链接页面
        /// </summary>
        /// <param name="sender">ImageButton</param>
        /// <param name="e">EventArgs</param>
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton cmButton = sender as ImageButton;
            // Tag must hold the target address; its string form is passed unchanged to
            // BrowserUtils.Navigate.
            BrowserUtils.Navigate(cmButton.Tag.ToString());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public UpdateManageAction(UpdateManageForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public UpdateManageAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        /// <returns>UpdateManageForm</returns>
        protected override UpdateManageForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<UpdateManageForm>("SystemInfo/SubPage/UpdateManage.gaml");
        }
    }
}
