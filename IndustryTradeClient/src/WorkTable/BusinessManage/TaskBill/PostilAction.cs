/*
 * Dialog for approving or returning a task bill with a comment. Two checkboxes act as a pair in
 * which exactly one stays checked. On OK, the page parameters are filled with the comment and the
 * choice and sent to the service, and the form's own DoOk runs only after the call succeeds.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy;
using Carpa.Net;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    /// <summary>
    /// 任务单审核批示
    /// </summary>
	public class PostilAction : PageAction<PostilForm, PostilServiceProxy>
	{
        public override void Initialize()
        {

            base.Initialize();

        }
        /// <summary>
        /// 确定
        /// </summary>
        internal void DoOk(object sender, EventArgs e)
        {
            // Passes the negated DoJudge result to CheckError. The "task deleted" message
            // therefore applies when DoJudge returns false for this vchcode.
            UIUtils.CheckError(!Service.DoJudge(PageParams.GetValue<int>("vchcode")), "该任务已被删除，请重新进入！");
            PageParams["Comment"] = Form.Comment.Text.ToString();
            // 1 means check1 is checked. Anything else, including an unset value, sends 2.
            PageParams["active"] = Form.check1.IsChecked == true ? 1 : 2;
            // The whole PageParams collection is sent, including the incoming vchcode and both new
            // keys.
            Service.DoUpEState(PageParams, new WebServiceSucceedEventHandler(() =>
                {
                    Form.DoOk();
                }));
        }
        /// <summary>
        /// 通过
        /// </summary>
        internal void Docheck1(object sender, EventArgs e)
        {
            // Clearing check1 checks check2 and the reverse, so one of the two is always checked;
            // Docheck2 mirrors this.
            if (Form.check1.IsChecked)
            {
                Form.check2.IsChecked = false;
            }
            else if (!Form.check1.IsChecked)
            {
                Form.check2.IsChecked = true;
            }
        }

        /// <summary>
        /// 退回
        /// </summary>
        internal void Docheck2(object sender, EventArgs e)
        {
            if (Form.check2.IsChecked)
            {
                Form.check1.IsChecked = false;
            }
            else if (!Form.check2.IsChecked)
            {
                Form.check1.IsChecked = true;
            }
        }
       

        public PostilAction(PostilForm form) : base(form) { }
        public PostilAction() { }
        protected override PostilForm CreateForm()
        {
            return GamlReader.LoadForm<PostilForm>("WorkTable/BusinessManage/TaskBill/Postil.gaml");
        }
	}
}
