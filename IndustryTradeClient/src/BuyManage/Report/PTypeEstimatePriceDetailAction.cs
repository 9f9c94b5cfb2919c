/*
 * Drives a detail report of estimated-price stock entries. It loads the report form, prepares grid
 * captions, cost-field limits and default columns, builds the query condition from page
 * parameters, and opens the underlying bill for a chosen row. In lMode "1" the condition is built
 * without cMode, and a SaleTransMode query field captured in Initialize is put back before the
 * query text is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BuyManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    public class PTypeEstimatePriceDetailAction : DetailReportParentAction<PTypeEstimatePriceDetailForm, PTypeEstimatePriceDetailServiceProxy>
    {
        /// <summary>
        /// Holds the SaleTransMode query field found in Initialize, for ShowQueryParamStr to
        /// restore.
        /// </summary>
        private QueryFields pqf = null;

        public PTypeEstimatePriceDetailAction(PTypeEstimatePriceDetailForm form)
            : base(form)
        {
        }

        public PTypeEstimatePriceDetailAction()
        {
        }

        protected override PTypeEstimatePriceDetailForm CreateForm()
        {
            return GamlReader.LoadForm<PTypeEstimatePriceDetailForm>("BuyManage/Report/PTypeEstimatePriceDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            (this.Form.grid as XWGrid).AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");

            // Without the cost-view right in the server context, the total, chtotal, jctotal and
            // backtotal fields are passed to a field limit on the grid.
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                DynamicColumn dc = new DynamicColumn(Form.grid as XWGrid, false);
                dc.AddFieldLimit("total,chtotal,jctotal,backtotal");
            }

            if (PageParams.GetValue<string>("lMode") == "1")
            {
                foreach (QueryFields qf in this.queryParams.GetValue<List<QueryFields>>("queryFields"))
                {
                    if (qf.baseType == BasicType.SaleTransMode)
                    {
                        this.pqf = qf;
                        break;
                    }
                }
            }
            CommonFunc.SetGridDefaultColumns(this.Form.grid, "单据日期,单据编号,摘要,供应商编码,供应商名称,单位,估入数量,估入金额,冲回数量,冲回金额,估价退回数量,估价退回金额,结存数量,结存金额", "null", false);
        }

        internal void gridRowDoubleClick(object sender, System.EventArgs e)
        {
            this.DoViewBillClick(sender, e);
        }

        internal void DoLoading(object sender, System.EventArgs e)
        {
            (this.Form.grid as DataGrid).ConfigID = GetFunctionNo(this.PageParams.GetValue<string>("cMode"));
        }

        /// <summary>
        /// Maps cMode through a lookup that defaults to 0: "B" gives 1720, "P" gives 1718, and any
        /// other or missing mode gives 0.
        /// </summary>
        private int GetFunctionNo(string cmode)
        {
            HashObject obj = new HashObject();
            obj["B"] = 1720;
            obj["P"] = 1718;
            return obj.GetValue<int>(cmode, 0);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            string cmode = this.PageParams.GetValue<string>("cMode");
            // In lMode "1" the condition is built from an empty mode string instead of cMode.
            if (this.PageParams.GetValue<string>("lMode") == "1")
                cmode = "";
            return queryCondition.EstimatePriceGatherDetailCondition(cmode);
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            // Only lMode "1" changes the text. If the saved SaleTransMode field has gone from the
            // query fields, it is appended again and the text is rebuilt from the full list. The
            // result is also stored in basicParams before the base class shows it.
            if (this.PageParams.GetValue<string>("lMode") == "1")
            {
                bool lbExist = false;
                foreach (QueryFields qf in this.queryParams.GetValue<List<QueryFields>>("queryFields"))
                {
                    if (qf.baseType == BasicType.SaleTransMode)
                    {
                        lbExist = true;
                        break;
                    }
                }
                if (!lbExist && this.pqf != null)
                {
                    // pqf stays null when Initialize found no SaleTransMode field; then nothing
                    // is added.
                    this.queryParams.GetValue<List<QueryFields>>("queryFields").Add(this.pqf);
                    queryParamStr = CommonFunc.GetQueryCond(this.queryParams.GetValue<List<QueryFields>>("queryFields"));
                }
                this.basicParams.QueryParamStr = queryParamStr;
            }
            base.ShowQueryParamStr(queryParamStr);
        }

        /// <summary>
        /// Opens the selected row's bill as vchtype 161, not as a draft. A missing row, a missing
        /// vchcode or a vchcode that is not positive does nothing.
        /// </summary>
        internal void DoViewBillClick(object sender, System.EventArgs e)
        {
            IHashObject rowData = (grid as DataGrid).SelectedRowData;
            if (rowData == null)
                return;
            if (!rowData.ContainsKey("vchcode"))
                return;
            int vchcode = AppUtils.ToInt32(rowData.GetValue<int>("vchcode"));
            if (!(vchcode > 0))
                return;
            FunParams funParams = new FunParams();
            funParams.vchcode = vchcode;
            funParams.vchtype = 161;
            funParams.lbDraft = false;
            BillInterFace inter = new BillInterFace();
            inter.AllLoadBill(funParams);
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/估价入库汇总表", false);
        }
    }
}
