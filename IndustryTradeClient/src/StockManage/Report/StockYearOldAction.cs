/*
 * Drives the stock-age analysis report. queryParams "SelectIndex" picks the basis date: 0 means
 * stock-in, 1 means stock-out, and any other value means stock-change. From it the code sets the
 * printed report name and, after each refresh, the caption of the "date" column. After each
 * refresh it also masks or unmasks the price and total columns, depending on whether the user may
 * view cost. The detail button and row double-click check the user's right to the stock-quantity
 * detail report. They then open that report for the selected row, covering the opening date up to
 * the query's OverDate.
 */
using System;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Report;

using IndustryTradeClient.StockManage.Report;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///存货库龄分析
    /// </summary>
    public class StockYearOldAction : BaseReportAction<StockYearOldForm, IndustryTradeServer.StockManage.Report.Proxy.StockYearOldServiceProxy>
    {
        /// <summary>
        /// Holds the basis-date label that SetCMReportName chose last. That method is the only
        /// place it is written.
        /// </summary>
        private string typestr = "";

        public StockYearOldAction(StockYearOldForm form)
            : base(form)
        {
        }

        public StockYearOldAction()
        {
        }

        protected override StockYearOldForm CreateForm()
        {
            return GamlReader.LoadForm<StockYearOldForm>("StockManage/Report/StockYearOld.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        #region 查询

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query form's condition comes from ReportQueryCondition.StockYearOldCondition.
            return queryCondition.StockYearOldCondition();
        }
        #endregion
        
        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            // The print title depends only on SelectIndex in queryParams, through SetCMReportName.
            SetCMReportName();
        }
        protected void SetCMReportName()
        {
            String strtypestr = "";
            int type = queryParams.GetValue<int>("SelectIndex");
            // Example: SelectIndex 0 gives the stock-in name and 1 gives the stock-out name. Any
            // other value, including 2, gives the change-date name.
            if (type == 0)
            {
                strtypestr = "入库日期";
                Form.printAction.CMReportName = "存货库龄分析表(入库日期)";
            }
            else if (type == 1)
            {

                strtypestr = "出库日期";
                Form.printAction.CMReportName = "存货库龄分析表(出库日期)";
            }
            else
            {
                strtypestr = "变动日期";
                Form.printAction.CMReportName = "存货库龄分析表(变动日期)";
            }
            this.typestr = strtypestr;
            strtypestr = String.Format("  基准日期：{0}", strtypestr);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
        }

        protected override void AfterRefreshGridData()
        {
            // Only the values 0, 1 and 2 change the column. For any other value, the "date" column
            // keeps whatever caption and report field it had before.
            switch (queryParams.GetValue<int>("SelectIndex"))
            { 
                case 0:
                    Form.grid.FindColumn("date").Caption = "最近入库日期";
                    Form.grid.FindColumn("date").ReportField = "最近入库日期";
                    break;
                case 1:
                    Form.grid.FindColumn("date").Caption = "最近出库日期";
                    Form.grid.FindColumn("date").ReportField = "最近出库日期";
                    break;
                case 2:
                    Form.grid.FindColumn("date").Caption = "最近库存变动日期";
                    Form.grid.FindColumn("date").ReportField = "最近库存变动日期";
                    break;
            }
            // Both branches set ReplaceText, because the same columns stay in place across
            // refreshes. Without the else branch, a mask set earlier would stay after the right is
            // granted.
            if (!Service.CheckViewCost())
            {
                Form.grid.FindColumn("price").ReplaceText = "***";
                Form.grid.FindColumn("total").ReplaceText = "***";
            }
            else
            {
                Form.grid.FindColumn("price").ReplaceText = "";
                Form.grid.FindColumn("total").ReplaceText = "";
            }
        }

        #region 按钮事件

        internal void BtnDetailClick(object sender, EventArgs e)
        {
            IHashObject row;
            row = Form.grid.SelectedRowData;
            // Nothing happens with no selected row, with a row that has no ptypeid, or, per the
            // next check, with a grouping summary row.
            if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid , row))
                return;

            // The detail page opens only inside this callback, after the server confirms the user
            // has the right. If "hasLimit" is false, CheckError stops with a message.
            Service.HasLimit(1821, (IHashObject data) =>
                {
              
                    UIUtils.CheckError(!data.GetValue<bool>("hasLimit"), "没有使用库存数量明细表的权限。");
            
                    // CallPage supplies the date range and the warehouse and product conditions.
                    // The keys below then add to or override that hash.
                    IHashObject p = CallPage(row);
                    p["queryFields"] = null;
                    p["PTypeId"] = row.GetValue<string>("ptypeid");
                    p["KTypeId"] = row.GetValue<string>("ktypeid");
                    p["BeginDate"] = Service.OpenDate();
                    p["EndDate"] = queryParams.GetValue<string>("OverDate");
                    // If OverDate is earlier than the opening date, EndDate is raised to the
                    // opening date, so the detail page never gets a reversed range.
                    if (Convert.ToDateTime(p.GetValue<string>("BeginDate")) > Convert.ToDateTime(p.GetValue<string>("EndDate")))
                        p["EndDate"] = p["BeginDate"];
                    p["BlockNo"] = row.GetValue<string>("blockno", "");
                    p["LMode"] = 0;
                    p["cMode"] = 4;
                    p["SelectIndex"] = "1";
                    // The user's detail rights from the limit check are passed on as
                    // "powerdetail".
                    p["powerdetail"] = data.GetValue<string>("detailLimit", "");
                    PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", "IndustryTrade"), p);
                });
        }

        private IHashObject CallPage(IHashObject row)
        {
            TBasicParams fBasicParams = new TBasicParams();
            fBasicParams.BeginDate = Service.OpenDate();
            fBasicParams.EndDate = queryParams.GetValue<string>("OverDate");
            if (Convert.ToDateTime(fBasicParams.BeginDate) > Convert.ToDateTime(fBasicParams.EndDate))
                fBasicParams.EndDate = fBasicParams.BeginDate;
            QueryFields fQueryField = new QueryFields(); //用于组成查询条件
            // When the column is null, "%" is used for the id.
            String ptypeId = Form.grid.SelectedRowData.GetValue<string>("ptypeid", "%");//返回Ptypeid字段值，如果为null，就直接返回“%”
            String ktypeId = Form.grid.SelectedRowData.GetValue<string>("ktypeid", "%");//返回ktypeid字段值，如果为null，就直接返回“%”
            fBasicParams.queryFields.Clear();

            //构造行条件——filtderfield满足条件

            fQueryField = SetLabelQuery(fBasicParams, ClientCommonLibrary.Common.BasicType.KType, ktypeId, Form.grid.SelectedRowData.GetValue<string>("ktypeid_kfullname", ""), "仓   库");
            // Slot 0 holds the warehouse condition and slot 1 holds the product condition. The
            // readable QueryParamStr is then built from both.
            fBasicParams.queryFields[0] = fQueryField;
            fQueryField = SetLabelQuery(fBasicParams, ClientCommonLibrary.Common.BasicType.PType, ptypeId, Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname", ""), "存   货");
            fBasicParams.queryFields[1] = fQueryField;
            fBasicParams.QueryParamStr = CommonFunc.GetQueryCond(fBasicParams.queryFields);
            String strBeginDate = fBasicParams.BeginDate + "--" + fBasicParams.EndDate;
            // The range text is only "--" when both dates are empty. In that case it is dropped,
            // and the summary starts with the spaces alone.
            if (strBeginDate == "--")
                strBeginDate = "";
            fBasicParams.QueryParamStr = strBeginDate + "  " + fBasicParams.QueryParamStr;
            return fBasicParams.ToHash();
        }
        /// <summary>
        /// 帮助
        /// </summary>
        /// 
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/存货库龄分析表");
        }
        #endregion
        /// <summary>
        /// 双击明细
        /// </summary>
        internal void OnRowDoubleClick(object sender, System.EventArgs e)
        {
            // Double-click behaves exactly like the detail button, with the same guards and the
            // same rights check.
            BtnDetailClick(sender, e);
        }

        #region 打印

        /// <summary>
        /// 配置完毕
        /// </summary>
        internal void OnConfigResetted(object sender, System.EventArgs e)
        {
            // After the print configuration is reset, the date caption and the cost masks are
            // applied again.
            AfterRefreshGridData();
        }

        #endregion
    }
}
