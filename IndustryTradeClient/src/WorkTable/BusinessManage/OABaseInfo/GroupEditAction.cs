/*
 * Backs a group edit dialog. It collects the form data and requires a non-empty group name. It
 * adds the previous GroupName and ETypeId from the page parameters, then calls AddGroup or
 * UpdateGroup depending on isAddNew. The dialog closes through DoOk inside the service callback.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// 工作组基础资料编辑窗口Action
    /// </summary>
    public class GroupEditAction : PageAction<GroupEditForm, GroupEditServiceProxy>
    {
        public GroupEditAction()
        {
        }

        public GroupEditAction(GroupEditForm form)
            : base(form)
        {
        }

        protected override GroupEditForm CreateForm()
        {
            return GamlReader.LoadForm<GroupEditForm>("WorkTable/BusinessManage/OABaseInfo/GroupEdit.gaml");
        }

        #region override

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            var objParams = this.Form.SaveData();

            // The check runs after SaveData, so the form values are already collected when the
            // empty name is tested.
            UIUtils.CheckError(this.Form.edtFullName.Text == string.Empty, "请输入组名。");

            objParams["exGroupName"] = this.PageParams.GetValue<string>("GroupName");
            objParams["exETypeId"] = this.PageParams.GetValue<string>("ETypeId");

            // isAddNew picks the mode. "G" goes to AddGroup, and "U" goes to UpdateGroup together
            // with the GroupId of the group being edited.
            if (this.PageParams.GetValue<bool>("isAddNew"))
            {
                objParams["cMode"] = "G";

                // DoOk is called only in the reply callback, so the dialog stays open until the
                // service answers.
                this.Service.AddGroup(objParams, (result) =>
                {
                    this.Form.DoOk();
                });
            }
            else
            {
                objParams["cMode"] = "U";
                objParams["GroupId"] = this.PageParams.GetValue<string>("GroupId");

                this.Service.UpdateGroup(objParams, (result) =>
                {
                    this.Form.DoOk();
                });
            }

        }

        #endregion
    }
}
