/*
 * Supplier purchase inspection summary screen: it loads its form from a layout file, and when the
 * user picks a summary row by button or by double-click, it opens the inspection detail page
 * filtered to that row's supplier. BtnDetail rejects empty rows and grouping-summary rows and
 * checks the detail permission. CallPage then turns the current query parameters into detail
 * parameters that carry a supplier label. BtnDetail adds the remaining filters and fetches the
 * detail limit with Service.HasLimit, whose callback stores it and shows the page.
 */
using System;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 供应商采购检验汇总表
    /// </summary>
    public class BuyQualityInspectionGatherBAction : BuyQualityInspectionGatherBase<BuyQualityInspectionGatherBForm, BuyQualityInspectionGatherBServiceProxy>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public BuyQualityInspectionGatherBAction(BuyQualityInspectionGatherBForm form)
            : base(form)
        { 
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BuyQualityInspectionGatherBAction()
        { }
        #endregion
        protected override BuyQualityInspectionGatherBForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyQualityInspectionGatherBForm>("BuyManage/Report/BuyQualityInspectionGatherB.gaml");
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #region "汇总表明细查询"功能

        internal void BtnDetail(object sender, EventArgs e)
        {
            var row = this.Form.grid.SelectedRowData;
            // A row without a supplier id cannot be drilled into, so the handler returns without
            // opening anything.
            if (row == null || string.IsNullOrEmpty(row.GetValue<string>("btypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, row)) return;
            // The permission check comes only after the row is known to be a real supplier row.
            UIUtils.CheckError(!GetLimitIntoDetail(), "没有使用采购检验明细表的权限。");
            var obj = CallPage(); //调入附属窗口
            obj["STypeId"] = row.GetValue<string>("btypeid");
            obj["PTypeId"] = queryParams.GetValue<string>("PTypeId");
            obj["ETypeId"] = queryParams.GetValue<string>("ETypeId"); //经办人
            obj["BeginDate"] = queryParams.GetValue<string>("BeginDate"); //查看日期_始
            obj["EndDate"] = queryParams.GetValue<string>("EndDate"); //查看日期_止
            obj["Comment"] = queryParams.GetValue<string>("Comment");
            // Both bill number filters are cleared so the detail page is not narrowed by bill
            // number.
            obj["BillNumber2"] = "";
            obj["BillNumber1"] = "";
            // The page opens only inside this callback, after the detail limit has been fetched
            // and stored under powerdetail.
            Service.HasLimit(2193, delegate(Carpa.Collections.IHashObject limit)
            {
                obj["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/BuyManage/Report/BuyQualityInspectionDetail.gaml", "IndustryTrade"), obj);
            });
        }

        private Carpa.Collections.IHashObject CallPage()
        {
            // Starts from the filters the summary was run with; this copy is what SetDetailData
            // receives.
            var obj = queryParams.Clone();
            TBasicParams tBParam = new TBasicParams();

            string supplierId = this.Form.grid.SelectedRowData.GetValue<string>("btypeid");
            tBParam.SetDetailData(obj);
            // Adds a supplier entry to the displayed condition, using the row's full name or an
            // empty name when that field is missing.
            SetLabelQuery(tBParam, BasicType.Supplier, supplierId, this.Form.grid.SelectedRowData.GetValue<string>("btypeid_bfullname", ""), "供 应 商");
            tBParam.QueryParamStr = CommonFunc.GetQueryCond(tBParam.queryFields);
            tBParam.STypeId = supplierId;
            return tBParam.ToHash();
        }
        /// <summary>
        /// Double-clicking a row follows the same checks and path as the detail button.
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            BtnDetail(sender, e);
        }


        #endregion //"汇总表明细查询"功能

        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/供应商采购检验汇总表", false);
        }
        #endregion
    }
}
