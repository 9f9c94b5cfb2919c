/*
 * Runs a base-info selector for the CT4 type on top of BaseSelectorAction. Initialize sets the
 * editor page, hash key and field names, then calls the base. If the service reports a custom4
 * value for the page's ptypeid, the selector is fixed at parent "00000", loses the NotAllSelect
 * option and hides its Add button. Adding opens CustomerInfoAction modally after a permission
 * check and refreshes the grid to the new type id.
 */
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using System;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Carpa.Net;

namespace CommonClient.Selector
{
    public class Custom4SelectorAction : BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>
    {
        public Custom4SelectorAction(Custom4SelectorForm form)
            : base(form)
        {
        }
        public Custom4SelectorAction() { }

        protected override Custom4SelectorForm CreateForm()
        {
            return GamlReader.LoadForm<Custom4SelectorForm>("Selector/Custom4Selector.gaml");
        }

        public override void Initialize()
        {
            // These fields are assigned before base.Initialize, so they are already set when it
            // runs.
            this.editorUrl = String.Format("{0}/BaseTypeInfo/CustomerInfo.gaml", "Common");
            this.hashKey = "CT4";
            this.sonNumField = "c4typeid_c4sonnum";
            this.fullNameField = "c4typeid_c4fullname";
            this.TypeInfoFunction = 2205;
            base.Initialize();
            // The product's custom4 setting is read for the ptypeid given in queryParams.
            string custom = this.Service.GetPtypeCustom(this.queryParams.GetValue<string>("ptypeid")).GetValue<string>("custom4");
            if (!string.IsNullOrEmpty(custom))
            {
                this.queryParams["parID"] = "00000";
                this.IsEnablePreLevel("00000");
                this.selectOption.Remove(BaseSelectOption.NotAllSelect);
                this.btnAdd.IsVisible = false;
            }
        }

        protected override string GetBaseHashKey()
        {
            return "CT4";
        }

        protected override void DoSelectAll()
        {
            // Select All replaces any previous result with one entry whose TypeId is "00000".
            this.retRecords = new List<BaseInfo>();
            BaseInfo bi = new BaseInfo();
            bi.TypeId = "00000";
            bi.FullName = "全部自定义项";
            this.retRecords.Add(bi);
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Query-only account sets are refused before the permission check.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The permission result arrives in the callback. Everything after it, including
            // opening the editor, runs only if the right is granted.
            this.Service.GetLimit(this.TypeInfoFunction, delegate(bool result)
            {
                UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");
                string parId = this.queryParams["parID"].ToString();
                // An empty parID falls back to "00000", and so does the type id when no grid row
                // is selected.
                parId = string.IsNullOrEmpty(parId) ? "00000" : parId;
                CommonClient.BaseTypeInfo.CustomerInfoAction ta = new CommonClient.BaseTypeInfo.CustomerInfoAction();
                ta.PageParams["cMode"] = OperationMode.New;
                string typeId = this.grid.SelectedRowData == null ? "00000" : this.grid.SelectedRowData.GetValue<string>("typeid");
                ta.PageParams["typeId"] = typeId;
                ta.PageParams["parId"] = parId;
                ta.PageParams["baseData"] = this.GetBaseInfo(typeId);
                ta.PageParams["BaseMode"] = "CT4";
                ta.PageParams["isAddChild"] = false;
                ta.PageParams["BlankData"] = true;
                // After a successful add, the grid reloads and moves to the new type id.
                ta.OnUpdateListAfterAdd += delegate(bool addChild, string newTypeID)
                {
                    this.DoRefreshGrid(newTypeID, false);
                };
                ta.ExecuteModal();
            });
        }

        public override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
            Galbenia.Windows.Controls.TextColumn col = (Galbenia.Windows.Controls.TextColumn)this.Form.grid.FindColumn("c4typeid_c4usercode");
            // The user code column can't be hidden by the user.
            col.AllowHide = false;
        }

        public override void OnFormLoading(object sender, EventArgs e)
        {
            base.OnFormLoading(sender, e);
            // Without SelectOption in PageParams, the option list starts empty. EditAndSelect
            // switches the grid to its own saved layout.
            this.selectOption = this.PageParams.ContainsKey("SelectOption") ? (List<BaseSelectOption>)this.PageParams["SelectOption"] : new List<BaseSelectOption>();
            if (this.selectOption.Contains(BaseSelectOption.EditAndSelect))
                this.Form.grid.ConfigID = 2205041;
        }
    }
}
