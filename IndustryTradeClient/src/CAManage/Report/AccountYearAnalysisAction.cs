/*
 * Drives an accounts-receivable aging report page and the pages it opens for one row. Initialize
 * reads the cutoff date from the page params into the label and into enddt. It also hides the
 * print, detail and account-check controls that the user's detail powers do not grant. The detail
 * and check-account buttons both go through LoadReportDetail, which builds a query for the
 * selected row running from the current period start up to enddt, then opens one of two pages. The
 * condition button opens a query dialog whose result replaces enddt and reopens this report, and
 * enddt is also written into the printed header.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeClient.CAManage.Report
{
    [ClientAction("CAManage.Report.AccountYearAnalysisAction")]
    public class AccountYearAnalysisAction : BaseReportAction<AccountYearAnalysisForm, AccountYearAnalysisServiceProxy>
    {
        /// <summary>
        /// Holds whether the user has the check-account power. It is set in Initialize and passed
        /// to the opened pages as DuiZhang.
        /// </summary>
        private bool isduizhang = true;

        /// <summary>
        /// Holds the cutoff date as the first ten characters of EndDate. The drill-down query, the
        /// print header and the query dialog callback all share it.
        /// </summary>
        private string enddt;

        public AccountYearAnalysisAction(AccountYearAnalysisForm form)
            : base(form)
        {
        }

        public AccountYearAnalysisAction()
        {
        }

        protected override AccountYearAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<AccountYearAnalysisForm>("CAManage/Report/AccountYearAnalysis.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Only the first ten characters of EndDate are kept, both for the label and for enddt.
            // An EndDate shorter than ten characters makes Substring throw.
            this.Form.lblCondition.Text = string.Format("截止日期:{0}", this.PageParams.Clone().GetValue<string>("EndDate").Substring(0, 10));
            enddt = PageParams.Clone().GetValue<string>("EndDate").Substring(0, 10);

            // The print power governs the print button, grid export and report distribution
            // together.
            this.Form.btnPrint.IsVisible = this.powerDetail.Detail[FuncDetailPowers.fd_print];
            this.Form.grid.AllowExport = this.powerDetail.Detail[FuncDetailPowers.fd_print];
            this.Form.grid.AllowDistributingReport = this.powerDetail.Detail[FuncDetailPowers.fd_print];
            this.Form.btnDetailView.IsVisible = this.powerDetail.Detail[FuncDetailPowers.fd_looksub];
            this.Form.btnCheckAccount.IsVisible = this.powerDetail.Detail[FuncDetailPowers.fd_checkaccount];
            // The same check-account power decides both the button's visibility and the DuiZhang
            // flag sent to the opened pages.
            this.isduizhang = this.powerDetail.Detail[FuncDetailPowers.fd_checkaccount];
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");


        }
        /// <summary>
        /// The detail and check-account handlers differ only in the flag. That flag picks the
        /// target page and is also passed as CheckAccount.
        /// </summary>
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            this.LoadReportDetail(false);
        }

        internal void btnCheckAccountClick(object sender, EventArgs e)
        {
            this.LoadReportDetail(true);
        }

        private void LoadReportDetail(bool checkAccount)
        {
            // Nothing opens without a selected row, or when that row has no usercode value.
            if (this.Form.grid.SelectedRowData == null)
                return;
            if (this.Form.grid.SelectedRowData != null)
            {
                if (this.Form.grid.SelectedRowData["usercode"] == null)
                    return;
            }
            TBasicParams queryParams = new TBasicParams();
            // The range starts at the current period start returned by the service. If that start
            // is after enddt, it is moved to enddt, so the range is never inverted and becomes a
            // single day ending at the cutoff.
            queryParams.BeginDate = this.Service.CurrJxcPeriodToStartDate();
            queryParams.EndDate = this.enddt;
            if (Convert.ToDateTime(queryParams.BeginDate) > Convert.ToDateTime(queryParams.EndDate))
                queryParams.BeginDate = queryParams.EndDate;

            // Two date fields carry the range, date1 for the start and date2 for the end, each
            // holding the date as both display text and value.
            QueryFields qfield = new QueryFields();
            qfield.baseType = BasicType.dateTime;
            qfield.label = "开始日期";
            qfield.labelQueryType = LabelQueryType.date1;
            qfield.text = queryParams.BeginDate.ToString();
            qfield.value = queryParams.BeginDate;
            queryParams.queryFields.Add(qfield);

            qfield = new QueryFields();
            qfield.baseType = BasicType.dateTime;
            qfield.label = "结束日期";
            qfield.labelQueryType = LabelQueryType.date2;
            qfield.text = queryParams.EndDate.ToString();
            qfield.value = queryParams.EndDate;
            queryParams.queryFields.Add(qfield);

            qfield = new QueryFields();
            // Adds or updates the branch-type field with the selected row's btypeid and fullname
            // under the label 结算单位. The query string on the next line is built from all fields,
            // this one included.
            qfield = this.SetLabelQuerySelf(queryParams, BasicType.branch, this.Form.grid.SelectedRowData.GetValue<string>("btypeid", ""), this.Form.grid.SelectedRowData.GetValue<string>("fullname", ""), "结算单位");
            queryParams.QueryParamStr = CommonFunc.GetQueryCond(queryParams.queryFields);
            IHashObject pageParams = queryParams.ToHash();
            // These are fixed flags for the opened page. CTypeId repeats the row's btypeid, and
            // CheckAccount tells the target page which mode was requested.
            pageParams["cMode"] = "C";
            pageParams["LMode"] = 1;
            pageParams["CTypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("btypeid");
            pageParams["DuiZhang"] = isduizhang;
            pageParams["IsZL"] = true;  //账龄分析特有属性
            pageParams["IncludeCash"] = 1;
            pageParams["IncludePre"] = 1;
            pageParams["IncludeARAP"] = 1;
            pageParams["CheckAccount"] = checkAccount;
            pageParams["powerdetail"] = this.PageParams.GetValue<string>("powerdetail", "");
            string formName = string.Empty;
            // False opens CTypeComeAndGoDetail and true opens CTypeComeAndGoCheckAccount, both
            // under the IndustryTrade CAManage/Report path.
            if (!checkAccount)
                formName = "CTypeComeAndGoDetail";
            else
                formName = "CTypeComeAndGoCheckAccount";
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/{1}.gaml", "IndustryTrade", formName), pageParams);
        }

        internal void DoQueryConditonClick(object sender, EventArgs e)
        {
            IHashObject queryPam = new HashObject();
            // The dialog receives the current EndDate and btypeidlist from the form's query
            // params, plus IsAR set to 1.
            var query = new AcountAnalysisQueryAction();
            query.PageParams["EndDate"] = (this.Form.queryParams.Value as HashObject).GetValue<string>("EndDate");
            query.PageParams["btypeidlist"] = ((IHashObject)this.Form.queryParams.Value).GetValue<string>("btypeidlist");
            query.PageParams["IsAR"] = 1;
            query.ExecuteModal();
            // On OK, the dialog's returnvalue hash becomes the new page params. The label and
            // enddt take its date, and powerdetail is copied over so the reopened page keeps the
            // same powers. This form then closes before the report page is shown again with those
            // params.
            query.Form.Ok += (sender1, e1) =>
            {
                queryPam = (IHashObject)query.Form.FindControl<HiddenField>("returnvalue").Value;
                this.Form.lblCondition.Text = string.Format("截止日期:{0}", queryPam.GetValue<string>("EndDate").Substring(0, 10));
                this.enddt = queryPam.GetValue<string>("EndDate").Substring(0, 10);
                queryPam["powerdetail"] = this.PageParams.GetValue<string>("powerdetail", "");
                this.Form.Close();
                PageManager.ShowPage(string.Format("{0}/CAManage/Report/AccountYearAnalysis.gaml", "IndustryTrade"), queryPam);
            };
        }


        internal void BtnRefreshData(object sender, EventArgs e)
        {
            this.BeforeResfreshClick();
            this.RefreshGridData();
            // The label is rebuilt from the page params' EndDate, not from enddt.
            this.Form.lblCondition.Text = string.Format("截止日期:{0}", this.PageParams.Clone().GetValue<string>("EndDate").Substring(0, 10));
        }


        internal void DoRowDblClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finds the first query field whose baseType matches and overwrites its text and value,
        /// returning that field. With no match, it appends a new normal field with the given label
        /// and returns it. A null list is replaced by an empty one first. Example: a list already
        /// holding a branch field gets that field updated instead of gaining a second one.
        /// </summary>
        protected virtual QueryFields SetLabelQuerySelf(TBasicParams basParams, BasicType baseType, string typeId, string fullName, string label)
        {
            bool Contains = false;
            QueryFields qf = new QueryFields();
            if (basParams.queryFields == null)
                basParams.queryFields = new System.Collections.Generic.List<QueryFields>();
            for (int i = 0; i < basParams.queryFields.Count; i++)//已经存在，则更新 
            {
                if (basParams.queryFields[i].baseType == baseType)
                {
                    basParams.queryFields[i].text = fullName;
                    basParams.queryFields[i].value = typeId;                                        
                    Contains = true;
                    return basParams.queryFields[i];
                }
            }
            if (!Contains)//不存在就增加一个 
            {
                qf.label = label;
                qf.text = fullName;
                qf.value = typeId;
                qf.labelQueryType = LabelQueryType.normal;
                qf.baseType = baseType;
                basParams.queryFields.Add(qf);
            }
            return qf;
        }

        internal void OnConfigResetted(object sender, EventArgs e)
        {
            IHashObject obj = (IHashObject)this.Form.queryParams.Value;
            // Columns title1 to title8 take their captions from the same-numbered keys of the
            // query params, so all eight columns are expected to exist. The pager then reloads
            // with those same params.
            for (int i = 1; i <= 8; i++)
            {
                this.Form.grid.FindColumn("title" + i).Caption = obj.GetValue<string>("title" + i);
            }
            this.Form.grid.Pager.Refresh(obj);
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/应收账款账龄分析", false);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The common print data is loaded first, then three header fields are added. Each
            // field's name serves as both its dataField and its MasterData key.
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
            var columns = new MasterFieldData();
            columns.name = "开始日期";
            columns.dataField = columns.name;
            // The begin and end dates come from the page params and default to empty. The cutoff
            // field uses enddt, which the query dialog may have changed.
            columns.value = PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(columns);
            e.MasterData.Add(columns.name, columns.value);

            columns = new MasterFieldData();
            columns.name = "结束日期";
            columns.dataField = columns.name;
            columns.value = PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(columns);
            e.MasterData.Add(columns.name, columns.value);

            columns = new MasterFieldData();
            columns.name = "截止日期";
            columns.dataField = columns.name;
            columns.value = this.enddt;
            e.MasterFields.Add(columns);
            e.MasterData.Add(columns.name, columns.value);
        }

    }
}
