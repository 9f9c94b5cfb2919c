/*
 * Runs a borrowing detail report screen. It loads the form layout, sets the default visible
 * columns, supplies the query condition, and handles buttons for re-querying, toggling, viewing,
 * deleting and help. Query settings live in the inherited queryParams dictionary, which the
 * condition dialog and the ShowPro toggle update before the grid pager is refreshed with it.
 * Deleting a bill runs a chain of callbacks: a read-only account check, a bill-type permission
 * check, an asynchronous limit check, then the user's confirmation, and only then the BillManage
 * delete.
 */
using System;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Bills.BillsManage;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient.CommonBox;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.CAManage.Report
{
    public class BorrowMoneyDetailAction : DetailReportParentAction<BorrowMoneyDetailForm, BorrowMoneyDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The delete button is shown only when the user's detail powers grant Delete.
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions name the report columns shown by default.
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("借款人");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("借款金额");
            defaultShowCaptions.Add("已冲抵金额");
            defaultShowCaptions.Add("未冲抵金额");
            defaultShowCaptions.Add("事由");
            defaultShowCaptions.Add("审核状态");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BorrowMoneyCondition();
        }
         internal override void BtnQueryConditonClick(object sender, EventArgs  e)
        {
            CommonClient.CommonBox.QueryConditionBoxAction queryForm;

            queryForm = new QueryConditionBoxAction();
            // The dialog edits a clone, so the live queryParams change only when the dialog
            // settles; FirstQuery is set to false on that copy.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            queryForm.OnSettled += delegate
            {
                this.BeforeQueryFormOk();

                // Every key from the dialog overwrites queryParams. Keys the dialog lacks keep
                // their old values.
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    this.queryParams[key] = queryForm.Form.PageParams[key];
                }

                this.SetBasicParams();
                this.AfterQueryConditonClick();
            };
        }

        internal override void BtnViewBillClick(object sender, EventArgs e)
        {

            // A row with no bill code, or a code of zero or less, has no bill to open.
            if (Form.grid.SelectedRowData == null || Form.grid.SelectedRowData.GetValue<int>("vchcode") <= 0) return;

            base.BtnViewBillClick(sender, e);

        }

       internal void BtnShowPro(object sender, EventArgs e)
        {
            // The checkbox becomes 1 or 0, and the grid reloads with the whole parameter set.
            queryParams["ShowPro"] = Form.ShowPro.IsChecked ? 1 : 0;
            Form.grid.Pager.Refresh(queryParams);

        }

        internal void BtnDeleteChick(object sender1, EventArgs e)
        {
          if (Form.grid.SelectedRowData == null) return;
          int vchtype=  Form.grid.SelectedRowData.GetValue<int>("vchtype");
          // Stops with the message when the current account set is query-only.
          UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Rows whose vchcode is 0 carry no bill, so they are skipped.
            if (Form.grid.SelectedRowData.GetValue<int>("vchcode") == 0) return;
            if (!Service.CheckBill(vchtype, 5))
            {
                MessageBox.Show(string.Format("您没有删除{0}的权限。", GlobalStaticParams.GetBillName(vchtype)));
                return;
            }

            Service.GetLimit(2226, delegate(bool result) {

                // A bill entered by a different operator (inputname1 differs from the current
                // name) can be deleted only when the limit callback returns true.
                UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<string>("inputname1", "") != GlobalStaticParams.CurrOperatorName && !result, string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。", Form.grid.SelectedRowData.GetValue<string>("number", ""), Form.grid.SelectedRowData.GetValue<string>("inputname1", "")));

                MessageBox.ConfirmOk("请确认是否删除选中的单据。", delegate
                {
                    // The bill code is read again from whatever row is selected when the user
                    // confirms.
                    int vchCode1 = Form.grid.SelectedRowData.GetValue<int>("vchcode");
                    BillManage billManage = new BillManage(vchtype, vchCode1, TBillProcessType.btDelete);
                    billManage.Process(delegate(TBillProcessRet processRet)
                    {
                        // Only a non-negative return code counts as success and triggers the
                        // refresh.
                        if (processRet.retCode >= 0)
                            Form.grid.Pager.Refresh(queryParams);
                    });
                });
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/借款明细表", false);
        }


        internal void OnFormLoaded(object sender, EventArgs e)
        {
            Column col = new Column();
            col = Form.grid.FindColumn("etypeid_efullname");
            // The borrower column's report field is set to the borrower caption, when that column
            // exists.
            if (col != null) col.ReportField = "借款人";
        }

        public BorrowMoneyDetailAction(BorrowMoneyDetailForm form)
            : base(form)
        {
        }

        public BorrowMoneyDetailAction()
            : base()
        { }

        protected override BorrowMoneyDetailForm CreateForm()
        {
            // Builds the form from its GAML layout file.
            return GamlReader.LoadForm<BorrowMoneyDetailForm>("CAManage/Report/BorrowMoneyDetail.gaml");
        }
    }
}
