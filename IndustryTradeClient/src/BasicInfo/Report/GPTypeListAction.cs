/*
 * Lists GP type records with the same tree, grid and modal-dialog pattern, opening
 * GPTypeInfoAction for add and modify and refreshing the grid from its callbacks. Delete passes
 * the fixed mode "GP" instead of the page's BaseMode. When CompanyFlag is 2 the list allows no
 * edits: double-clicking a non-category row does nothing, and each selection change disables
 * classify, delete and modify. Subclass is disabled after every selection change whatever the
 * flag.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.BaseTypeInfo;
    using CommonClient.Report;
    using CommonServer.BaseTypeInfo;
    using IndustryTradeServer.BasicInfo.Report.Proxy;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class GPTypeListAction : BaseListAction<GPTypeListForm, GPTypeListServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            // The mode is hard-coded to "GP" rather than read from the page's BaseMode.
            base.Delete(base.Form.grid.Name, "GP");
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            IHashObject selectedRowData = base.Form.grid.SelectedRowData;
            if (selectedRowData != null)
            {
                // Category rows still open the category action when CompanyFlag is 2; only modify
                // is skipped under that flag.
                if (base.CheckDataIsCategory(selectedRowData))
                {
                    base.Category(base.Form.grid.Name);
                }
                else if (GlobalStaticParams.CompanyFlag != 2)
                {
                    base.Modify(base.Form.grid.Name);
                }
            }
        }

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Reloads the current page of the grid with the stored queryParams, so the active
            // filters are kept.
            grid.Pager.Refresh(queryParams);
        }

        protected override void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy)
        {
            GPTypeInfoAction action = new GPTypeInfoAction();
            action.PageParams["typeId"] = typeId;
            action.PageParams["parId"] = parId;
            action.PageParams["copyId"] = copyId;
            action.PageParams["cMode"] = OperationMode.New;
            action.PageParams["baseData"] = dataRow;
            action.PageParams["isAddChild"] = isAddChild;
            action.PageParams["IsCopy"] = isCopy;
            action.PageParams["BaseMode"] = base.PageParams["BaseMode"];
            // Unlike the custom list, parId is passed on unchanged, even when a child is being
            // added.
            action.OnUpdateListAfterAdd += (s, ss) => RefreshListAfterAdd(base.Form.grid, typeId, parId, s, ss);
            action.ExecuteModal();
        }

        protected override void SetModifyPopup(IHashObject dataRow)
        {
            if (dataRow != null)
            {
                // An empty typeid falls back to "00000" before the edit dialog opens.
                string typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
                GPTypeInfoAction action = new GPTypeInfoAction();
                action.PageParams["typeId"] = typeId;
                action.PageParams["cMode"] = OperationMode.Edit;
                action.PageParams["baseData"] = dataRow;
                action.PageParams["BaseMode"] = base.PageParams["BaseMode"];
                action.OnUpdateListAfterModify += () =>
                {
                    base.RefreshListAfterModify(base.Form.grid);
                };
                action.ExecuteModal();
            }
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp(@"系统初始化/存货核算方法", false);
        }

        internal override void OnGridSelectionChanged(object sender, EventArgs e)
        {
            base.OnGridSelectionChanged(sender, e);
            // This runs after the base handler, so it overrides whatever state the base gave the
            // subclass button, and it does so on every selection change.
            base.Form.btnSubClass.IsEnabled = false;
            if (GlobalStaticParams.CompanyFlag == 2)
            {
                base.Form.btnClassed.IsEnabled = false;
                base.Form.btnDelete.IsEnabled = false;
                base.Form.btnModify.IsEnabled = false;
            }
        }

//        Constructors

        public GPTypeListAction(GPTypeListForm form) : base(form)
        {
        }

        public GPTypeListAction()
        {
        }

        protected override GPTypeListForm CreateForm()
        {
            // Builds the form from the GAML layout at this relative path.
            return GamlReader.LoadForm<GPTypeListForm>("BasicInfo/Report/GPTypeList.gaml");
        }
    }
}
