/*
 * Runs a selector for the "GZ" base data, using permission function 2068 and a form loaded from a
 * GAML file. During loading, the grid config is chosen from the SelectOption page parameter before
 * the normal loading logic runs. Before each data bind, the check-box column is shown only when
 * there are rows and multi-select is on. The add handler checks the account and the permission,
 * then opens a modal editor and reloads the grid afterwards.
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
    public partial class WGSelectorForm : Form
    {

    }

    public class WGSelectorAction : BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>
    {
        public WGSelectorAction(WGSelectorForm form)
            : base(form)
        {
        }

        public WGSelectorAction()
            : base()
        {
        }

        protected override WGSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<WGSelectorForm>("Selector/WGSelector.gaml");
        }

        public override void Initialize()
        {
            editorUrl = string.Format("{0}/BaseTypeInfo/WGtypeInfo.gaml", "Common");
            this.hashKey = "GZ";
            this.sonNumField = "gztypeid_gzsonnum";
            this.fullNameField = "gztypeid_gzfullname";
            TypeInfoFunction = 2068;
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "GZ";
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            // Both the runtime and the design visibility follow the same rule, so an empty grid or
            // single-select mode hides the check boxes.
            chkColumn.IsVisible = Form.grid.DataSource.Count > 0 && useMutiSelect;
            chkColumn.DesignVisible = Form.grid.DataSource.Count > 0 && useMutiSelect;
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // Option W selects grid config 6001, and anything else selects 6002. The config is set
            // before OnFormLoading runs.
            var selOptns = PageParams.GetValue<List<BaseSelectOption>>("SelectOption");
            if (selOptns.Contains(BaseSelectOption.W))
                Form.grid.ConfigID = 6001;
            else
                Form.grid.ConfigID = 6002;
            this.OnFormLoading(sender, e);
        }

        internal void DoAddClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            Service.GetLimit(this.TypeInfoFunction, (result) =>
            {
                UIUtils.CheckError(!result, "你没有增加该基础资料的权限，请先在权限设置中设置。");

                WGtypeInfoAction action = new WGtypeInfoAction();
                action.PageParams["cMode"] = OperationMode.Create;
                string typeId = grid.SelectedRowData == null ? "00000" : grid.SelectedRowData.GetValue<string>("typeid");
                action.PageParams["typeId"] = typeId;
                // Unlike the CT2 selector, parID is passed on unchanged, with no "00000" fallback.
                // No base data is supplied.
                action.PageParams["parId"] = queryParams["parID"].ToString();
                action.PageParams["baseData"] = null;
                action.PageParams["BaseMode"] = "GZ";
                action.PageParams["isAddChild"] = false;
                action.PageParams["IsSelector"] = true;
                action.PageParams["BlankData"] = true;
                action.PageParams["hasPrint"] = true;
                // After the editor adds or updates, the grid reloads with an empty type id, so it
                // is not positioned on the new record.
                action.OnRefreshAfterAddOrUpdate += new RefreshGridAfterAddORUpdateEventHandler((newTypeID) => {
                    this.DoRefreshGrid("", false);
                });
                action.ExecuteModal();

            });
        }
    }
}
