/*
 * 说明：存货采购检验汇总表
 */

using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// Action for the per-item purchase inspection summary report; its main job is opening the
    /// inspection detail report for the selected row, passing along the item and this report's
    /// filters.
    /// </summary>
    public class BuyQualityInspectionGatherPAction : BuyQualityInspectionGatherBase<BuyQualityInspectionGatherPForm, BuyQualityInspectionGatherPServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns quietly when no row is selected or the row has no ptypeid, and also for a
        /// summary row. Otherwise it builds the detail parameters from CallPage, then overwrites
        /// them with the row's item and the supplier, employee, date and comment filters. It blanks
        /// both bill numbers and asks the server for permission 2193.
        /// </summary>
        internal void BtnDetail(object sender, EventArgs e)
        {
            IHashObject row=grid.SelectedRowData;
            if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, row)) return;//点击了合计行则提示无法显示
            // The detail permission is checked only after the row checks, so an empty selection or
            // a summary row never reaches this message.
            UIUtils.CheckError(!GetLimitIntoDetail(), "没有使用采购检验明细表的权限。");

            IHashObject obj = CallPage();
            obj["PTypeId"] = row.GetValue<string>("ptypeid");
            obj["STypeId"] = queryParams.GetValue<string>("STypeId");
            obj["ETypeId"] = queryParams.GetValue<string>("ETypeId");
            obj["BeginDate"] = queryParams.GetValue<string>("BeginDate");
            obj["EndDate"] = queryParams.GetValue<string>("EndDate");
            obj["Comment"] = queryParams.GetValue<string>("Comment");
            obj["BillNumber2"] = "";
            obj["BillNumber1"] = "";

            // The page opens only inside this callback, so powerdetail is always set before
            // ShowPage sees obj; a missing detailLimit becomes an empty string.
            Service.HasLimit(2193, delegate(IHashObject limit)
            {
                obj["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                PageManager.ShowPage("IndustryTrade/BuyManage/Report/BuyQualityInspectionDetail.gaml", obj);
            });

        }

        private IHashObject CallPage()
        {
            // Works on a clone so the detail parameters never change this report's own
            // queryParams.
            IHashObject hash1 = queryParams.Clone();
            TBasicParams ParamStr = new TBasicParams();
            string ptypeid = grid.SelectedRowData.GetValue<string>("ptypeid");
            ParamStr.SetDetailData(hash1);
            // The item label is added before QueryParamStr is built on the next line, so the
            // condition text shown on the detail page includes the item.
            this.SetLabelQuery(ParamStr, BasicType.存货, ptypeid, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存   货");
            ParamStr.QueryParamStr = CommonFunc.GetQueryCond(ParamStr.queryFields);    //回填查询限制条件

            ParamStr.PTypeId = ptypeid;

            return ParamStr.ToHash();
        }
   
        /// <summary>
        /// Double-click runs exactly the same path as the detail button.
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            this.BtnDetail(sender, e);
        }

        #region 事件 internal void HClick(object sender, EventArgs e)
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/存货采购检验汇总表", false);
        }
        #endregion

        #region 构造函数 public BuyQualityInspectionGatherPAction...
        public BuyQualityInspectionGatherPAction(BuyQualityInspectionGatherPForm form) : base(form) { }
        public BuyQualityInspectionGatherPAction() { }

        protected override BuyQualityInspectionGatherPForm CreateForm()
        {
            return GamlReader.LoadForm<BuyQualityInspectionGatherPForm>("BuyManage/Report/BuyQualityInspectionGatherP.gaml");
        }
        #endregion
    }
}
