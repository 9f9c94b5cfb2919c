/*
 * Action of the token-binding confirmation dialog. The form comes from PassTokenBind.gaml; the
 * save button accepts the dialog through Form.DoOk, and the close button cancels it through
 * Form.DoCancel. This class stores nothing itself.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 绑定安全钥匙的确认框：显示操作员、钥匙序列号和级别（服务器把打开参数作为 dataSource 给视图），
    /// 确定后由打开它的 PassTokenAction 写入绑定
    /// </summary>
    public class PassTokenBindAction : PageAction<PassTokenBindForm, PassTokenBindServiceProxy>
    {
        internal void DoSaveClick(object sender, EventArgs e)
        {
            Form.DoOk();
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        public PassTokenBindAction(PassTokenBindForm form) : base(form) { }

        public PassTokenBindAction() { }

        protected override PassTokenBindForm CreateForm()
        {
            return GamlReader.LoadForm<PassTokenBindForm>("SysMaintainManage/BusinessManage/PassTokenBind.gaml");
        }
    }
}
