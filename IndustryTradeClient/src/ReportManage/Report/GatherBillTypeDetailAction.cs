/*
 * Drives a detail report whose grid layout, party column binding and print title all depend on the
 * ChoiceType page parameter. The query button keeps the tail of the current query string, shows a
 * condition dialog and, on Ok, merges the dialog's parameters back and re-appends that tail before
 * the base class reruns the query. On load, ChoiceType picks the base-info column binding and the
 * grid ConfigID, and SetReportName maps the same values to a report title. Around data binding and
 * summary loading, the freedom01 to freedom05 fields, plus freedom06 to freedom10 when the main
 * version is "GM", are blanked in rows and summaries.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.CommonBox;
    using CommonClient.Report;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeServer.ReportManage.Report.Proxy;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// SetReportName below fulfils IPrintSetReportName, giving the print action a title chosen by
    /// ChoiceType.
    /// </summary>
    public class GatherBillTypeDetailAction : DetailReportParentAction<GatherBillTypeDetailForm, GatherBillTypeDetailServiceProxy>, IPrintSetReportName
    {
        /// <summary>
        /// Holds QueryParamStr minus its first 24 characters between opening the condition dialog
        /// and its Ok, so that part survives when the dialog's parameters overwrite QueryParamStr.
        /// </summary>
        private string Query = null;

        public override void Initialize()
        {
            base.Initialize();
            // These column lists are read by the base report action, so each name must match a
            // column name in the grid layout.
            base.needRedCol = new List<string> { "qty", "total", "tax_total" };
            base.needStartCol = new List<string> { "price", "taxprice", "total", "tax_total" };
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            Condition condition = queryCondition.GatherBillDetail();
            // Only the dialog caption is customised here; the condition itself comes from
            // GatherBillDetail.
            condition.pageCaption = "请选择日期范围";
            return condition;
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            if (this.BeforeQueryConditonClick())
            {
                // Drops the first 24 characters and keeps the rest. For example, a 30-character
                // QueryParamStr leaves its last 6 characters in Query. A string shorter than 24
                // characters makes Remove throw ArgumentOutOfRangeException.
                this.Query = queryParams.GetValue<string>("QueryParamStr").Remove(0, 0x18);
                Condition condition = this.GetQueryCondition(new ReportQueryCondition(basicParams));
                BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
                queryForm.Form.ShowModal();
                // On Ok, every dialog parameter overwrites the matching query parameter. The saved
                // tail is then appended to the new QueryParamStr before the basic parameters are
                // rebuilt and the base query continues.
                queryForm.Form.Ok += delegate (object sender1, CancelEventArgs e1) {
                    foreach (string str in queryForm.Form.PageParams.Keys)
                    {
                        queryParams[str] = queryForm.Form.PageParams[str];
                    }
                    queryParams["QueryParamStr"] = queryParams["QueryParamStr"].ToString() + this.Query;
                    base.SetBasicParams();
                    base.AfterQueryConditonClick();
                };
            }
        }

        internal void OnLoading(object sender, EventArgs e)
        {
            // The as-cast yields null if the column is not an XWBaseInfoColumn, and the
            // assignments below would then throw whenever ChoiceType is 6, 11, 34 or 45.
            XWBaseInfoColumn column = base.Form.grid.FindColumn("bvtypeid") as XWBaseInfoColumn;
            // ChoiceType 34 (0x22) and 6 bind the column to bvtype fields, while 11 (0xb) and 45
            // (0x2d) bind it to bctype fields. Any other value leaves the binding from the layout
            // untouched.
            if ((base.PageParams.GetValue<int>("ChoiceType") == 0x22) || (base.PageParams.GetValue<int>("ChoiceType") == 6))
            {
                column.TypeName = "bvtype";
                column.DataField = "bvtypeid";
                column.DisplayFields = "bvbusercode,bvbfullname";
            }
            if ((base.PageParams.GetValue<int>("ChoiceType") == 0xb) || (base.PageParams.GetValue<int>("ChoiceType") == 0x2d))
            {
                column.TypeName = "bctype";
                column.DataField = "bctypeid";
                column.DisplayFields = "bcbusercode,bcbfullname";
            }
            // Each listed ChoiceType gets its own grid ConfigID. The hex cases are 21, 34, 45, 16,
            // 57 and 141, and a value outside the list keeps the ConfigID from the layout.
            switch (base.PageParams.GetValue<int>("ChoiceType"))
            {
                case 6:
                    base.Form.grid.ConfigID = 162402;
                    break;

                case 9:
                    base.Form.grid.ConfigID = 162405;
                    break;

                case 11:
                    base.Form.grid.ConfigID = 162403;
                    break;

                case 14:
                    base.Form.grid.ConfigID = 162406;
                    break;

                case 0x15:
                    base.Form.grid.ConfigID = 162407;
                    break;

                case 0x22:
                    base.Form.grid.ConfigID = 162401;
                    break;

                case 0x2d:
                    base.Form.grid.ConfigID = 162404;
                    break;

                case 0x10:
                    base.Form.grid.ConfigID = 162408;
                    break;

                case 0x39:
                    base.Form.grid.ConfigID = 162411;
                    break;

                case 140:
                    base.Form.grid.ConfigID = 162409;
                    break;

                case 0x8d:
                    base.Form.grid.ConfigID = 162410;
                    break;
            }
        }

        /// <summary>
        /// Uses the same ChoiceType cases as OnLoading, so a new type needs an entry in both
        /// switches. An unlisted type leaves CMReportName as the action already had it.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {
            switch (base.PageParams.GetValue<int>("ChoiceType"))
            {
                case 6:
                    action.CMReportName = "采购退货明细账";
                    break;

                case 9:
                    action.CMReportName = "报损单统计列表";
                    break;

                case 11:
                    action.CMReportName = "销售明细账本";
                    break;

                case 14:
                    action.CMReportName = "报溢单统计列表";
                    break;

                case 0x15:
                    action.CMReportName = "调拨单统计列表";
                    break;

                case 0x22:
                    action.CMReportName = "采购明细账本";
                    break;

                case 0x2d:
                    action.CMReportName = "销售退货明细账";
                    break;

                case 0x10:
                    action.CMReportName = "组装与拆分单统计列表";
                    break;

                case 0x39:
                    action.CMReportName = "调价单统计列表";
                    break;

                case 140:
                    action.CMReportName = "其他入库单统计列表";
                    break;

                case 0x8d:
                    action.CMReportName = "其他出库单统计列表";
                    break;
            }
        }

        /// <summary>
        /// Forwards to the base data-bind handler, passing null sender and arguments rather than
        /// this event's own.
        /// </summary>
        internal void OnAfterDataBind1(object sender, EventArgs e)
        {
            base.OnAfterDataBind(null, null);
        }

        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            // Summary state blanks the freedom summaries outright. Any other state only blanks
            // those whose total is zero.
            if (base.Form.grid.XWGridState == XWGridState.Summary)
            {
                for (int i = 1; i <= 5; i++)
                {
                    base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
                }
                // freedom10 is handled on its own line because "freedom0" + 10 would give
                // "freedom010".
                if (VersionSystem.PubMainVersion.Equals("GM"))
                {
                    for (int i = 6; i <= 9; i++)
                    {
                        base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
                    }
                    base.Form.grid.FindColumn("freedom10").SummaryText = "";
                }
            }
            else
            {
                this.SetSummaryFreedomZeroToNull();
            }
        }

        internal void OnBeforeDataBind(object sender, EventArgs e)
        {
            IList dataSource = base.Form.grid.DataSource;
            // In Summary state every row loses its freedom values. In Group state only rows with a
            // null or empty vchcode do, so rows that carry a voucher code keep them.
            if (base.Form.grid.XWGridState == XWGridState.Summary)
            {
                foreach (IHashObject row in dataSource)
                {
                    this.SetFreedomNull(row);
                }
            }
            if (base.Form.grid.XWGridState == XWGridState.Group)
            {
                foreach (IHashObject row in dataSource)
                {
                    if (string.IsNullOrEmpty(row.GetValue<string>("vchcode")))
                    {
                        this.SetFreedomNull(row);
                    }
                }
            }
        }

        /// <summary>
        /// Writes empty strings into the freedom fields: five fields normally, ten when the main
        /// version is "GM".
        /// </summary>
        private void SetFreedomNull(IHashObject obj)
        {
            for (int i = 1; i <= 5; i++)
            {
                obj["freedom0" + i.ToString()] = "";
            }
            if (VersionSystem.PubMainVersion.Equals("GM"))
            {
                for (int i = 6; i <= 9; i++)
                {
                    obj["freedom0" + i.ToString()] = "";
                }
                obj["freedom10"] = "";
            }
        }

        private void SetSummaryFreedomZeroToNull()
        {
            decimal? summaryValue;
            for (int i = 1; i <= 5; i++)
            {
                summaryValue = base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue;
                // A null SummaryValue compares false against 0m, so only a summary of exactly zero
                // has its text cleared. For example, a column totalling 0.00 shows blank, while
                // 12.5 or no value keeps its text.
                if (summaryValue == 0m)
                {
                    base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
                }
            }
            if (VersionSystem.PubMainVersion.Equals("GM"))
            {
                // For "GM" this loop covers 1 to 9, so columns 1 to 5 are checked a second time
                // with the same outcome.
                for (int i = 1; i <= 9; i++)
                {
                    summaryValue = base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue;
                    if (summaryValue == 0m)
                    {
                        base.Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
                    }
                }
                summaryValue = base.Form.grid.FindColumn("freedom10").SummaryValue;
                if (summaryValue == 0m)
                {
                    base.Form.grid.FindColumn("freedom10").SummaryText = "";
                }
            }
        }

        public GatherBillTypeDetailAction(GatherBillTypeDetailForm form) : base(form)
        {
        }

        public GatherBillTypeDetailAction()
        {
        }

        /// <summary>
        /// Loads the form from its GAML layout. The grid and the columns looked up by name above
        /// (bvtypeid and the freedom fields) come from this layout.
        /// </summary>
        protected override GatherBillTypeDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GatherBillTypeDetailForm>("ReportManage/Report/GatherBillTypeDetail.gaml");
        }
    }
}
