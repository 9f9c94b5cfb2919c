/*
 * Adds, copies or modifies a permission group, with the operation chosen by the cMode page
 * parameter. Initialize fills the name and memo boxes and the title from the page parameters.
 * OnOkClick checks the name, sends the service call matching the mode, and closes the form with
 * DoOk once the service answers.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Message;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 权限组维护Action
    /// </summary>
    public class RightGroupInputAction : PageAction<RightGroupInputForm, RightGroupInputServiceProxy>
    {
        private OperationMode cMode;

        private string id;

        public override void Initialize()
        {
            base.Initialize();
            // A missing cMode falls back to default(OperationMode). The id is passed only by the
            // copy and modify calls and defaults to an empty string.
            cMode = PageParams.GetValue<OperationMode>("cMode", default(OperationMode));
            id =PageParams.GetValue<string>("id", "");
            Form.groupName.Text = PageParams.GetValue<string>("name", "");
            Form.groupMemo.Text = PageParams.GetValue<string>("memo", "");
            Form.Title = Form.lTitle.Text = GetTitleText();
        }

        private string GetTitleText()
        {
            // A mode outside Add, Copy and Modify leaves both the title and the label empty.
            switch (cMode)
            {
                case OperationMode.Add:
                    return "新增权限组";
                case OperationMode.Copy:
                    return "复制权限组";
                case OperationMode.Modify:
                    return "修改权限组";
                default:
                    return "";
            }
        }

        internal void OnOkClick(object sender, EventArgs e)
        {
            string groupName = Form.groupName.Text;
            string groupMemo = Form.groupMemo.Text;

            // The name is checked against the reserved 会计组 and against the empty string; the text
            // is compared untrimmed, so a name of only spaces does not equal "".
            UIUtils.CheckError(groupName == "会计组", "用户自定义组名不能是“会计组”！");
            UIUtils.CheckError(groupName == "", "组名不能为空！");

            // Any other mode sends no request and leaves the form open.
            switch (cMode)
            {
                case OperationMode.Add:
                    Service.AddGroup(groupName, groupMemo, res => { Form.DoOk(); });
                    break;
                case OperationMode.Copy:
                    Service.CopyGroup(id, groupName, groupMemo, res => { Form.DoOk(); });
                    break;
                case OperationMode.Modify:
                    Service.ModifyGroup(id, groupName, groupMemo, res => { Form.DoOk(); });
                    break;
            }
        }

        internal void OnCelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        public RightGroupInputAction(RightGroupInputForm form)
            : base(form)
        {
        }

        public RightGroupInputAction()
        {
        }

        protected override RightGroupInputForm CreateForm()
        {
            return GamlReader.LoadForm<RightGroupInputForm>("SysMaintainManage/BusinessManage/RightGroupInput.gaml");
        }
    }
}
