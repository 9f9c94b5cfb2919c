/*
 * Configures a detail report on top of DetailReportParentAction, setting the columns to treat
 * specially, the default visible captions and base-info fields, and the condition taken from the
 * report query object. Grid events clear the freedom01 to freedom05 values and summaries, and also
 * freedom06 to freedom10 when PubMainVersion equals "GM". This happens in primary state, and in
 * detail state only for rows without a vchcode. A modal box edits the shared queryParams, and the
 * config and refresh buttons reload the pager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.ReportManage.Report.Proxy;
using System.Collections;

namespace IndustryTradeClient.ReportManage.Report
{
    public class BuyAndSaleDetailAction : DetailReportParentAction<BuyAndSaleDetailForm, BuyAndSaleDetailServiceProxy>
    {
        public BuyAndSaleDetailAction(BuyAndSaleDetailForm form)
            : base(form)
        {
        }

        public BuyAndSaleDetailAction()
        {
        }

        protected override BuyAndSaleDetailForm CreateForm()
        {
            return GamlReader.LoadForm<BuyAndSaleDetailForm>("ReportManage/Report/BuyAndSaleDetail.gaml");
        }

        public override void Initialize()
        {
            // Both column lists are assigned before base.Initialize runs, and the caption
            // replacement and merge setting are applied after it.
            needRedCol = new List<string>() { "qty", "discounttotal", "tax_total" };
            needStartCol = new List<string>() { "discounttotal", "tax_total" };
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.CMAllowMerge = true;
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("单据摘要");
            defaultShowBaseInfoFields.Add("vtypeid");
            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BuySaleDetail();
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            // The box works on a clone with FirstQuery forced to false, so queryParams changes
            // only when the box settles.
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            queryForm.OnSettled += delegate
            {
                BeforeQueryFormOk();
                // Every key in the box's parameters overwrites queryParams, but a key missing from
                // the box keeps its old value in queryParams.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        public void DoAfterDataBind(object sender, EventArgs e)
        {
            // Forwards to OnAfterDataBind with null sender and null arguments.
            OnAfterDataBind(null, null);
        }

        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            // In primary state these summaries are blanked whatever their value, and in any other
            // state only sums of exactly zero are blanked.
            if (Form.grid.XWGridState == XWGridState.Primary)
            {
                //表头汇总数据为空
                for (var i = 1; i <= 5; i++)
                {
                    Form.grid.FindColumn("freedom0" + i).SummaryText = "";
                }
                if (VersionSystem.PubMainVersion.Equals("GM"))
                {
                    for (var i = 6; i <= 9; i++)
                    {
                        Form.grid.FindColumn("freedom0" + i).SummaryText = "";
                    }
                    // freedom10 is set on its own because the "freedom0" + i pattern would give
                    // freedom010 for i = 10.
                    Form.grid.FindColumn("freedom10").SummaryText = "";
                }
            }
            else
                SetSummaryFreedomZeroToNull();
        }

        internal void OnBeforeDataBind(object sender, EventArgs e)
        {
            // Each entry is cast to IHashObject, so a data source holding any other row type
            // throws InvalidCastException.
            IList rows = Form.grid.DataSource;

            if (Form.grid.XWGridState == XWGridState.Primary)
            {
                foreach (object obj in rows)
                {
                    IHashObject row = (IHashObject)obj;
                    SetFreedomNull(
                        row);
                }
            }
            if (Form.grid.XWGridState == XWGridState.Detail)
            {
                foreach (object obj in rows)
                {
                    //表体数据为空
                    IHashObject row = (IHashObject)obj;
                    // In detail state only rows with a null or empty vchcode are cleared, and rows
                    // that carry a code keep their freedom values.
                    if (string.IsNullOrEmpty(row.GetValue<string>("vchcode")))
                    {
                        SetFreedomNull(
                        row);
                    }
                }
            }
        }

        private void SetFreedomNull(IHashObject obj)
        {
            // Fields are set to empty strings, not null, and freedom06 to freedom10 are changed
            // only when PubMainVersion equals "GM".
            for (var i = 1; i <= 5; i++)
            {
                obj["freedom0" + i] = "";
            }
            if (VersionSystem.PubMainVersion.Equals("GM"))
            {
                for (var i = 6; i <= 9; i++)
                {
                    obj["freedom0" + i] = "";
                }
                obj["freedom10"] = "";
            }
        }
        private void SetSummaryFreedomZeroToNull()
        {
            for (var i = 1; i <= 5; i++)
            {
                decimal? summaryValue = Form.grid.FindColumn("freedom0" + i).SummaryValue;
                // For example, a summary of 0 is blanked, while 0.5 or null keeps its text.
                if (summaryValue == (decimal?)0 && summaryValue != null)
                    Form.grid.FindColumn("freedom0" + i).SummaryText = "";
            }
            if (VersionSystem.PubMainVersion.Equals("GM"))
            {
                // This loop starts at 1, so in GM mode freedom01 to freedom05 are checked again
                // along with freedom06 to freedom09.
                for (var i = 1; i <= 9; i++)
                {
                    decimal? summaryValue = Form.grid.FindColumn("freedom0" + i).SummaryValue;
                    if (summaryValue == (decimal?)0 && summaryValue != null)
                        Form.grid.FindColumn("freedom0" + i).SummaryText = "";
                }
                decimal? svfzero = Form.grid.FindColumn("freedom10").SummaryValue;
                if (svfzero == (decimal?)0 && svfzero != null)
                    Form.grid.FindColumn("freedom10").SummaryText = "";
            }
        }

        internal void OnLoading(object sender, EventArgs e)
        {
            //经办人允许展开
            XWBaseInfoColumn xb = Form.grid.FindColumn("etypeid") as XWBaseInfoColumn;
            // Both lookups use as, so a missing column or one of another type gives null, and
            // setting the property then throws NullReferenceException.
            xb.AllowExpand = true;
            xb.AllowResize = true;
            XWBaseInfoColumn xbd = Form.grid.FindColumn("vtypeid") as XWBaseInfoColumn;
            xbd.AllowExpand = true;
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/业务明细查询", false);
        }

        internal void BtnShowConfig(object sender, EventArgs e)
        {
            var config = new BuyAndSaleDetailBillConfigAction();
            config.Form.ShowModal();
            // The pager reloads only when the config form raises Ok, and it refreshes without
            // passing queryParams, unlike BtnRefreshData.
            config.Form.Ok += (sd, ed) => 
            {
                Form.grid.Pager.Refresh();
            };
        }
     
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Reloads with the current queryParams, including any values copied back from the
            // query condition box.
            Form.grid.Pager.Refresh(queryParams);
        }
    }
}
