/*
 * Drives the receivables ageing report page. Initialize shows the cutoff date taken from the
 * EndDate page parameter and shows or hides the print, export, detail and account-check controls
 * according to the user's function permissions. The shortened cutoff date is kept in enddt and
 * reused for the label, for the detail page and for printing. The detail-view and account-check
 * buttons share one path: it builds a date range and a settlement-unit condition for the selected
 * row and opens one of two pages. Confirming the query dialog does not refresh in place; it closes
 * the current form and shows the same report page with the dialog's returned parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using CommonClient;
using System.Data;
using System.ComponentModel;
using IndustryTradeServer.CAManage.Report.Proxy;
using CommonServer;
using System.IO.IsolatedStorage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Report;

namespace IndustryTradeClient.CAManage.Report
{
	/// <summary>
	/// 账款账龄分析
	/// </summary>
	public class PayAccYearAnalysisAction : BaseReportAction<PayAccYearAnalysisForm, PayAccYearAnalysisServiceProxy>
	{

        /// <summary>
        /// Starts as true, then Initialize overwrites it from the Duizhang permission; it is passed
        /// to the detail page as DuiZhang.
        /// </summary>
        private bool isduizhang = true;

        /// <summary>
        /// Holds the first ten characters of the end date. Initialize sets it, and so does the
        /// query dialog's Ok handler; it is used as the detail page's EndDate and as the printed
        /// 截止日期 value.
        /// </summary>
        private string enddt;

		/// <summary>
        /// 查询应收账款账龄分析报表
		/// </summary>
		/// <param name="form"></param>
        public PayAccYearAnalysisAction(PayAccYearAnalysisForm form)
			: base(form)
		{
		}

        public PayAccYearAnalysisAction()
           
        {
        }
		
		#region Base Override

        public override void Initialize()
        {
            base.Initialize();
            // Substring(0,10) keeps only the leading ten characters and throws if EndDate is
            // shorter, so EndDate must be present and at least that long.
            this.Form.lblCondition.Text = string.Format("截止日期:{0}", this.PageParams.Clone().GetValue<string>("EndDate").Substring(0,10));
            enddt = this.PageParams.Clone().GetValue<string>("EndDate").Substring(0, 10);

            // The single Print permission controls three things: the print button, grid export and
            // the report designer.
            this.Form.btnPrint.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Print];
            this.Form.grid.AllowExport = this.powerDetail.Detail[FuncDetailPowers.Print];  //导出
            this.Form.grid.AllowDistributingReport = this.powerDetail.Detail[FuncDetailPowers.Print];  //报表设计器
            this.Form.btnDetailView.IsVisible = this.powerDetail.Detail[FuncDetailPowers.RightDetail];
            this.Form.btnCheckAccount.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Duizhang];
            //是否显示对账按钮
            this.isduizhang = this.powerDetail.Detail[FuncDetailPowers.Duizhang];
        }

        #endregion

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
            // Nothing happens without a selected row, or when that row has no usercode value; such
            // rows cannot be drilled into.
            if (this.Form.grid.SelectedRowData == null) return;
            if ((this.Form.grid.SelectedRowData != null) && (this.Form.grid.SelectedRowData["usercode"] == null)) return;
            TBasicParams tParams = new TBasicParams();
            
            // The range starts at the current period's start date, fetched from the service, and
            // ends at the cutoff date.
            tParams.BeginDate = this.Service.CurrJxcPeriodToStartDate();
            
            tParams.EndDate = this.enddt;
            // If the period starts after the cutoff, BeginDate is pulled back to EndDate so the
            // range is never inverted. Both strings must parse as dates, or Convert.ToDateTime
            // throws.
            if (Convert.ToDateTime(tParams.BeginDate) > Convert.ToDateTime(tParams.EndDate))
                tParams.BeginDate = tParams.EndDate;
            // The begin and end date fields are added first, so they are in the list when the
            // condition text is built below.
            var queryFiledTmp = new QueryFields();
            queryFiledTmp.baseType = BasicType.日期;
            queryFiledTmp.label = "开始日期";
            queryFiledTmp.labelQueryType = LabelQueryType.BeginDate;
            queryFiledTmp.text = tParams.BeginDate.ToString();
            queryFiledTmp.value = tParams.BeginDate;
            tParams.queryFields.Add(queryFiledTmp);
            queryFiledTmp = new QueryFields();
            queryFiledTmp.baseType = BasicType.日期;
            queryFiledTmp.label = "结束日期";
            queryFiledTmp.labelQueryType = LabelQueryType.EndDate;
            queryFiledTmp.text = tParams.EndDate.ToString();
            queryFiledTmp.value = tParams.EndDate;
            tParams.queryFields.Add(queryFiledTmp);
            queryFiledTmp = new QueryFields();
            // Adds or updates the settlement-unit field from the row's btypeid and fullname before
            // GetQueryCond runs, so the condition string includes that unit.
            queryFiledTmp = SetLabelQuerySelf(tParams, BasicType.往来单位, this.Form.grid.SelectedRowData.GetValue<string>("btypeid", ""), this.Form.grid.SelectedRowData.GetValue<string>("fullname", ""), "结算单位");
            tParams.QueryParamStr = CommonFunc.GetQueryCond(tParams.queryFields);
            // Extra flags are written on top of the parameter hash. CheckAccount is both sent to
            // the target page and used to choose which page opens.
            var hash = tParams.ToHash();
            hash["cMode"] = "S";
            hash["LMode"] = 1;
            hash["STypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("btypeid");
            hash["DuiZhang"] = isduizhang;
            //查询明细账余额平衡
            hash["IsZL"] = true;
            hash["IncludeCash"] = 1;
            hash["IncludePre"] = 1;
            hash["IncludeARAP"] = 1;
            hash["CheckAccount"] = checkAccount;
            // powerdetail is forwarded as is, so the opened page receives the same permission
            // detail string.
            hash["powerdetail"] = this.PageParams.GetValue<string>("powerdetail", "");
            //业务往来单位往来明细表
            string formUrl = string.Empty;
            // false opens BTypeComeAndGoDetail and true opens BTypeComeAndGoCheckAccount, both
            // under IndustryTrade/CAManage/Report.
            if (!checkAccount)
                formUrl = "BTypeComeAndGoDetail";
            else
                formUrl = "BTypeComeAndGoCheckAccount";
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/{1}.gaml", "IndustryTrade", formUrl), hash);

        }

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoQueryConditonClick(object sender, EventArgs e)
        {
            //当执行查询条件操作时，也要按照查询条件进行显示
            PayAccYearAnalysisAction.QueryConditionHandler handler = new PayAccYearAnalysisAction.QueryConditionHandler();
            handler.owner = this;
            handler.queryPam = new HashObject();
            handler.query = new AcountAnalysisQueryAction();
            // Seeds the dialog with the current EndDate and btypeidlist from the form's query
            // parameters; IsAR is fixed at 0.
            handler.query.PageParams["EndDate"] = (this.Form.queryParams.Value as HashObject).GetValue<string>("EndDate");
            handler.query.PageParams["btypeidlist"] = ((IHashObject)this.Form.queryParams.Value).GetValue<string>("btypeidlist");
            handler.query.PageParams["IsAR"] = 0;
            handler.query.ExecuteModal();
            handler.query.Form.Ok += new EventHandler<CancelEventArgs>(handler.OnQueryOk);
        }

        /// <summary>
        /// 双击事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
        }

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            BeforeResfreshClick();
            RefreshGridData();
            // After the refresh, the label is rebuilt from the page's EndDate parameter.
            this.Form.lblCondition.Text = string.Format("截止日期:{0}", this.PageParams.Clone().GetValue<string>("EndDate").Substring(0, 10));
        }

        /// <summary>
        /// 设置非标准查询条件
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="typeId"></param>
        /// <param name="fullName"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        protected virtual QueryFields SetLabelQuerySelf(TBasicParams basParams,
            BasicType baseType, string typeId, string fullName, string label)
        {
            // Searches for the first field whose baseType matches. If one is found, its text and
            // value are overwritten and it is returned, and any later matches are left alone.
            // Otherwise a new MATCHVALUE field with the given label is appended and returned. For
            // example, with only the two date fields present, passing 往来单位 appends a third field
            // labelled 结算单位.
            bool tag = false;
            QueryFields queryFileds = new QueryFields();
            // A null list is replaced with an empty one so that the search and the append below
            // can run.
            if (basParams.queryFields == null) basParams.queryFields = new List<QueryFields>();
            for (int i = 0; i < basParams.queryFields.Count; i++)
            {
                if (basParams.queryFields[i].baseType == baseType)
                {
                    basParams.queryFields[i].text = fullName;
                    basParams.queryFields[i].value = typeId;
                    tag = true;
                    return basParams.queryFields[i];
                }
            }
            if (!tag)
            {
                queryFileds.label = label;
                queryFileds.text = fullName;
                queryFileds.value = typeId;
                queryFileds.labelQueryType = LabelQueryType.MATCHVALUE;
                queryFileds.baseType = baseType;
                basParams.queryFields.Add(queryFileds);
            }
            return queryFileds;
        }

        internal void OnConfigResetted(object sender, EventArgs e)
        {

            IHashObject queryCond = (IHashObject)this.Form.queryParams.Value;
            // Columns title1 to title8 take their captions from the same-named keys of the query
            // condition, so all eight columns must exist. The pager then reloads with that same
            // condition.
            for (int i = 1; i <= 8; i++)
            {
                this.Form.grid.FindColumn("title" + i).Caption = queryCond.GetValue<string>("title" + i);
            }
            this.Form.grid.Pager.Refresh(queryCond);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/应收账款账龄分析", false);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The shared master data loads first and three fields are then appended. Each field
            // uses its name as both its data field and its MasterData key.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData m = new MasterFieldData();
            m.name = "开始日期";
            m.dataField = m.name;
            m.value = this.PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(m);
            e.MasterData.Add(m.name, m.value);
            m = new MasterFieldData();
            m.name = "结束日期";
            m.dataField = m.name;
            m.value = this.PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(m);
            e.MasterData.Add(m.name, m.value); 
            m = new MasterFieldData();
            m.name = "截止日期";
            m.dataField = m.name;
            // Unlike the two fields above, 截止日期 takes its value from enddt rather than from
            // PageParams.
            m.value = this.enddt;
            e.MasterFields.Add(m);
            e.MasterData.Add(m.name, m.value); 
        }

        protected override PayAccYearAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<PayAccYearAnalysisForm>("CAManage/Report/PayAccYearAnalysis.gaml");
        }

        /// <summary>
        /// Carries the dialog, the owning action and the returned parameters from
        /// DoQueryConditonClick into the Ok callback.
        /// </summary>
        private sealed class QueryConditionHandler
        {
            public IHashObject queryPam;
            public AcountAnalysisQueryAction query;
            public PayAccYearAnalysisAction owner;

            public void OnQueryOk(object sender, CancelEventArgs e)
            {
                // The dialog's result is read from its hidden returnvalue field. It must contain
                // an EndDate of at least ten characters.
                queryPam = (IHashObject)query.Form.FindControl<HiddenField>("returnvalue").Value;
                owner.Form.lblCondition.Text = string.Format("截止日期:{0}", queryPam.GetValue<string>("EndDate").Substring(0, 10));
                owner.enddt = queryPam.GetValue<string>("EndDate").Substring(0, 10);
                queryPam["powerdetail"] = owner.PageParams.GetValue<string>("powerdetail", "");
                // The current form closes and the report page reopens with the returned parameters
                // plus powerdetail, so the new page runs Initialize against them.
                owner.Form.Close();
                PageManager.ShowPage(string.Format("{0}/CAManage/Report/PayAccYearAnalysis.gaml", "IndustryTrade"), queryPam);
            }
        }
	}
}
