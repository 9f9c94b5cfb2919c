/*
 * Dialog action that lists bills for write-off selection in a master grid (ndxGrid) and a detail
 * grid (detailGrid). Initialize reads the cancel type and the matching settle type from
 * PageParams, sets up the columns and captions, and lets hooks swap the data procedures. It then
 * queues the first master refresh. Picking a master row filters the detail grid to that bill
 * through a cloned copy of PageParams. AddSelectRecords checks that every picked bill belongs to
 * the same settlement unit, then fills retRecords from gridData and from the first selected row.
 * PageParams["InitData"] is set true in SetBasicParams and cleared after each detail refresh
 * completes.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 往来核销选择单据
    /// </summary>
    public class WlhxGetBillByVchTypeAction : WLGetBillByVchTypeParent<WlhxGetBillByVchTypeForm, WlhxGetBillByVchTypeServiceProxy>
    {
        /// <summary>
        /// Read from PageParams "CancelType" in Initialize. The value 1 picks the Ap settle type
        /// and makes the query conditions pass false as their first argument; any other value picks
        /// Ar and passes true.
        /// </summary>
        private int nCancelType = 0;
        private void RefreshMainGrid()
        {
            // Reloads the master grid with the current PageParams.
            RefreshNdxGridData(PageParams);
        }
        public override void Initialize()
        {
            // The base setup runs first, so the grids and PageParams exist before captions and
            // columns are changed.
            base.Initialize();
            Form.ndxGrid.ClearReplaceBaseInfoCaption();
            Form.ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");
            Form.ndxGrid.AddReplaceBaseInfoCaption("bctypeid", "单位", "收货单位");
            Form.ndxGrid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "发货单位");

            // The settle type key depends on the cancel type, and a missing key gives 0. A settle
            // type of 0 later makes GetQueryCondition filter by date range instead of by product
            // range.
            nCancelType = PageParams.GetValue<int>("CancelType");

            if (nCancelType == 1)
                SettleType = PageParams.GetValue<int>("ApSettleType", 0);
            else
                SettleType = PageParams.GetValue<int>("ArSettleType", 0);

            Form.lblCondition.Width = Form.Width - 20;
            // bool.Parse accepts only "True" or "False", ignoring case, so any other ServerContext
            // value throws here. The two column sets differ in the consignee column and in pairing
            // bctypeid or bvtypeid with btypeid and mtypeid.
            if (bool.Parse(ServerContext["IsCustomer"].ToString()))
            {
                CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,单据类型,收货单位全名,金额,已结算额,未结算额,经办人,制单人,摘要",
                    "btypeid,bctypeid,mtypeid");
            }
            else
            {
                CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,单据类型,金额,已结算额,未结算额,经办人,制单人,摘要",
                    "btypeid,bvtypeid,mtypeid");
            }

            if (Form.detailGrid.IsVisible)
            {
                CommonFunc.SetGridDefaultColumns(Form.detailGrid, "日期,单据编号,金额,已结算额,未结算额", "ptypeid");
            }

            // The master grid gets the full height when the detail grid is hidden.
            Form.ndxGrid.Height = Form.detailGrid.IsVisible ? 200 : 400;

            // The source vchtype in PageParams decides which user-defined columns go on the master
            // grid and which freedom columns go on the detail grid.
            Carpa.Collections.IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            param["FromVchtype"] = 0;
            param["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(Form.detailGrid, param);

            string ndxProcName = null;
            // A hook that returns true supplies a replacement procedure name, which is stored in
            // PageParams for the data loads to use.
            if (ClientCommonLibrary.Common.HookObject.HookSelectBillGetMainGridData(PageParams.GetValue<int>("sourcevchtype"), 0, PageParams, FBills, ref ndxProcName))
                PageParams["NdxProcName"] = ndxProcName;

            if (Form.detailGrid.IsVisible)
            {
                string detailProcName;
                if (ClientCommonLibrary.Common.HookObject.HookSelectBillGetOtherGridData(PageParams.GetValue<int>("sourcevchtype"), 0, PageParams, FBills, out detailProcName))
                    PageParams["DlyProcName"] = detailProcName;
            }
            // BeginInvoke defers the first refresh until the dispatcher runs it, which is after
            // Initialize has returned.
            Form.Dispatcher.BeginInvoke(() => { RefreshNdxGridData(PageParams); });
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Both branches pass true as the first argument unless nCancelType is 1, together with
            // the bill state from "BillModifyState".
            if (SettleType == 0)
                return queryCondition.CondSelectBillDateRanges(nCancelType != 1, PageParams.GetValue<TBillState>("BillModifyState"), true);
            else
            {
                return queryCondition.CondSelectBillPtypeRanges(nCancelType != 1, PageParams.GetValue<TBillState>("BillModifyState"), true);
            }
        }

        protected override void SetBasicParams()
        {
            // InitData is set true before the base runs, and the callback in RefreshDetailGridData
            // clears it after a detail refresh.
            Form.PageParams["InitData"] = true;
            base.SetBasicParams();
            lblCondition.Text = basicParams.QueryParamStr;
        }

        /// <summary>
        /// Builds a condition fragment with two leading spaces, such as "  A:x" for showName "A"
        /// and field value "x". It gives "" when the field is missing or empty.
        /// </summary>
        private string GetQueryStr(string showName, string dataField)
        {
            Carpa.Collections.IHashObject param = Form.PageParams;
            return param.GetValue<string>(dataField, "") != "" ? ("  " + showName + ":" + param.GetValue<string>(dataField)) : "";
        }

        protected override void RefreshDetailGridData(Carpa.Collections.IHashObject param, GridRefreshAction onSuccess)
        {
            // The filter goes on a clone so the shared PageParams never keeps a per-row filter.
            // With no row key an empty filter is used; for vchtype 11 and vchcode 305 the filter
            // is "vchtype = 11 and vchcode = 305".
            var p = Form.PageParams.Clone();
            if (param == null || !param.ContainsKey("vchtype") || !param.ContainsKey("vchtype"))
                p["filter"] = "";
            else
                p["filter"] = string.Format("vchtype = {0} and vchcode = {1}", param.GetValue<int>("vchtype"), param.GetValue<int>("vchcode"));
            detailGrid.Pager.Refresh(p, (Action)(delegate
            {
                Form.PageParams["InitData"] = false;
                if (onSuccess != null) onSuccess();
            }));
        }

        protected override bool AddSelectRecords()
        {
            // The base checks run first. A call with no selected rows then reaches
            // UIUtils.CheckError with a true condition.
            base.AddSelectRecords();

            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");

            // Every selected row, including the first, is compared with the first row's btypeid,
            // so a selection that spans settlement units is reported.
            foreach (Carpa.Collections.IHashObject selItem in ndxGrid.SelectedItems)
            {
                UIUtils.CheckError(selItem.GetValue<string>("btypeid") !=
                   (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("btypeid"), "请选择与同一结算单位关联的单据。");
            }

            //指定当前传递多行数据为 SelectList
            //插入 retRecords 数据
            TableFilter filter = new TableFilter();
            // The returned list comes from gridData rows whose selectd column is True, not from
            // ndxGrid.SelectedItems.
            retRecords["SelectList"] = filter.Select(gridData, "selectd = True");

            // The settlement unit and the remaining header values are all taken from the first
            // selected row.
            retRecords["BTypeId"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("btypeid");
            retRecords["BFullName"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("btypeid_bfullname");
            // 如果含有业务员任取一个
            retRecords["etypeid"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("etypeid");
            retRecords["efullname"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("efullname");
            retRecords["projectid"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("projectid");
            retRecords["dfullname"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("dfullname");
            retRecords["summary"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("summary");
            retRecords["mtypeid"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("mtypeid");
            retRecords["mfullname"] = (ndxGrid.SelectedItems[0] as Carpa.Collections.IHashObject).GetValue<string>("mtypeid_mfullname");
            return true;
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // The flag is set even when no row is selected, before the early returns.
            bRowIndexChange = true;
            if (ndxGrid.SelectedRowData == null) return;
            if (isMouseWheel) return; // 此时轨迹球敲击数据
            if (detailGrid.IsVisible)
                RefreshDetailGridData(ndxGrid.SelectedRowData, null);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            // VchType不能在ParamsXml传，浏览界面对static属性进行了保护
            var vchtype = PageParams.GetValue<int>("vchtype", 0);
            // Each vchtype gets its own grid layout configs, so vchtype 11 gives 111 for the
            // master grid and 112 for the detail grid. A missing vchtype gives 1 and 2.
            Form.ndxGrid.ConfigID = vchtype * 10 + 1;
            Form.detailGrid.ConfigID = vchtype * 10 + 2;
        }

        protected override void LoadDetailGridDataSource()
        {
            // Loads gridData unfiltered through a clone. AddSelectRecords later picks its selected
            // rows out of this data.
            Carpa.Collections.IHashObject p = PageParams.Clone();
            p["filter"] = "";
            gridData = Service.GetDetailData(p);
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // The handler is attached only at load, so selection changes during setup do not fire
            // it.
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            ndxGrid.DeselectAll();
            // If a row still counts as selected at index 0 after DeselectAll, the handler is
            // called directly so the detail grid matches it.
            if (ndxGrid.SelectedRowIndex == 0) DoSelectionChanged(sender, e);
        }

        public WlhxGetBillByVchTypeAction(WlhxGetBillByVchTypeForm form)
            : base(form)
        {
        }
        public WlhxGetBillByVchTypeAction()
        {
        }

        protected override WlhxGetBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<WlhxGetBillByVchTypeForm>("Bills/BillByVchTypeSelecor/WlhxGetBillByVchType.gaml");
        }
    }
}
