/*
 * Shows a report for one subject over a date range and keeps its condition text in step with the
 * query. Initialize and the OK handler of the condition dialog build both the on-screen label and
 * checkFormCon from queryParams. The OK handler also refreshes the grid pager. LoadPrintMasterData
 * adds the subject name and checkFormCon to the print header.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using IndustryTradeClient.GeneralManage.Report;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class AccountantCheckAction : RPBasaReportAction<AccountantCheckForm, AccountantCheckServiceProxy>
    {
        /// <summary>
        /// Date-range text built in Initialize and in the condition OK handler, and read by
        /// LoadPrintMasterData for printing.
        /// </summary>
        string checkFormCon;

        public override void Initialize()
        {
            base.Initialize();
            // Substring(0, 10) keeps the first ten characters of StartDate and EndDate, so a
            // yyyy-MM-dd HH:mm:ss value shows only its date part; each value must be at least ten
            // characters long.
            Form.lblCondition.Text = string.Format("科目名称：{0}    日期范围：{1}  至  {2}", queryParams.GetValue<string>("afullname"), queryParams.GetValue<string>("StartDate").Substring(0, 10), queryParams.GetValue<string>("EndDate").Substring(0, 10));
            checkFormCon = string.Format("日期范围：{0}  至  {1}",  queryParams.GetValue<string>("StartDate").Substring(0, 10), queryParams.GetValue<string>("EndDate").Substring(0, 10));
        }

        internal void BtnCheckCondClick(object sender, EventArgs e)
        {
            // The dialog starts from the hash held in Form.queryParams.
            IHashObject queryPam = Form.queryParams.Value as IHashObject;
            AccountantCheckConditionAction queryCond = new AccountantCheckConditionAction();
            queryCond.PageParams = queryPam;
            queryCond.Form.ShowModal();
            queryCond.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                queryPam = queryCond.Form.queryParams.Value as IHashObject;
                Form.lblCondition.Text = string.Format("科目名称：{0}    日期范围：{1}  至  {2}", queryParams.GetValue<string>("afullname"), queryParams.GetValue<string>("StartDate").Substring(0, 10), queryParams.GetValue<string>("EndDate").Substring(0, 10));
                checkFormCon = string.Format("日期范围：{0}  至  {1}", queryParams.GetValue<string>("StartDate").Substring(0, 10), queryParams.GetValue<string>("EndDate").Substring(0, 10));
                Form.grid.Pager.Refresh(queryParams);
            };

        }

        /// <summary>
        /// Base fields come first; each added field goes into MasterFields and also into
        /// MasterData, keyed by its name, which is why dataField equals name.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData mf = new MasterFieldData();
            mf.name = "科目名称";
            mf.dataField = mf.name;
            mf.value = queryParams.GetValue<string>("afullname");
            e.MasterFields.Add(mf);
            e.MasterData.Add(mf.name, mf.value);

            mf = new MasterFieldData();
            mf.name = "日期范围";
            mf.dataField = mf.name;
            mf.value = checkFormCon;
            e.MasterFields.Add(mf);
            e.MasterData.Add(mf.name, mf.value);
        }



        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/银行对账/会计对账", false);
        }

        public AccountantCheckAction(AccountantCheckForm form)
            : base(form)
        {
        }

        public AccountantCheckAction()
        {
        }

        protected override AccountantCheckForm CreateForm()
        {
            return GamlReader.LoadForm<AccountantCheckForm>("GeneralManage/BusinessManage/AccountantCheck.gaml");
        }
    }
}
