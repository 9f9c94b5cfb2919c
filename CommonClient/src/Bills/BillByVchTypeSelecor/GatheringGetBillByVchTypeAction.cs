/*
 * Drives a bill-picking dialog used for settlement. The bill list is filtered by date or by
 * product range, depending on the ArSettleType page setting, and an optional detail grid shows the
 * rows of the selected bill. On confirm, every selected bill must share the same btypeid. The rows
 * marked selected in the full detail data are returned with header fields taken from the first
 * selected bill. The InitData page flag is set while basic parameters are prepared and cleared
 * once a detail refresh completes.
 */
using System;
using System.Windows;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using System.Windows.Threading;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 根据单据类型选单.
    /// </summary>
    public class GatheringGetBillByVchTypeAction : WLGetBillByVchTypeParent<GatheringGetBillByVchTypeForm, GatheringGetBillByVchTypeServiceProxy>
    {
        public override void Initialize()
        {

            base.Initialize();
            //清空替换业务信息
            this.Form.ndxGrid.ClearReplaceBaseInfoCaption();
            // Column captions for the two unit fields are replaced with their roles in this
            // dialog.
            this.Form.ndxGrid.AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");
            this.Form.ndxGrid.AddReplaceBaseInfoCaption("bctypeid", "单位", "收货单位");
            SettleType = PageParams.GetValue<int>("ArSettleType");

            this.Form.lblCondition.Width = this.Form.Width - 20;


            //默认显示与主grid列
            CommonFunc.SetGridDefaultColumns(this.Form.ndxGrid, "日期,单据编号,单据类型,收货单位全名,金额,已结算额,未结算额,经办人,制单人,摘要", "btypeid,bctypeid,mtypeid", false);
            if (this.Form.detailGrid.IsVisible)
                CommonFunc.SetGridDefaultColumns(this.Form.detailGrid, "日期,单据编号,金额,已结算额,未结算额", "ptypeid", false);

            // When the detail grid is hidden, the bill list takes the freed space (400 instead of
            // 200).
            this.Form.ndxGrid.Height = this.Form.detailGrid.IsVisible ? 200 : 400;

            IHashObject param = SelectBillCommon.InitSelectBillCustomColumnsParams();
            // User-defined and freedom columns are added for the range from 0 to the source bill
            // type.
            param["FromVchtype"] = 0;
            param["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype");

            SelectBillCommon.AddUserDefineColumnByVchtype(this.Form.ndxGrid, param);
            SelectBillCommon.AddFreedomColumnByVchtype(this.Form.detailGrid, param);

            //挂接主Grid字段
            System.String procNameMainOut = null;
            // If a hook supplies another stored procedure name for the main or detail grid, it is
            // written into PageParams before the first load reads them.
            if (HookObject.HookSelectBillGetMainGridData(PageParams.GetValue<int>("sourcevchtype"), 0, PageParams, FBills, ref procNameMainOut))
            {
                PageParams["NdxProcName"] = procNameMainOut;
            }
            //挂接明细Grid字段
            if (this.Form.detailGrid.IsVisible)
            {

                System.String procNameOtherOut;
                if (HookObject.HookSelectBillGetOtherGridData(PageParams.GetValue<int>("sourcevchtype"), 0, PageParams, FBills, out procNameOtherOut))
                {
                    PageParams["DlyProcName"] = procNameOtherOut;
                }

            }
            // The first load is deferred through the dispatcher, so it runs after Initialize has
            // finished configuring the grids.
            this.Form.Dispatcher.BeginInvoke(() =>
            {

                RefreshNdxGridData(PageParams);

            });
        }

        //设置查询条件
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // SettleType 0 selects date-range conditions. Any other value selects product-range
            // conditions.
            if (SettleType == 0)
                return queryCondition.CondSelectBillDateRanges(true, PageParams.GetValue<TBillState>("BillModifyState"), false);
            else
                return queryCondition.CondSelectBillPtypeRanges(true, PageParams.GetValue<TBillState>("BillModifyState"), false);
        }

        protected override void SetBasicParams()
        {
            // Set before base.SetBasicParams runs. It stays true until RefreshDetailGridData's
            // callback clears it.
            this.Form.PageParams["InitData"] = true;
            base.SetBasicParams();
            // For eTNegative bills, the condition label also shows the settlement unit's full name
            // when it is looked up successfully. GetQueryStr adds nothing for an empty name.
            if (PageParams.GetValue<TBillState>("BillModifyState") != TBillState.eTNegative)
                this.lblCondition.Text = basicParams.QueryParamStr;
            else
                this.lblCondition.Text = basicParams.QueryParamStr + GetQueryStr("结算单位", LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", PageParams.GetValue<string>("CTypeId", "")));
        }

        private string GetQueryStr(string showName, string dataValue)
        {
            if (!string.IsNullOrEmpty(dataValue))
                return "  " + showName + ":" + dataValue;
            return "";
        }


        protected override void RefreshDetailGridData(IHashObject param, GridRefreshAction onSuccess)
        {
            IHashObject detaiParam;
            // A clone, so the filter doesn't leak into PageParams.
            detaiParam = Form.PageParams.Clone();
            if (param == null || !param.ContainsKey("vchtype") || !param.ContainsKey("vchtype"))
                detaiParam["filter"] = "";
            else
                detaiParam["filter"] = string.Format("vchtype = {0} and vchcode = {1}", param.GetValue<int>("vchtype"), param.GetValue<int>("vchcode"));

            this.detailGrid.Pager.Refresh(detaiParam, () =>
            {
                // The flag is cleared before the optional callback, which runs only after the
                // pager has reloaded.
                Form.PageParams["InitData"] = false;
                if (null != onSuccess)
                    onSuccess();
            });
        }

        /// <summary>
        /// 添加选中的记录
        /// </summary>
        protected override bool AddSelectRecords()
        {

            base.AddSelectRecords();
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            foreach (IHashObject hx in this.ndxGrid.SelectedItems)
            {
                // Each selected row is compared with the first one. Any btypeid difference stops
                // with the message that all bills must belong to one settlement unit.
                UIUtils.CheckError(hx.GetValue<string>("btypeid") != (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid")

                    , "请选择与同一结算单位关联的单据。");
            }
            // Selected detail rows come from gridData, the unfiltered set loaded by
            // LoadDetailGridDataSource, and not from the detail grid's current page.
            retRecords["SelectList"] = new TableFilter().Select(gridData, "selectd = True");
            //记录结算单位
            retRecords["CTypeId"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid");
            retRecords["CFullName"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid_bfullname");
            retRecords["etypeid"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("etypeid");
            retRecords["efullname"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("efullname");
            retRecords["projectid"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("projectid");
            retRecords["dfullname"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("dfullname");
            retRecords["summary"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("summary");
            retRecords["mtypeid"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("mtypeid");
            retRecords["mfullname"] = (this.ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("mtypeid_mfullname");
            return true;
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Recorded even when the method then returns early.
            bRowIndexChange = true;
            if (ndxGrid.SelectedRowData == null)
                return;
            if (isMouseWheel)
                return;
            if (this.detailGrid.IsVisible)
                RefreshDetailGridData(ndxGrid.SelectedRowData, null);

        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int vchType = PageParams.GetValue<int>("vchtype", 0);
            // Example: vchtype 11 gives ConfigIDs 111 and 112.
            Form.ndxGrid.ConfigID = vchType * 10 + 1;
            Form.detailGrid.ConfigID = vchType * 10 + 2;
        }

        protected override void LoadDetailGridDataSource()
        {
            IHashObject param = PageParams.Clone();
            // Empty filter: gridData holds detail rows for all bills.
            param["filter"] = "";
            this.gridData = this.Service.GetDetailData(param);
        }


        internal void DoLoaded(object sender, EventArgs e)
        {
            // The handler is attached only after loading. If the first row is still current after
            // deselecting, it is called directly once to fill the detail grid.
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            ndxGrid.DeselectAll();
            if (ndxGrid.SelectedRowIndex == 0)
                DoSelectionChanged(sender, e);
        }

        internal void DochkAdditionalClick(object sender, EventArgs e)
        {
            // Saves the checkbox state under the source bill type.
            this.Service.SaveSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0), Form.chkAdditional.IsChecked);
        }

        public GatheringGetBillByVchTypeAction(GatheringGetBillByVchTypeForm form)
            : base(form)
        {
        }


        public GatheringGetBillByVchTypeAction()
        {

        }

        protected override GatheringGetBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<GatheringGetBillByVchTypeForm>("Bills/BillByVchTypeSelecor/GatheringGetBillByVchType.gaml");
        }

        #region method
        void vm()
        {
            this.RefreshNdxGridData(PageParams);
        }
        #endregion
    }
}
