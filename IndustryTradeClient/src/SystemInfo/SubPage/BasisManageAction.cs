/*
 * Menu page of image buttons. On initialize, each ImageButton directly in the form gets its normal
 * and hover images from its label. A click opens the function whose numeric id is stored in the
 * clicked button's Tag.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class BasisManageAction : PageAction<BasisManageForm, BasisManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            this.SetImageButtonPNG(this.Form);
        }

        /// <summary>
        /// 设置窗体中的按钮图片为Png
        /// </summary>
        public void SetImageButtonPNG(Form form)
        {
            ImageButton ib;
            foreach (IControl c in form.Controls)
            {
                // Matches on the type name, so any control type whose name contains "ImageButton"
                // qualifies; only the form's direct Controls are visited, not nested ones.
                if (c.GetType().ToString().Contains("ImageButton"))
                {
                    ib = c as ImageButton;
                    // For a label X, the normal image is "X.png" and the hover image is "X1.png".
                    ib.Image = CommonFunc.GetSYSImageName(ib.Label + ".png", true);
                    ib.HoverImage = CommonFunc.GetSYSImageName(ib.Label + "1.png", true);
                }
            }
        }

        //按钮点击事件
        internal void DoClick(object sender, EventArgs e)
        {
            ImageButton imgBtn = sender as ImageButton;
            // The Tag must hold an integer string; Int32.Parse throws otherwise.
            MenuCheckAction.OpenFunctionFrom(Int32.Parse(imgBtn.Tag.ToString()));
        }

        public BasisManageAction(BasisManageForm form)
            : base(form)
        {
        }
        
        public BasisManageAction()
            : base()
        {
        }
        
        protected override BasisManageForm CreateForm()
        {
            return GamlReader.LoadForm<BasisManageForm>("SystemInfo/SubPage/BasisManage.gaml");
        }
    
    }
}
