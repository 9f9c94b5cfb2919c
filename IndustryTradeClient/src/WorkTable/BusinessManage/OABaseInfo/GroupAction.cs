/*
 * Page for shared groups and their members. lblGroup lists the groups, and the grid pages through
 * the members of the selected group, filtered by its id. Group add and modify open a
 * GroupEditAction dialog, and group delete calls DelGroup with mode "G"; each reloads the group
 * list afterwards. Member add goes through an operator selector, and member delete calls DelGroup
 * with mode "O". When the IsSelect page parameter is true, a select button returns the chosen
 * member row to the caller through retRecords. Button states follow the selected list entry, and
 * the first entry is treated as not editable.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo {
    using Carpa;
    using Carpa.Collections;
    using Carpa.Net;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Galbenia.Windows.Controls.Extensions;
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using ClientCommonLibrary;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
    using CommonClient.Message;
    using CommonClient.Selector;
    using MessageBox = Galbenia.Windows.Common.MessageBox;
    public class GroupAction: PageAction<GroupForm, GroupServiceProxy>{
        public override void Initialize() {
            base.Initialize();
            Form.btnSelect.IsVisible = this.PageParams.GetValue<Boolean>("IsSelect");
            // The grid is 620 wide when the select button shows and 550 otherwise.
            Form.grid.Width=(Form.btnSelect.IsVisible==true?620:550);
            Form.lblGroup.SelectedIndex = 0;
            // Called directly so the button states match index 0 before any change event fires.
            DoAbsTypeOnChange(null, null);
        }
        private void RefreshList(){
            // Runs when the list arrives: the selection is reset to the first entry, the buttons
            // are updated and the grid is reloaded for that entry.
            Service.GetList(delegate(IList result){
              Form.lblGroup.DataSource=result;
              Form.lblGroup.SelectedIndex=0;
              DoAbsTypeOnChange(null, null);
              RefreshGrid();
            });          
        }
        private void RefreshGrid()
        {
            HashObject ho = new HashObject();
            ho["GroupId"] = Form.lblGroup.Value;            
            // The pager receives the selected group id as its only filter.
            Form.grid.Pager.Refresh(ho);
        }
        internal void DoSelectClick(object sender, EventArgs e) {
            if (Form.grid.SelectedRowData != null)
            {
                Form.retRecords.Value = Form.grid.SelectedRowData;
                Form.DoOk();
            }
            else {
                // With no row selected the dialog still closes with OK, but returns an empty
                // HashObject instead of null.
                Form.retRecords.Value = new HashObject();
                Form.DoOk();
            }
        }
        internal void DoAddGroup(object sender, EventArgs e) {
            GroupEditAction action = new GroupEditAction();
            action.PageParams["isAddNew"] = true;
            action.PageParams["GroupName"] = Form.lblGroup.Text;
            action.ExecuteModal();
            HashObject o = new HashObject();
            o["cMode"] = "G";
            // Reloads the group list when the edit form raises Ok.
            action.Form.Ok += delegate(object se, CancelEventArgs ea) {
                RefreshList();
            };
        }
        internal void DoModifyGroup(object sender, EventArgs e) {
            GroupEditAction action = new GroupEditAction();
            action.PageParams["isAddNew"] = false;
            HashObject groupData = new HashObject();
            groupData["id"] = Form.lblGroup.Value;
            groupData["groupname"] = Form.lblGroup.Text;
            // The id and name are passed both inside baseData and as separate GroupId and
            // GroupName parameters.
            action.PageParams["baseData"] = groupData;            
            action.PageParams["GroupId"] = Form.lblGroup.Value;
            action.PageParams["GroupName"] = Form.lblGroup.Text;
            action.ExecuteModal();
            action.Form.Ok += delegate(object se, CancelEventArgs ea)
            {
                RefreshList();
            };
        }
        internal void DoDeleteGroup(object sender, EventArgs e) {
            string deleteTips = string.Empty;
            // The prompt warns about existing members when the grid has any rows for the group.
            if(Form.grid.DataSource.Count > 0)
                deleteTips = "分组\"{0}\"下已有组员，确定要删除吗？";
            else
                deleteTips = "确定要删除分组\"{0}\"吗？";
            MessageBox.ConfirmOk(string.Format(deleteTips, Form.lblGroup.Text), () =>
            {
                HashObject ho = new HashObject();
                ho["GroupId"] = Form.lblGroup.Value;
                // "G" here and "O" in DoDelete let the same DelGroup call remove either a whole
                // group or a single member.
                ho["cMode"]="G";
                Service.DelGroup(ho,()=>{
                    RefreshList();
                });
            });
            
        }
        internal void DoAdd(object sender, EventArgs e)
        {

            // A value of 0 means no group is chosen. The server check catches a group deleted
            // since the list was loaded.
            UIUtils.CheckError(((int)Form.lblGroup.Value==0), "请先选择分组！");
            UIUtils.CheckError((!Service.IsGroupExists((int)Form.lblGroup.Value)), string.Format("常用组\"{0}\"已被删除，请检查。",Form.lblGroup.Text));
			List<BaseSelectOption> propertyNames = new List<BaseSelectOption>();
            propertyNames.Add(BaseSelectOption.OpUnit);
            CommonClient.Selector.SelectorIntf.SelectOPtype(null, propertyNames,delegate(List<BaseInfo> records) {
              
                // A single record with a null FullName is taken to mean the selector found no
                // operator.
                UIUtils.CheckError((records.Count == 1 && records[0].FullName == null), "没有符合条件的操作员");
                MessageComm FMessageComm = new MessageComm();
                // Messages from all the additions are gathered in one MessageComm and shown
                // together after the last record.
                AddMember(records, 0, FMessageComm);
                if (FMessageComm.HasMsg()) FMessageComm.ShowMsg();         
            
                                                      
            });
        }
        /// <summary>
        /// Adds records[index], then recurses with index + 1, so the call depth equals the record
        /// count. FullName is sent as ETypeId. A -1 from AddGroup means the operator is already in
        /// the group and only adds a message; the recursion continues either way. The grid is
        /// reloaded once, after the last record.
        /// </summary>
        private void AddMember(List<BaseInfo> records,int index,MessageComm FMessageComm)
        {            
            if (index < records.Count)
            {
                BaseInfo record = records[index];
                HashObject param = new HashObject();
                param["cMode"] = "M";
                param["ETypeId"] = record.FullName;
                param["GroupId"]= Form.lblGroup.Value;
                int resultInt=Service.AddGroup(param);
                if (resultInt == -1)
                {
                    FMessageComm.AddMsg(string.Format("操作员[{0}]已在组内。", record.FullName));
                    AddMember(records, index+1,FMessageComm);
                }
                else
                {

                    AddMember(records, index+1, FMessageComm);
                }
            }
            else {
                 RefreshGrid();
            }
        }
        internal void DoDelete(object sender, EventArgs e) {
            if (Form.grid.SelectedRowData != null)
            {
                HashObject param = new HashObject();
                param["id"] = Form.grid.SelectedRowData.GetValue<String>("id");
                param["GroupId"] = Form.grid.SelectedRowData.GetValue<String>("groupid");
                param["cMode"] = "O";
                MessageBox.ConfirmOk(" 确定要删除吗？", () => {
                    Service.DelGroup(param, () => {
                        // On success only the selected row is removed locally, without reloading
                        // the grid.
                        Form.grid.DeleteSelectedRow();
                    });
                });
            }
        }
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            Form.DoCancel();
        }
        internal void lstClick(object sender, EventArgs e) {
            RefreshGrid();
        }
        internal void DoAbsTypeOnChange(object sender, EventArgs e) {
            // Index 0 disables group modify, group delete and member add.
            if (Form.lblGroup.SelectedIndex==0)
            {
                Form.btnDeleteGroup.IsEnabled=false;
                Form.btnModifyGroup.IsEnabled=false;
                Form.btnAdd.IsEnabled=false;
            }
            else
            {
                Form.btnDeleteGroup.IsEnabled = true;
                Form.btnModifyGroup.IsEnabled = true;
                Form.btnAdd.IsEnabled = true;
            }
            // Runs last, so the btnAdd state it sets overrides the one just set.
            SetMemberEditButton();
        }
        private void SetMemberEditButton()
        {
                        // btnAdd needs more than one list entry and a selection other than the
                        // first. btnDelete ends up enabled in both branches.
                        if (((IList)(Form.lblGroup.DataSource)).Count>1&&Form.lblGroup.SelectedIndex!=0)
                        {
                            Form.btnAdd.IsEnabled = true;
                            Form.btnDelete.IsEnabled = true;
                        }
                        else
                        {
                            Form.btnAdd.IsEnabled = false;
                            Form.btnDelete.IsEnabled = true;
                        }
        }       
        internal void OnConfigResetted(object sender, EventArgs e) {
        }
        #region 构造函数
        public GroupAction(GroupForm form): base(form) {}
        #endregion
        #region 工厂方法
        public GroupAction(): base() {}
        protected override GroupForm CreateForm() {
            return GamlReader.LoadForm<GroupForm>("WorkTable/BusinessManage/OABaseInfo/Group.gaml");
        }
        #endregion
    }
}
