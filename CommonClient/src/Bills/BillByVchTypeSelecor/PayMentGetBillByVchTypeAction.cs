/*
 * Lets the user pick source bills for a payment settlement. Initialize relabels unit captions,
 * sets default columns on the main grid and, when shown, the detail grid, and adds custom columns
 * by voucher type. It also lets hook methods supply stored procedure names, then defers the first
 * main grid load. Choosing a main row reloads the detail grid filtered to that bill's vchtype and
 * vchcode. On confirmation AddSelectRecords requires the selection to share one settlement unit,
 * then copies the flagged rows of gridData plus header fields of the first selected row into
 * retRecords.
 */
using System;
using System.Linq;
using System.Windows;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

using CommonServer;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

/// <summary>
///货款单据文件说明
/// </summary>

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 货款单据控制器。
    /// </summary>
    public class PayMentGetBillByVchTypeAction : WLGetBillByVchTypeParent<PayMentGetBillByVchTypeForm, PayMentGetBillByVchTypeServiceProxy>
    {
        public PayMentGetBillByVchTypeAction(PayMentGetBillByVchTypeForm form)
            : base(form)
        {
        }

        public PayMentGetBillByVchTypeAction()
        {
        }

        protected override PayMentGetBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<PayMentGetBillByVchTypeForm>("Bills/BillByVchTypeSelecor/PayMentGetBillByVchType.gaml");
        }

        /// <summary>
        /// 初始化页面控件。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            (Form.ndxGrid as XWGrid).ClearReplaceBaseInfoCaption();
            (Form.ndxGrid as XWGrid).AddReplaceBaseInfoCaption("btypeid", "单位", "结算单位");
            (Form.ndxGrid as XWGrid).AddReplaceBaseInfoCaption("bvtypeid", "单位", "发货单位");

            // GetQueryCondition only distinguishes 0 from any other value.
            SettleType = PageParams.GetValue<int>("ApSettleType");   //3开票结算  2收货结算
            Form.lblCondition.Width = Form.Width - 20;

            // The first list names the shown columns and the second the base-info id columns; the
            // detail grid is configured only when it is visible.
            CommonFunc.SetGridDefaultColumns(Form.ndxGrid, "日期,单据编号,单据类型,金额,已结算额,未结算额,经办人,制单人,摘要",
                                           "btypeid,bvtypeid,mtypeid", false);
            if (Form.detailGrid.IsVisible)
                CommonFunc.SetGridDefaultColumns(Form.detailGrid, "日期,单据编号,金额,已结算额,未结算额", "ptypeid", false);

            // Without a detail grid the main grid takes a height of 400 instead of 200.
            Form.ndxGrid.Height = Form.detailGrid.IsVisible ? 200 : 400;

            IHashObject retParms = SelectBillCommon.InitSelectBillCustomColumnsParams();     //单据选择加列源头单据、目标单据   
            // FromVchtype 0 with ToVchtype set to the source voucher type decides which
            // user-defined and free columns are added to the two grids.
            retParms["FromVchtype"] = 0;
			retParms["ToVchtype"] = PageParams.GetValue<int>("sourcevchtype"); 
             
            SelectBillCommon.AddUserDefineColumnByVchtype(Form.ndxGrid, retParms);
            SelectBillCommon.AddFreedomColumnByVchtype(Form.detailGrid, retParms);

            string NdxProcName = null;
            // NdxProcName is stored in PageParams only when the hook returns true; otherwise any
            // existing value is left as is.
            if (HookObject.HookSelectBillGetMainGridData(PageParams.GetValue<int>("sourcevchtype"), 0,
                PageParams, FBills, ref NdxProcName))//获取主表数据源的存储过程
                PageParams["NdxProcName"] = NdxProcName;
            if (Form.detailGrid.IsVisible)
            {
                string DlyProcName;
                // The detail hook is consulted only for a visible detail grid, so DlyProcName is
                // not set here when that grid is hidden.
                if (HookObject.HookSelectBillGetOtherGridData(PageParams.GetValue<int>("sourcevchtype"), 0,
                    PageParams, FBills, out DlyProcName))//获取子表数据源的存储过程
                    PageParams["DlyProcName"] = DlyProcName;
            }

            // BeginInvoke queues the first main grid load on the dispatcher, so it runs after
            // Initialize returns rather than inside it.
            Form.Dispatcher.BeginInvoke(new Action(() =>
            {
                RefreshNdxGridData(this.PageParams);
            }));
        }

        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // A SettleType of 0 filters by date range; any other value, including 2 and 3, uses
            // the ptype range condition.
            if (this.SettleType == 0)
                return queryCondition.CondSelectBillDateRanges(false, PageParams.GetValue<TBillState>("BillModifyState"), false);
            else
                return queryCondition.CondSelectBillPtypeRanges(false, PageParams.GetValue<TBillState>("BillModifyState"), false);
        }

        protected override void SetBasicParams()
        {

            // InitData is set before the base class applies the parameters; RefreshDetailGridData
            // clears it once a detail refresh completes.
            Form.PageParams["InitData"] = true;
            base.SetBasicParams();
            // In the bsSelStlAudit state the settlement unit name looked up from STypeId is
            // appended to the label; an empty name appends nothing because GetQueryStr returns "".
            if (PageParams.GetValue<TBillState>("BillModifyState") != TBillState.bsSelStlAudit)
                lblCondition.Text = basicParams.QueryParamStr;
            else
                lblCondition.Text = basicParams.QueryParamStr + GetQueryStr("结算单位",
                    LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", PageParams.GetValue<string>("STypeId", "")));

        }

        private string GetQueryStr(string showName, string dataValue)
        {
            // E.g. ("结算单位", "X") gives "  结算单位:X"; null or empty data gives an empty string.
            if (!string.IsNullOrEmpty(dataValue))
                return "  " + showName + ":" + dataValue + "";
            return "";
        }
        /// <summary>
        /// 刷新明细表GRID数据
        /// </summary>
        /// <param name="param">刷新明细表的条件。</param>
        /// <param name="onSuccess">刷新数据成功后执行的动作。</param>
        protected override void RefreshDetailGridData(IHashObject param, GridRefreshAction onSuccess)
        {
            // The clone keeps the filter out of the form's own PageParams.
            IHashObject pp = Form.PageParams.Clone();

            // Without both vchtype and vchcode the filter is empty; e.g. vchtype 4 and vchcode 120
            // give "vchtype = 4 and vchcode = 120".
            if (param == null || (!param.ContainsKey("vchtype") || !param.ContainsKey("vchcode")))
                pp["filter"] = "";
            else
                pp["filter"] = string.Format("vchtype = {0} and vchcode = {1}", param.GetValue<int>("vchtype"), param.GetValue<int>("vchcode"));
            detailGrid.Pager.Refresh(pp, new Action(delegate()
            {
                // The reset and the optional callback run only after the pager finishes
                // refreshing.
                Form.PageParams["InitData"] = false;
                if (onSuccess != null)
                    onSuccess();
            }));
        }

        /// <summary>
        /// 选择单据之前的预处理。
        /// </summary>
        /// <returns></returns>
        protected override bool AddSelectRecords()
        {
            // The base result is ignored; this method returns true whenever the checks pass.
            base.AddSelectRecords();
            UIUtils.CheckError(ndxGrid.SelectedItems.Count == 0, "请至少选择一条有效数据。");
            // Every selected row is compared with the first one's btypeid, so bills from two
            // settlement units are rejected.
            foreach (IHashObject it in ndxGrid.SelectedItems)
            {
                UIUtils.CheckError(it.GetValue<string>("btypeid") != (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid"),
                    "请选择与同一结算单位关联的单据。");
            }

            TableFilter tbl = new TableFilter();
            // The list comes from gridData rows whose selectd flag is True, while each header
            // field below comes from the first selected main row.
            retRecords["SelectList"] = tbl.Select(gridData, "selectd = True");
            retRecords["BTypeId"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid");
            retRecords["BFullName"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("btypeid_bfullname");
            retRecords["etypeid"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("etypeid");
            retRecords["efullname"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("efullname");
            retRecords["projectid"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("projectid");
            retRecords["dfullname"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("dfullname");
            retRecords["summary"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("summary");
            retRecords["mtypeid"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("mtypeid");
            retRecords["mfullname"] = (ndxGrid.SelectedItems[0] as IHashObject).GetValue<string>("mtypeid_mfullname");

            return true;
        }

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // The index-change flag is set even when the method returns early below.
            bRowIndexChange = true;

            if (ndxGrid.SelectedRowData == null)
                return;

            // While the mouse wheel is scrolling, the detail grid is not reloaded for each row
            // passed.
            if (isMouseWheel) return; //如果为鼠标滚动状态

            if (detailGrid.IsVisible)
                RefreshDetailGridData(this.ndxGrid.SelectedRowData, null);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            int btgid = PageParams.GetValue<int>("vchtype", 0);
            // Grid layouts are keyed by voucher type: vchtype 45 gives ConfigID 451 for the main
            // grid and 452 for the detail grid; a missing vchtype gives 1 and 2.
            Form.ndxGrid.ConfigID = btgid * 10 + 1;
            Form.detailGrid.ConfigID = btgid * 10 + 2;
        }

        protected override void LoadDetailGridDataSource()
        {
            IHashObject ret = PageParams.Clone();
            // Unlike RefreshDetailGridData, no bill filter is built here; the result becomes
            // gridData, which AddSelectRecords filters by its selectd flag.
            ret["filter"] = "";
            gridData = Service.GetDetailData(ret);
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // The handler is attached only once loaded; DeselectAll then clears the selection, and
            // if the row index is still 0 the handler is run once by hand so the detail grid
            // matches the current row.
            ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            ndxGrid.DeselectAll();
            if (ndxGrid.SelectedRowIndex == 0)
                DoSelectionChanged(sender, e);
        }
    }
}
