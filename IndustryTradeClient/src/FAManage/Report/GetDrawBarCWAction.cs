/*
 * Shows one account's amounts per period in a grid and can open a bar chart of them. Initialize
 * reads the account name, period list, account id, hotel id, period range and currency id from the
 * page parameters. It then builds one numeric column per period and loads the grid from the
 * service. The periodList field is shared by column building, the print header and DrawBarClick,
 * so Initialize must run before them.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    public class GetDrawBarCWAction : FAManageAction<GetDrawBarCWForm, GetDrawBarCWServiceProxy>
    {
        /// <summary>
        /// This field is assigned in Initialize and is null until then. CreateColumn,
        /// LoadPrintMasterData and DrawBarClick all read it.
        /// </summary>
        private List<int> periodList;
        public override void Initialize()
        {
            base.Initialize();
            string acctName = PageParams.GetValue<string>("FullName");
            Form.lblCondition.Text = "会计科目:" + acctName;
            // This must be assigned before CreateColumn, which loops over it.
            periodList = PageParams.GetValue<List<int>>("PeriodList");
            CreateColumn();

            string atypeId =  PageParams.GetValue<string>("AtypeId");

            // The ii_Account parameter is read as a string and converted to an int id.
            int hotelID = AppUtils.ToInt32(PageParams.GetValue<string>("ii_Account"));

            int startPeriod = PageParams.GetValue<int>("StartPeriod");
            int endPeriod = PageParams.GetValue<int>("EndPeriod");
            int foreignId = PageParams.GetValue<int>("ForeignId");

            // Rows returned by the service fill the columns through their "item" and "total" +
            // period fields.
            Form.MainGrid.DataSource = Service.GetGridData(atypeId, hotelID, startPeriod, endPeriod, foreignId);
        }

        private void CreateColumn()
        {
            // Clearing first keeps repeated calls from adding duplicate columns.
            Form.MainGrid.Columns.Clear();
            TextColumn item = new TextColumn();
            item.DataField = "item";
            item.Caption = "项目";
            item.IsVisible = true;
            item.IsReadOnly = true;
            item.ReportVisible = true;
            item.ReportField = "项目";
            item.AllowHide = true;
            Form.MainGrid.Columns.Add(item);

            for (int i = 0; i < periodList.Count; i++)
            {
                XWNumberColumn nb = new XWNumberColumn();
                // Each period maps to its own field, so period 1203 binds to "total1203".
                nb.DataField = "total" + periodList[i].ToString();
                nb.Caption = CommonFunc.FormatSimplePeriod( periodList[i]);
                nb.IsVisible = true;
                nb.IsReadOnly = true;
                nb.ReportVisible = true;
                nb.ReportField = nb.Caption;
                nb.AllowHide = true;
                nb.DecimalDigits = 2;
                // Values are shown with two decimals, and zero is shown as an empty cell.
                nb.DisplayEmptyForZero = true;

                Form.MainGrid.Columns.Add(nb);
            }
        }

        /// <summary>
        /// Adds the print header data. Each period gets one field whose name, data field and value
        /// are all the formatted period text. A final "会计科目" field carries the FullName parameter.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //打印头上面的主数据
            PrintCommon.LoadPrintMasterData(ref e);
            for (int i = 0; i < periodList.Count; i++)
            {
                MasterFieldData item = new MasterFieldData();
                item.name = CommonFunc.FormatSimplePeriod(periodList[i]);
                item.dataField = item.name;
                item.value = item.name;
                e.MasterFields.Add(item);
                // MasterData is keyed by the same name as the field entry, so each header field
                // finds its value.
                e.MasterData[item.name] = item.value;
            }

            MasterFieldData subjectField = new MasterFieldData();
            subjectField.name = "会计科目";
            subjectField.dataField = subjectField.name;
            subjectField.value = PageParams.GetValue<string>("FullName");
            e.MasterFields.Add(subjectField);
            e.MasterData[subjectField.name] = subjectField.value;
        }

        internal void DrawBarClick(object sender, EventArgs e)
        {
            IHashObject queryParams = new HashObject();
            // The grid's current data source and the period list are passed to the DrawBar page,
            // which is shown modally under the "IndustryTrade" path prefix.
            queryParams["list"] = Form.MainGrid.DataSource;
            queryParams["PeriodList"] = periodList;
            PageManager.ShowModal(string.Format("{0}/FAManage/Report/DrawBar.gaml", "IndustryTrade"), queryParams);
 
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();   //关闭窗口
        }

        public GetDrawBarCWAction(GetDrawBarCWForm form) : base(form) { }

        public GetDrawBarCWAction() { }

        protected override GetDrawBarCWForm CreateForm()
        {
            return GamlReader.LoadForm<GetDrawBarCWForm>("FAManage/Report/GetDrawBarCW.gaml");
        }
    }

}
