/*
 * Drives the purchase request detail report. It sets captions for its two staff columns, the
 * default visible fields and the query condition, and reopens the common query condition dialog.
 * Two grid handlers blank the free fields freedom01 to freedom05 in total view and in rows without
 * a vchcode. BeforeBind blanks them in the row data before binding, and OnSummaryLoaded blanks
 * their summary texts.
 */
using System;
using System.Collections.Generic;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.BuyManage.Report
{
    public class PleaseBuyReportAction : DetailReportParentAction<PleaseBuyReportForm, PleaseBuyReportServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The same base info type, 职员, appears under two captions: etypeid as 经办人 and etypeid2
            // as 请购人.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("etypeid2", "职员", "请购人");
        }
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("需求日期");
            defaultShowCaptions.Add("行摘要");

            // The etypeid2 requester column is shown by default along with ptypeid.
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("etypeid2");

        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.PleaseBuyReportCondition();
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            //用统一的查询条件界面(返回ReportQueryCondition对象)
            CommonClient.CommonBox.QueryConditionBoxAction queryForm = new CommonClient.CommonBox.QueryConditionBoxAction();
            // The dialog works on a Clone of queryParams with FirstQuery set to false. The chosen
            // values are written back to queryParams only in OnSettled.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            queryForm.OnSettled += () =>
            {
                BeforeQueryFormOk();
                // Keys are copied one by one, so existing keys the dialog did not return keep
                // their values. BeforeQueryFormOk runs before the merge; SetBasicParams and then
                // AfterQueryConditonClick run after it.
                foreach (string key in queryForm.Form.PageParams.Keys)
                    this.queryParams[key] = queryForm.Form.PageParams[key];

                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        internal void DblClick(object sender, EventArgs e)
        {
            BtnViewBillClick(sender, e);
        }

        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            // For freedom01 to freedom05, a zero summary shows as blank. In total view every one
            // of these summaries is blanked, whatever its value.
            for (int i = 1; i <= 5; i++)
                if (Form.grid.FindColumn("freedom0" + i.ToString()).SummaryValue == 0)
                    Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";

            if (Form.grid.XWGridState == XWGridState.Total)
            {
                for (int i = 1; i <= 5; i++)
                {
                    Form.grid.FindColumn("freedom0" + i.ToString()).SummaryText = "";
                }
            }

        }

        internal void BeforeBind(object sender, EventArgs e)
        {
            // Returns early on an empty source. In total view the five free fields are blanked in
            // every row. In normal view only rows whose vchcode is null or empty are blanked, so
            // bill rows keep their values.
            System.Collections.IList objects = Form.grid.DataSource;
            if (objects.Count == 0)
                return;
            if (Form.grid.XWGridState == XWGridState.Total)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    Carpa.Collections.HashObject objectInfo = objects[i] as Carpa.Collections.HashObject;

                    objectInfo["freedom01"] = objectInfo["freedom02"] = objectInfo["freedom03"] = objectInfo["freedom04"] = objectInfo["freedom05"] = "";
                }
            }
            if (Form.grid.XWGridState == XWGridState.Normal)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    Carpa.Collections.HashObject objectInfo = objects[i] as Carpa.Collections.HashObject;
                    if (string.IsNullOrEmpty(objectInfo.GetValue<string>("vchcode")))
                        objectInfo["freedom01"] = objectInfo["freedom02"] = objectInfo["freedom03"] = objectInfo["freedom04"] = objectInfo["freedom05"] = "";
                }
            }
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/请购单明细表", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lets the etypeid and etypeid2 staff columns expand.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
            (Form.grid.FindColumn("etypeid2") as XWBaseInfoColumn).AllowExpand = true;
        }

        public PleaseBuyReportAction(PleaseBuyReportForm form)
            : base(form)
        {
        }
        public PleaseBuyReportAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the form from the PleaseBuyReport.gaml layout.
        /// </summary>
        protected override PleaseBuyReportForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PleaseBuyReportForm>("BuyManage/Report/PleaseBuyReport.gaml");
        }
    }
}
