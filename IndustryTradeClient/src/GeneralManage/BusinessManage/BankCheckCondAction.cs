/*
 * Dialog for bank reconciliation conditions. On initialisation the form is bound to the caller's
 * page parameters, so the fields open with the values passed in. OK saves the form data into the
 * hidden retRecords field and closes with an OK result; Cancel closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Data=Carpa.Collections;
using Com=ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class BankCheckCondAction : PageAction<BankCheckCondForm, IndustryTradeServer.GeneralManage.BusinessManage.Proxy.BankCheckCondServiceProxy>
    {
        public BankCheckCondAction(BankCheckCondForm form) : base(form)
        {
        }
        public BankCheckCondAction()
        {
        }
        protected override BankCheckCondForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BankCheckCondForm>("GeneralManage/BusinessManage/BankCheckCond.gaml");
        }
        #region Loaded事件
        public override void Initialize()
        {
            base.Initialize();
            //加载数据
            Form.DataSource = this.PageParams;
            

        }
        #endregion
        #region 确定按钮点击事件
        internal void BtnOKClick(object sender, EventArgs e)
        {
            // 用于返回父窗口的对象
            this.Form.retRecords.Value = this.Form.SaveData();
            this.Form.DoOk();
        }
        #endregion
        #region 取消按钮按钮点击事件
        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion
    }
}
