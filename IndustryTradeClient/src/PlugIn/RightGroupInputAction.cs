/*
 * Drives a dialog for adding, copying or editing a permission group. Initialize reads the mode,
 * id, name and memo from the page parameters and sets both title fields, and OnOkClick checks the
 * name, then calls the service method that matches the mode. For add and copy, the callback stores
 * the returned result in the hidden group id field before DoOk. For edit, DoOk runs without
 * setting that field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.PlugIn.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.PlugIn
{
    public class RightGroupInputAction : PageAction<RightGroupInputForm, RightGroupInputServiceProxy>
    {
        private OperationMode cMode;
        private string id;

        public RightGroupInputAction(RightGroupInputForm form)
            : base(form)
        {
        }

        public RightGroupInputAction()
        {
        }

        protected override RightGroupInputForm CreateForm()
        {
            return GamlReader.LoadForm<RightGroupInputForm>("PlugIn/RightGroupInput.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Mode falls back to Add when the parameter is missing, and id falls back to an empty
            // string, which add mode never reads.
            cMode = PageParams.GetValue<OperationMode>("cMode", OperationMode.Add);
            id = PageParams.GetValue<string>("id", "");
            Form.groupName.Text = PageParams.GetValue<string>("name", "");
            Form.groupMemo.Text = PageParams.GetValue<string>("memo", "");
            Form.Title = Form.lTitle.Text = GetTitleText();
            
        }

        private string GetTitleText()
        {
            switch (cMode)
            {
                case OperationMode.Add:
                    return "新增权限组";
                case OperationMode.Copy:
                    return "复制权限组";
                case OperationMode.Edit:
                    return "修改权限组";
                default:
                    // An unlisted mode gives an empty title, and OnOkClick has no case for it
                    // either, so no service call is made.
                    return "";
            }
        }

        internal void OnOkClick(object sender, EventArgs e)
        {
            string name = Form.groupName.Text;
            string memo = Form.groupMemo.Text;

            // Both checks compare the raw text without trimming, so a name made only of spaces
            // passes the empty check.
            UIUtils.CheckError(name == "会计组", "用户自定义组名不能是“会计组”！");
            UIUtils.CheckError(name == "", "组名不能为空！");

            switch (cMode)
            {
                case OperationMode.Add:
                    Service.AddGroup(name, memo, result =>
                    {
                        Form.hdnGroupId.Value = result;
                        Form.DoOk();                        
                    }); break;
                case OperationMode.Copy:
                    // Copy and edit both send the id taken from the page parameters, while add
                    // sends only name and memo.
                    Service.CopyGroup(id, name, memo, result =>
                    {
                        Form.hdnGroupId.Value = result;
                        Form.DoOk();
                    }); break;
                case OperationMode.Edit:
                    Service.ModifyGroup(id, name, memo, result => Form.DoOk());break;
            }
        }

        internal void OnCelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
    }
}
