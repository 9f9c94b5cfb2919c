/*
 * Shows a department pay-item report for one fiscal year. GetQueryCondition copies the department
 * id and the year from queryParams into basicParams before the shared condition is built.
 * RefreshGridData loads rows asynchronously, then resyncs the department selector to the queried
 * id before AfterRefreshGridData runs. Choosing a department writes the id into both PageParams
 * and queryParams and reloads the grid. Each grid bind starts an async headcount lookup, and the
 * label it fills becomes the printed headcount field.
 */
namespace IndustryTradeClient.WAManage.Report
{
    using System;
    using System.Collections.Generic;
    using Carpa.Collections;
    using Carpa.Net;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Common;
    using CommonClient.Common;
    using CommonClient.Report;
    using IndustryTradeServer.WAManage.Report.Proxy;

    public class GZDepartmentPayItemAction : BaseReportAction<GZDepartmentPayItemForm, GZDepartmentPayItemServiceProxy>, IPrintReportInterceptor
    {
        public override void Initialize()
        {
            base.Initialize();

            // Posted through the dispatcher so the selector is filled after the current work
            // finishes, not in the middle of base initialization.
            Form.Dispatcher.BeginInvoke(delegate {
                Form.txtDType.Value = PageParams["DTypeId"];
                Form.txtDType.Text = Convert.ToString(ServerContext["DFullName"]);
            });
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            MasterFieldData mfd = new MasterFieldData();
            mfd.name = "人数";
            mfd.dataField = mfd.name;
            // Copies whatever the label shows at print time, so the value comes from the latest
            // headcount lookup that has finished in DoAfterGridBind.
            mfd.value = Form.lblPeopleCount.Text;
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            mfd = new MasterFieldData();
            mfd.name = "会计年度1";
            mfd.dataField = mfd.name;
            // The year is read as an int and printed as text; for example, 2023 becomes "2023".
            // The same key fills lblYear after the query dialog.
            mfd.value = queryParams.GetValue<int>("SelectIndex2").ToString();
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            // Removes the first master field with this name, if there is one. The loop breaks
            // straight after the removal, so enumeration never continues over the changed
            // collection.
            foreach (MasterFieldData item in e.MasterFields)
            {
                if (item.name == "部    门")
                {
                    e.MasterFields.Remove(item);
                    break;
                }
            }
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            basicParams.DTypeId = queryParams.GetValue<string>("DTypeId");
            basicParams.SelectIndex2 = queryParams.GetValue<int>("SelectIndex2");
            return queryCondition.DepartmentSalaryItemQueryCondition();
        }

        protected override void AfterQueryConditonClick()
        {
            base.AfterQueryConditonClick();
            Form.lblYear.Text = queryParams.GetValue<string>("SelectIndex2");
        }

        protected override void RefreshGridData()
        {
            ShowQueryParamStr(basicParams.QueryParamStr);
            Service.GetGridData(queryParams, delegate(System.Collections.IList result) {
                Form.grid.DataSource = result;
                Form.txtDType.Value = queryParams.GetValue<string>("DTypeId");
                // The name is looked up from the same queried id, so the selector text always
                // matches the rows on screen.
                Form.txtDType.Text = Service.GetDtypeFullName(queryParams.GetValue<string>("DTypeId"));
                AfterRefreshGridData();                
            });            
        }

        internal void DoAfterGridBind(object sender, EventArgs e)
        {
            // Headcount uses the query's "DTypeId", so it follows the department actually queried.
            Service.GetDepartmentPeopleCount(queryParams.GetValue<string>("DTypeId"), count => {
                Form.lblPeopleCount.Text = count.ToString();
            });
        }

        internal void DoDtypeSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Writing to both dictionaries keeps later refreshes on the chosen department. This
            // reload only rebinds the grid: it neither rewrites the selector nor calls
            // AfterRefreshGridData.
            PageParams["DTypeId"] = queryParams["DTypeId"] = Form.txtDType.Value.ToString().Trim();
            Service.GetGridData(queryParams, delegate(System.Collections.IList result) { Form.grid.DataSource = result; });
        }

        internal void DoDtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Lets the selector offer departments, employees, or no selection.
            e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Department, BaseSelectOption.Employee, BaseSelectOption.None };
        }

        public GZDepartmentPayItemAction(GZDepartmentPayItemForm form)
            : base(form)
        {
        }

        public GZDepartmentPayItemAction()
        {
        }

        protected override GZDepartmentPayItemForm CreateForm()
        {
            return GamlReader.LoadForm<GZDepartmentPayItemForm>("WAManage/Report/GZDepartmentPayItem.gaml");
        }
    }
}
