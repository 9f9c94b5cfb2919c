/*
 * Shows a voucher audit query: a main grid of vouchers and, for the selected row, a grid of audit
 * levels and a grid of audit details fetched from the service. Initialize makes the two lower
 * grids share the main grid's export and distribution permissions. The query button edits a clone
 * of the query parameters in a condition box and copies them back only once it settles, then the
 * base class reruns the query. Filter, locate and refresh are pointed at the main grid, and
 * printing adds the begin and end dates as master fields.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using Carpa.Collections;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.CommonBox;
    using CommonClient.Report;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeServer.ReportManage.Report.Proxy;
    using System;
    using System.Runtime.CompilerServices;

    public class MulAuditQueryAction : DetailReportParentAction<MulAuditQueryForm, MulAuditQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Copies the main grid's flags so that all three grids allow or forbid export and
            // report distribution together.
            bool allowExport = base.Form.grid.AllowExport;
            base.Form.LevealGrid.AllowExport = base.Form.DetailGrid.AllowExport = allowExport;
            bool allowDistributingReport = base.Form.grid.AllowDistributingReport;
            base.Form.LevealGrid.AllowDistributingReport = base.Form.DetailGrid.AllowDistributingReport = allowDistributingReport;
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.MulAuditCondition();
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            // The box edits a clone, so queryParams only changes once OnSettled copies values
            // back. FirstQuery and ModuleName are set on the clone alone.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.PageParams["ModuleName"] = "单据审核查询";
            queryForm.Form.ShowModal();
            // On settle, BeforeQueryFormOk runs first, then each key from the box overwrites
            // queryParams. Only after that are the basic parameters rebuilt and the query rerun.
            queryForm.OnSettled += () => 
            {
                base.BeforeQueryFormOk();
                foreach (string str in queryForm.Form.PageParams.Keys)
                {
                    queryParams[str] = queryForm.Form.PageParams[str];
                }
                base.SetBasicParams();
                base.AfterQueryConditonClick();
            };
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Each date is added twice: as a master field whose name doubles as its dataField, and
            // as a MasterData entry keyed by that name. A missing date becomes an empty string.
            MasterFieldData item = new MasterFieldData {
                name = "开始日期"
            };
            item.dataField = item.name;
            item.value = base.PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(item);
            e.MasterData.Add(item.name, item.value);
            item = new MasterFieldData {
                name = "结束日期"
            };
            item.dataField = item.name;
            item.value = base.PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(item);
            e.MasterData.Add(item.name, item.value);
        }

        internal void OnGridSelectionChanged(object sender, EventArgs e)
        {
            IHashObject selectedRowData = base.Form.grid.SelectedRowData;
            // A null selection or a missing key gives an empty string, which clears both lower
            // grids instead of calling the service.
            string vchcode = (selectedRowData != null) && selectedRowData.ContainsKey("vchcode") ? selectedRowData["vchcode"].ToString() : string.Empty;
            string vchtype = (selectedRowData != null) && selectedRowData.ContainsKey("vchtype") ? selectedRowData["vchtype"].ToString() : string.Empty;
            IHashObject hash2 = new HashObject();
            hash2["nVchcode"] = vchcode;
            hash2["nVchtype"] = vchtype;
            if ((vchcode == string.Empty) || (vchtype == string.Empty))
            {
                base.Form.DetailGrid.DataSource = null;
                base.Form.LevealGrid.DataSource = null;
            }
            else
            {
                // Both values must parse as integers here, or int.Parse throws. The level call
                // takes type before code, while the detail call passes them as strings under
                // nVchcode and nVchtype; each callback replaces its grid's data source with the
                // result.
                base.Service.GetAuditLeveal(int.Parse(vchtype), int.Parse(vchcode), result => base.Form.LevealGrid.DataSource = result);
                base.Service.GetAuditDetail(hash2, result => base.Form.DetailGrid.DataSource = result);
            }
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/单据审核查询", false);
        }

        internal override void DoFilterClick(object sender, EventArgs e)
        {
            // Does nothing while the detail grid has focus. Otherwise the main grid is made the
            // active grid, so the base filter works on it.
            if (base.Form.FocusedControl != base.Form.DetailGrid)
            {
                mGridOperation.SetActiveGrid(base.Form.grid);
                base.DoFilterClick(sender, e);
            }
        }

        internal override void DoLocateClick(object sender, EventArgs e)
        {
            // Uses the same focus rule as filtering: ignored on the detail grid, otherwise aimed
            // at the main grid.
            if (base.Form.FocusedControl != base.Form.DetailGrid)
            {
                mGridOperation.SetActiveGrid(base.Form.grid);
                base.DoLocateClick(sender, e);
            }
        }

        internal override void DoGridRefresh(object sender, EventArgs e)
        {
            // Refresh always targets the main grid, whichever control has focus.
            mGridOperation.SetActiveGrid(base.Form.grid);
            base.DoGridRefresh(sender, e);
        }

        public MulAuditQueryAction(MulAuditQueryForm form) : base(form)
        {
        }

        public MulAuditQueryAction()
        {
        }

        protected override MulAuditQueryForm CreateForm()
        {
            // Loads the form from its GAML layout, which must provide grid, LevealGrid and
            // DetailGrid.
            return GamlReader.LoadForm<MulAuditQueryForm>("ReportManage/Report/MulAuditQuery.gaml");
        }
    }
}
