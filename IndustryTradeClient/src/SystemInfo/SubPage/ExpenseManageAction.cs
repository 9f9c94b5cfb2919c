/*
 * Shows a page of image buttons. Initialize gives the buttons their PNG images, and a click on any
 * button opens the function whose numeric id is stored in that button's Tag, through
 * MenuCheckAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.SystemInfo.SubPage
{
	public class ExpenseManageAction : PageAction<ExpenseManageForm,ExpenseManageServiceProxy>
	{
		#region AOP

        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(Form);
        }

		#endregion
        /// <summary>
        /// Each image button's Tag holds the numeric function id to open. A Tag that is not a
        /// number makes int.Parse throw.
        /// </summary>
        internal void DoClick(object sender, System.EventArgs e)
        {
            ImageButton btn = sender as ImageButton;
            var tag = btn.Tag.ToString();

            // For example, a Tag of "12" is parsed to 12, and that id is passed on to open the
            // matching function.
            CommonClient.Common.MenuCheckAction.OpenFunctionFrom(int.Parse(tag.ToString()));
        }
        #region 构造函数
        public ExpenseManageAction(ExpenseManageForm form):base(form)
		{
		}

		public ExpenseManageAction()
		{
		}

		protected override ExpenseManageForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<ExpenseManageForm>
                ("SystemInfo/SubPage/ExpenseManage.gaml");
		}
		#endregion
	}
}
