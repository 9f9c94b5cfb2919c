/*
 * Name-entry dialog. Its OK button validates the entered name, returns it trimmed through the page
 * parameter bookName, and then completes the form with DoOk.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class AccountNameAction : PageAction<AccountNameForm, AccountNameServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        
        }
        #endregion
      
   
        internal void DoBtnOk(object sender, EventArgs e)
        {
            string name = this.Form.bookName.Text.Trim();
            // cMode picks the rule: "0" requires a book name, "1" requires a summary name, and any
            // other mode skips the empty check. The text is trimmed first, so a name of only
            // spaces counts as empty.
            if (PageParams.GetValue<string>("cMode") == "0")
            {
                UIUtils.CheckError(string.IsNullOrEmpty(name), "我的账簿名称不能为空。");
            }
            else if (PageParams.GetValue<string>("cMode") == "1")
            {
                UIUtils.CheckError(string.IsNullOrEmpty(name), "我的摘要名称不能为空。");
            }
            // The trimmed name is stored even when no check ran.
            PageParams["bookName"] = name;
            Form.DoOk();
        }

        #region 构造函数
        public AccountNameAction(AccountNameForm form)
            : base(form)
        {
        }

        public AccountNameAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override AccountNameForm CreateForm()
        {
            return GamlReader.LoadForm<AccountNameForm>("FAManage/Report/AccountName.gaml");
        }

        #endregion
    }

}
