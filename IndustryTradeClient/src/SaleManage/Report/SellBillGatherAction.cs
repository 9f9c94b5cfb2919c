/*
 * Drives the sales billing summary report page. The form is loaded from a GAML layout, and a page
 * mode is read from the page parameters. The shared queryParams holds a Filter entry, which the
 * dropdown rewrites before refreshing the grid pager. Opening a row, by button or double-click,
 * first asks the service for permission and then opens a bill query page with a cloned, narrowed
 * parameter set.
 */
using System;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

namespace IndustryTradeClient.SaleManage.Report
{
    public class SellBillGatherAction : GatherReportParentAction<SellBillGatherForm, IndustryTradeServer.SaleManage.Report.Proxy.SellBillGatherServiceProxy>
    {
        /// <summary>
        /// DoDetail only recognises "C" and "B"; any other mode leaves CTypeId as copied from
        /// queryParams.
        /// </summary>
        public string cmode;

        public override void Initialize()
        {
            base.Initialize();
            cmode = PageParams["cMode"].ToString();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellBillCondition();
        }

        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // GetLimit answers through a callback, so DoDetail runs inside it once the result
            // arrives; CheckError gets the negated result so it reports when permission is
            // missing.
            Service.GetLimit(delegate(bool ok)
            {
                UIUtils.CheckError(!ok, "没有使用单据开票情况查询的权限。");
                DoDetail();
            });
        }


        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // The dropdown value overwrites Filter in the same queryParams the list uses, so later
            // refreshes and DoDetail's clone carry it.
            this.queryParams["Filter"] = this.Form.ddlSelection.Value;
            this.Form.grid.Pager.Refresh(this.queryParams);
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            BtnDetailViewClick(sender, e);
        }

        protected override void BackToList()
        {
            Form.ddlSelection.SelectedIndex = 2;
        }

        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            // Starting Filter value; DoDDLOnChange replaces it, and DoDetail's copy sets it to 3.
            this.queryParams["Filter"] = 0;
        }

        private void DoDetail()
        {
            // Drill-down edits go to the object returned by Clone, not to queryParams, so the
            // list's own parameters stay as they were.
            IHashObject newQueryParams = this.queryParams.Clone();
            newQueryParams["LMode"] = 0;
            newQueryParams["ETypeId"] = "00000";
            newQueryParams["BillNumber"] = "";
            newQueryParams["Custom2"] = 0;
            newQueryParams["Filter"] = 3;
            if (Form.grid.SelectedRowData == null)
                return;
            if (cmode == "C")
            {
                newQueryParams["CTypeId"] = Form.grid.SelectedRowData.GetValue<string>("bctypeid");
                newQueryParams["QueryParamStr"] = (basicParams.QueryParamStr.Substring(0, 24) + "往来单位 : " + Form.grid.SelectedRowData.GetValue<string>("bctypeid_bcbfullname"));
            }
            else if (cmode == "B")
            {
                newQueryParams["CTypeId"] = Form.grid.SelectedRowData.GetValue<string>("bvtypeid");
            }
            newQueryParams["QMode"] = "A";
            // Every '0' character becomes '1', so "0100" turns into "1111".
            newQueryParams["powerdetail"] = newQueryParams.GetValue<string>("powerdetail").Replace("0", "1");
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/BillCircsQuery.gaml", "IndustryTrade"), newQueryParams);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // One label serves as name and data field, and the value is stored both as a field
            // definition and in MasterData under that label.
            MasterFieldData mf = new MasterFieldData();
            mf.name = "查询方式";
            mf.dataField = mf.name;
            mf.value = this.Form.ddlSelection.Text;
            e.MasterFields.Add(mf);
            e.MasterData.Add(mf.name, mf.value);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售开票汇总表", false);
        }

		public SellBillGatherAction(SellBillGatherForm form) : base(form)
		{
		}

		public SellBillGatherAction()
		{
		}

		protected override SellBillGatherForm CreateForm()
		{
			return GamlReader.LoadForm<SellBillGatherForm>("SaleManage/Report/SellBillGather.gaml");
		}
    }
}
