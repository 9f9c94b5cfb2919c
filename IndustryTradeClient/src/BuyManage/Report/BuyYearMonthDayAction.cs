/*
 * Shows a purchase trend report at year, month or day level, chosen by a cMode of "Y", "M" or "D"
 * in the shared query parameters. Initialize sets the titles and print name from cMode. DoLoading
 * picks the grid configuration, and CheckEnable switches the buttons and period columns for each
 * level. To move up or drill down a level, the code edits queryParams in place, closes the form
 * and reopens the same page with those parameters. At day level a double-click opens the bill
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyYearMonthDayAction : CommonClient.Report.DetailReportParentAction<BuyYearMonthDayForm, BuyYearMonthDayServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            this.SetTitle(queryParams.GetValue<string>("cMode"));
            this.needRedCol = new List<string> { "total", "tax_total", "taxtotal", "zqtotal" };
            // The date label keeps its loaded text unless lblText is supplied.
            if (queryParams.GetValue<string>("lblText") != null)
                this.Form.lblQueryDate.Text = queryParams.GetValue<string>("lblText");
        }

        private void SetTitle(string cmode)
        {
            // Any other cmode leaves Title as loaded, and that value is still copied to the print
            // name and the title label.
            switch (cmode)
            {
                case "Y":
                    this.Form.Title = "采购趋势表--年报";
                    break;
                case "M":
                    this.Form.Title = "采购趋势表--月报";
                    break;
                case "D":
                    this.Form.Title = "采购趋势表--日报";
                    break;
            }

            this.Form.printAction.CMReportName = this.Form.Title;
            this.Form.lbltitle.Text = this.Form.Title;
        }

        #region BuyYearMonthDay.gaml事件处理方法

        internal void DoLoading(object sender, EventArgs e)
        {
            var cMode = this.Form.PageParams.GetValue<string>("cMode");
            // A cMode outside Y, M and D keeps the loaded ConfigID. CheckEnable still runs and
            // then hides all three period columns.
            if (cMode == "Y")
            {
                this.Form.grid.ConfigID = 5698701;
            }
            else if (cMode == "M")
            {
                this.Form.grid.ConfigID = 5698702;
            }
            else if (cMode == "D")
            {
                this.Form.grid.ConfigID = 5698703;
            }

            this.CheckEnable(cMode);
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyYearMonthDayCondition();
        }

        internal void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            // parames is the same object as queryParams, so the level changes in place: D becomes
            // M, M becomes Y and Y stays Y. Period and Date are carried over unchanged.
            var parames = this.queryParams;
            switch (parames["cMode"].ToString())
            {
                case "D":
                    parames["cMode"] = "M"; break;
                case "M":
                    parames["cMode"] = "Y"; break;
            }
            this.Form.Close();
            PageManager.ShowPage(string.Format("{0}/BuyManage/Report/BuyYearMonthDay.gaml", "IndustryTrade"), parames);
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null)
                return;
            var row = grid.SelectedRowData;
            var parames = queryParams;
            // The switch moves cMode down one level before the lines below read it, so they see
            // the new level. At day level the bill opens and queryParams is left unchanged.
            switch (parames["cMode"].ToString())
            {
                case "Y": parames["cMode"] = "M"; break;
                case "M": parames["cMode"] = "D"; break;
                case "D":
                    this.BtnViewBillClick(sender, e);
                    return;
            }
            var strPeriod = row.GetValue<string>("period"); //月份
            // A one-character period is zero-padded, so "3" becomes "03", while "11" and null are
            // kept as they are.
            if (strPeriod != null && strPeriod.Length == 1) strPeriod = "0" + strPeriod;
            // At the new level M, Period is the padded row period and Date is empty. At the new
            // level D, Period keeps its current value and Date comes from the row. For example,
            // double-clicking a row with period "3" in the year view gives cMode M, Period "03"
            // and an empty Date.
            parames["Period"] = parames.GetValue<string>("cMode") == "Y" ? "0" :
                    parames.GetValue<string>("cMode") == "M" ? strPeriod : queryParams.GetValue<string>("Period");//年月份
            parames["Date"] = parames.GetValue<string>("cMode") == "Y" ? "" :
                    parames.GetValue<string>("cMode") == "M" ? "" : row.GetValue<string>("date");
            this.Form.Close();
            PageManager.ShowPage(string.Format("{0}/BuyManage/Report/BuyYearMonthDay.gaml", "IndustryTrade"), parames);
        }

        private void CheckEnable(string cmode)
        {
            // Y enables only the query button and the first column, M shows the second column, and
            // D enables the bill button and shows the third column. The previous-level button is
            // enabled everywhere except at Y.
            this.Form.btnPre.IsEnabled = cmode != "Y";
            this.Form.btnQueryCond.IsEnabled = cmode == "Y";
            this.Form.btnCallBill.IsEnabled = cmode == "D";
            this.Form.grid.Columns[0].IsVisible = cmode == "Y";
            this.Form.grid.Columns[0].DesignVisible = cmode == "Y";
            this.Form.grid.Columns[1].IsVisible = cmode == "M";
            this.Form.grid.Columns[1].DesignVisible = cmode == "M";
            var b = cmode == "D";
            this.Form.grid.Columns[2].IsVisible = b;
            this.Form.grid.Columns[2].DesignVisible = b;
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购趋势表", false);
        }

        #endregion BuyYearMonthDay.gaml事件处理方法

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var fieldData = new MasterFieldData();
            fieldData.name = "统计时间";
            fieldData.dataField = fieldData.name;
            // The statistics-time value is the date label text as shown, including any lblText
            // that Initialize applied.
            fieldData.value = this.Form.lblQueryDate.Text;
            e.MasterFields.Add(fieldData);
            e.MasterData.Add(fieldData.name, fieldData.value);
        }

        public BuyYearMonthDayAction(BuyYearMonthDayForm form)
            : base(form)
        {

        }

        public BuyYearMonthDayAction() { }

        protected override BuyYearMonthDayForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyYearMonthDayForm>("BuyManage/Report/BuyYearMonthDay.gaml");
        }
    }
}
