/*
 * Fetches five image buttons by layout name and sends every one of their clicks to the single
 * DoClick of GeneralManageAction.
 */
using System;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SystemInfo.SubPage
{
	/// <summary>
	///常规提醒
	/// </summary>
	public class GeneralManageForm:Form
	{
#region 组件初始化定义

        /// <summary>
        /// No fields are kept. The buttons live only in locals, so after this method no member of
        /// the class refers to them.
        /// </summary>
        protected override void InitializeAction()
        {
            Galbenia.Windows.Controls.ImageButton __imageButton1 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton1");
            Galbenia.Windows.Controls.ImageButton __imageButton2 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton2");
            Galbenia.Windows.Controls.ImageButton __imageButton3 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton3");
            Galbenia.Windows.Controls.ImageButton __imageButton4 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton4");
            Galbenia.Windows.Controls.ImageButton __imageButton5 = this.GetControl<Galbenia.Windows.Controls.ImageButton>("__imageButton5");
            // Throws InvalidCastException unless this.Action is a GeneralManageAction.
            GeneralManageAction xAction = (GeneralManageAction)this.Action;
            //事件的定义
            __imageButton1.Click += xAction.DoClick;
            __imageButton2.Click += xAction.DoClick;
            __imageButton3.Click += xAction.DoClick;
            __imageButton4.Click += xAction.DoClick;
            __imageButton5.Click += xAction.DoClick;
        }
#endregion
    }

}
