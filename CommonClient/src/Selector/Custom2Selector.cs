/*
 * Runs a selector for the "CT2" custom-item base data, with its form loaded from a GAML file and
 * grid rows turned into BaseInfo results for the caller. Initialize sets the hash key, field names
 * and permission function 2205, runs the base setup, then asks the service for the product's
 * custom settings. If the product has a custom2 value, the selector is locked to the root "00000",
 * the All option is removed and the add button is hidden. The add button opens a modal
 * customer-info editor after an account check and an asynchronous permission check.
 */
using System;
using System.Collections.Generic;
using CommonClient.BaseTypeInfo;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;


namespace CommonClient.Selector
{
    public partial class Custom2SelectorForm : Form
    { 
    }

    public class Custom2SelectorAction : BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>
    {
        public Custom2SelectorAction(Custom2SelectorForm form)
            : base(form)
        {
        }

        public Custom2SelectorAction()
            : base()
        {
        }

        /// <summary>
        /// The form layout comes from the GAML file at this relative path instead of being built in
        /// code.
        /// </summary>
        protected override Custom2SelectorForm CreateForm()
        {
            return GamlReader.LoadForm<Custom2SelectorForm>("Selector/Custom2Selector.gaml");
        }

        public override void Initialize()
        {
            // These fields are assigned before base.Initialize is called, so the base setup runs
            // with the CT2 keys and function number in place.
            editorUrl = string.Format("{0}/BaseTypeInfo/CustomerInfo.gaml", "Common");
            this.hashKey = "CT2";
            this.sonNumField = "stypeid_ssonnum";
            this.fullNameField = "stypeid_sfullname";
            TypeInfoFunction = 2205;
            base.Initialize();

            // The product id comes from the query parameters. A non-empty custom2 on that product
            // limits browsing to the top level.
            var hObj = Service.GetPtypeCustom(queryParams.GetValue<string>("ptypeid"));
            string custom = hObj.GetValue<string>("custom2");
            if (!string.IsNullOrEmpty(custom))
            {
                queryParams["parID"] = "00000";
                this.IsEnablePreLevel("00000");
                selectOption.Remove(BaseSelectOption.All);
                btnAdd.IsVisible = false;
            }

        }

        protected override string GetBaseHashKey()
        {
            return "CT2";
        }

        /// <summary>
        /// Selecting "all" returns one synthetic record with TypeId "00000" and a fixed label, not
        /// every listed row.
        /// </summary>
        protected override void DoSelectAll()
        {
            retRecords = new List<BaseInfo>();
            var bInfo = new BaseInfo();
            bInfo.TypeId = "00000";
            bInfo.FullName = "全部自定义项";
            retRecords.Add(bInfo);
        }

        /// <summary>
        /// TypeId, usercode, namepy and comment fall back to an empty string when missing. The
        /// fullname value is read through the indexer with no default.
        /// </summary>
        protected override void AddOneBaseInfo(IHashObject row)
        {
            var bInfo = new BaseInfo();
            bInfo.SetInitialValue(row);
            bInfo.TypeId = row.GetValue<string>(grid.TypeIdField, "");
            bInfo.FullName = row["fullname"].ToString();
            bInfo.UserCode = row.GetValue<string>("usercode", "");
            bInfo.SonNum = row.GetValue<int>(sonNumField);
            bInfo.NamePy = row.GetValue<string>("namepy", "");
            bInfo.Comment = row.GetValue<string>("comment", "");
            retRecords.Add(bInfo);
        }

        internal void BtnAddClick(object sender, EventArgs e)
        {
            // A non-formal account stops here. The rest runs in the GetLimit callback, once the
            // permission result for function 2205 arrives.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            Service.GetLimit(this.TypeInfoFunction, (result) =>
            {
                UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");
                // An empty parID falls back to the root, so "" becomes "00000".
                string parId = queryParams["parID"].ToString();
                parId = string.IsNullOrEmpty(parId) ? "00000" : parId;

                CustomerInfoAction action = new CustomerInfoAction();
                action.PageParams["cMode"] = OperationMode.Create;
                // With no row selected, the editor starts from the root "00000". Otherwise it uses
                // the selected row's typeid.
                string typeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                action.PageParams["typeId"] = typeId;
                action.PageParams["parId"] = parId;
                action.PageParams["baseData"] = GetBaseInfo(typeId);
                action.PageParams["BaseMode"] = "CT2";
                action.PageParams["isAddChild"] = false;
                action.PageParams["BlankData"] = true;
                // After a successful add, the grid is reloaded and positioned on the new type id.
                action.OnUpdateListAfterAdd += new UpdateSimpleListAfterAddEventHandler((addChild, newTypeID) => {
                    this.DoRefreshGrid(newTypeID, false);
                });
                action.ExecuteModal();
            });
        }

        public override void OnFormLoaded(object sender, EventArgs e)
        {
            base.OnFormLoaded(sender, e);
            // The user-code column is kept visible by blocking the user from hiding it.
            TextColumn column = (TextColumn)this.Form.grid.FindColumn("stypeid_susercode");
            column.AllowHide = false;
        }

        public override void OnFormLoading(object sender, EventArgs e)
        {
            base.OnFormLoading(sender, e);
            // A missing SelectOption gives an empty list. When option B is present, the grid uses
            // config 2205021.
            this.selectOption = PageParams.ContainsKey("SelectOption") ? (List<BaseSelectOption>)PageParams["SelectOption"] :
                                                                           new List<BaseSelectOption>();
            if (selectOption.Contains(BaseSelectOption.B))
                Form.grid.ConfigID = 2205021;
        }
    }
}
