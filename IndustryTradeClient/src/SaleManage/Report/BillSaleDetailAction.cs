/*
 * Runs the sales quotation detail report. It sets default columns and customer/handler captions,
 * and it opens the selected row's bill as type 143 on button click or double click. It re-queries
 * through a condition dialog whose settled values are merged into queryParams. After data binding
 * and summary loading, it blanks price1 and freedom01 to freedom05, depending on whether the grid
 * is in Master or Detail state.
 */
using System;
using Carpa.Net;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using CommonClient.Bills;
using IndustryTradeClient;
using Carpa.Collections;
namespace IndustryTradeClient.SaleManage.Report
{
    public class BillSaleDetailAction : BaseReportAction<BillSaleDetailForm, IndustryTradeServer.SaleManage.Report.Proxy.BillSaleDetailServiceProxy>
    {
        protected override BillSaleDetailForm CreateForm() { return GamlReader.LoadForm<BillSaleDetailForm>("SaleManage/Report/BillSaleDetail.gaml"); }

        /// <summary>
        /// Default visible columns are chosen by caption (bill date, bill number, quantity,
        /// pre-discount price and amount, line memo). btypeid and ptypeid are the base-info fields
        /// shown by default.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("折前单价");
            defaultShowCaptions.Add("折前金额");
            defaultShowCaptions.Add("行摘要");

            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        /// <summary>
        /// Clears the caption replacements left by base initialization, then maps the unit caption
        /// to customer for btypeid and the employee caption to handler for etypeid.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BillSaleDetail();
        }

        /// <summary>
        /// Opens the selected row's bill by its vchcode, with the bill type fixed at 143.
        /// DoRowDoubleClick does the same on double click.
        /// </summary>
        internal void BtnViewBillClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            FunParams param = new FunParams();
            param.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            param.vchtype = 143;
            BillInterFace bi = new BillInterFace();
            bi.AllLoadBill(param);
        }

        /// <summary>
        /// The dialog edits a clone of queryParams, so the report's parameters change only when
        /// OnSettled fires. Then every key from the dialog overwrites queryParams, keys the dialog
        /// lacks keep their old values, and SetBasicParams runs before AfterQueryConditonClick.
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            var queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            // FirstQuery is set to false on the clone only, not on queryParams itself.
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();
            queryForm.OnSettled += delegate()
            {
                BeforeQueryFormOk();
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            FunParams param = new FunParams();
            param.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            param.vchtype = 143;
            BillInterFace bi = new BillInterFace();
            bi.AllLoadBill(param);
        }

        internal void OnSummaryLoaded(object sender, EventArgs e)
        {
            //不显示数值为0的合计项
            for (int i = 1; i <= 5; i++)
            {
                var column = Form.grid.FindColumn("freedom0" + i.ToString());
                if (column.SummaryValue == Convert.ToDecimal(0)) column.SummaryText = ""; 
            }

            // In Master state all five summary texts are blanked, whatever their values.
            if (Form.grid.XWGridState == XWGridState.Master)
            {
                Form.grid.FindColumn("freedom01").SummaryText = "";
                Form.grid.FindColumn("freedom02").SummaryText = "";
                Form.grid.FindColumn("freedom03").SummaryText = "";
                Form.grid.FindColumn("freedom04").SummaryText = "";
                Form.grid.FindColumn("freedom05").SummaryText = "";
            }
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Blanks price1 and freedom01 to freedom05 in the bound rows. In Master state every row is
        /// blanked. In Detail state only rows with an even sortno are blanked; for example, sortno
        /// 4 is blanked while sortno 3 keeps its values. Each changed row is written back with
        /// ModifyRowData.
        /// </summary>
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            int i = 0;
            if (Form.grid.XWGridState == XWGridState.Master)//进入汇总状态时明细行将不显示
            {
                for (i = 0; i < Form.grid.DataSource.Count; i++)
                {
                    var hashobj = Form.grid.DataSource[i] as Carpa.Collections.HashObject;
                    hashobj["price1"] = "";
                    hashobj["freedom01"] = "";
                    hashobj["freedom02"] = "";
                    hashobj["freedom03"] = "";
                    hashobj["freedom04"] = "";
                    hashobj["freedom05"] = "";
                    Form.grid.ModifyRowData(i, hashobj, true);
                }
            }
            else if (Form.grid.XWGridState == XWGridState.Detail)//进入明细状态时，对行号是偶数的明细行，将不显示
            {
                // Detail state iterates RecordCount rows, while Master state iterates
                // DataSource.Count rows.
                for (i = 0; i < Form.grid.RecordCount; i++)
                {
                    var hashobj = Form.grid.DataSource[i] as IHashObject;
                    var sortno = hashobj.GetValue<int>("sortno");//行号
                    if (sortno % 2 == 0)
                    {
                        hashobj["price1"] = "";
                        hashobj["freedom01"] = "";
                        hashobj["freedom02"] = "";
                        hashobj["freedom03"] = "";
                        hashobj["freedom04"] = "";
                        hashobj["freedom05"] = "";
                    }
                    Form.grid.ModifyRowData(i, hashobj, true);
                }
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售报价明细表", false);
        }

        /// <summary>
        /// Gives the customer code and full name columns the unit report field names used by the
        /// printed report, and customer captions on screen. Columns that are not found are skipped.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column col = new Column();
            col = Form.grid.FindColumn("btypeid_bcbusercode");
            if (col != null) 
            {
                col.ReportField = "单位编号"; //解决报表中没有客户编码、客户全名的问题
                col.Caption = "客户编号"; //界面显示的是客户
            }

            col = Form.grid.FindColumn("btypeid_bcbfullname");
            if (col != null) 
            {
                col.ReportField = "单位全名"; //解决报表中没有客户编码、客户全名的问题
                col.Caption = "客户全名"; //界面显示的是客户
            }
        }

        /// <summary>
        /// Lets the handler and customer base-info columns open as a drop-down choice.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            ((Form.grid.FindColumn("etypeid")) as XWBaseInfoColumn).AllowExpand = true;           //经办人选择：下拉框 
            ((Form.grid.FindColumn("btypeid")) as XWBaseInfoColumn).AllowExpand = true;           //客户编码选择：下拉框 
        }
        public BillSaleDetailAction(BillSaleDetailForm form) : base(form) {}
        public BillSaleDetailAction() {}
    }
}
