/*
 * Shows a drill-down report grid loaded from the service by the current account id (atypeId) plus
 * the page parameters. Double-clicking a row that has children descends into it. The back button
 * climbs one level by trimming the id, and an empty id means the top level. The query-condition
 * dialog merges its parameters into PageParams, rebuilds basicParams and returns to the top level.
 * For printing, the query fields become master fields on the report.
 */
using System;
using System.Windows;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class YearFeeAction : FAManageAction<YearFeeForm,YearFeeServiceProxy>
	{
        /// <summary>
        /// An empty id means the top level. A child is reached from a row's "atypeid", and climbing
        /// back removes the last five characters.
        /// </summary>
        private string atypeId = "";
        /// <summary>
        /// Mirrors PageParams. It supplies the condition caption (QueryParamStr) and the cached
        /// query fields used for printing.
        /// </summary>
        private TBasicParams basicParams = new TBasicParams();
		public YearFeeAction(YearFeeForm form):base(form)
		{
		}
		
		public YearFeeAction()
		{
		}

		protected override YearFeeForm CreateForm()
		{
			return GamlReader.LoadForm<YearFeeForm>("FAManage/Report/YearFee.gaml");
		}
		
		public override void Initialize()
		{
			base.Initialize();
            // The print button and grid export both follow the same print right.
            Form.btnPrint.IsVisible = HasPrintRight();
            Form.grid.AllowExport = HasPrintRight();
            basicParams.FromHash(PageParams);
            // Sizes the caption to the host content width minus 100, so it is set once here and is
            // not resized later.
            Form.lblCondition.Width = System.Windows.Application.Current.Host.Content.ActualWidth - 100;
            Form.lblCondition.Text = basicParams.QueryParamStr;
            LoadDataFromDB();
            // The grid's refresh menu reloads with the current atypeId, so it keeps the current
            // drill-down level.
            Form.grid.RefreshMenuClick+=new EventHandler(DoBtnRefreshClick);
		}

        protected override bool CanPrint()
        {
            PowerDetailRelations pd = new PowerDetailRelations();
            // The permission is looked up from the page's "powerdetail" string, and dpPrint
            // decides the result.
            pd = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            return pd.Detail[FuncDetailPowers.dpPrint];
        }

        private Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.YearFeeCondition();
        }

        private void SetBasicParams()
        {
            IHashObject hashObj = PageParams.Clone();
            basicParams.FromHash(hashObj);
        }

        private bool BeforeQueryConditonClick()
        {
            bool isReady = true;
            if (PageParams != null)
            {
                // When DTypeId is "99999" the dialog is refused with a message, and the method
                // returns false.
                if (PageParams.GetValue<string>("DTypeId") == "99999")
                {
                    MessageBox.Show("在查询条件为\"其他部门\"情况下，不能在查询条件界面中选择\"其他部门\"，请从菜单中进入该模块，再改变查询条件。");
                    return false;
                }
            }
            return isReady;
        }

        private void AfterQueryConditonClick()
        {
            Form.lblCondition.Text = basicParams.QueryParamStr;
            LoadDataFromDB();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadPrintMasterData(ref e);
            // The query fields are built from the current condition only if none are cached, and
            // the result is stored for later prints.
            if (basicParams.queryFields == null || basicParams.queryFields.Count == 0)
            {
                Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
                BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
                basicParams.queryFields = queryForm.GetQueryFields();
            }
            foreach (QueryFields item in basicParams.queryFields)
            {
                // Unlabelled fields and range (between) fields are skipped.
                if (string.IsNullOrEmpty(item.label) || item.labelQueryType == LabelQueryType.ltBetween)
                    continue;
                MasterFieldData fieldMaster = new MasterFieldData();
                // The "会计年度" label is stored under the name "会计年度1", and every other label is used
                // as it stands.
                fieldMaster.name = (item.label == "会计年度") ? "会计年度1" : item.label;
                fieldMaster.dataField = fieldMaster.name;
                fieldMaster.value = item.text;
                e.MasterFields.Add(fieldMaster);
                // Each field is added to MasterFields and also to MasterData under the same name.
                e.MasterData[fieldMaster.name] = fieldMaster.value;
            }
        }

        private void LoadDataFromDB()
        {

            Form.grid.DataSource = Service.GetGridData(atypeId, PageParams);
            // The back button is enabled only below the top level, which excludes "" and "00000".
            Form.btnPre.IsEnabled = ((!atypeId.Equals("")) && (!atypeId.Equals("00000")));

        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnHelpClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/年度损益统计", false);
        }

        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            if (!BeforeQueryConditonClick())
            {
                return;
            }
            Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            // On OK, every key is copied into PageParams and basicParams is rebuilt. The
            // drill-down then returns to the top and the data reloads.
            queryForm.Form.Ok += (sender1, e1) =>
            {
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    PageParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                atypeId = "";
                AfterQueryConditonClick();
            };
        }

        internal void DoBtnRefreshClick(object sender, System.EventArgs e)
        {
            LoadDataFromDB();
        }

        internal void OnRowDblClick(object sender, System.EventArgs e)
        {
            IHashObject hashRow = Form.grid.SelectedRowData;
            // Only rows with a positive "sonnum" (rows with children) drill down.
            if (hashRow == null||hashRow.GetValue<int>("sonnum")<=0) return;
            atypeId = hashRow.GetValue<string>("atypeid");
            LoadDataFromDB();
        }
        internal void DobtnPreCLick(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(atypeId)||atypeId.Equals("00000")) return;
            // An id of 10 or fewer characters returns to the top level. A 15-character id keeps
            // its first 10.
            if (atypeId.Length <= 10)
            {
                atypeId = "";
                LoadDataFromDB();
                return;
            }
            atypeId = atypeId.Substring(0, atypeId.Length - 5);
            LoadDataFromDB();
        }
        internal void gridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            string type = (e.RowData as HashObject).GetValue<string>("atypeid").ToLower();
            // Rows whose atypeid is 99991, 99992 or 99993 get a light-blue background.
            if (type.Equals("99991") || type.Equals("99992") || type.Equals("99993"))
                e.BackColor = "#ADD8E6";
        }
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            if (e.RowData != null && (e.RowData as IHashObject).GetValue<int>("sonnum") > 0)
                e.RowNo = string.Format("{0}*", e.RowNo);
        }
    }
}
