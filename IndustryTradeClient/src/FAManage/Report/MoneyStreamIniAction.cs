/*
 * Backs a cash-flow opening-data form whose state is the month combo box and the grid. Initialize
 * turns on grid sorting and selects the last month entry. Changing the month asks the service for
 * that month's rows, and the grid is refreshed inside the success callback. Editing a row's total
 * first checks the system value "iniover". It then sends the row id, month and total to the
 * service and writes the row back into the grid.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;

using Carpa.Collections;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Carpa.Net;

using IndustryTradeClient.FAManage.Report;
using IndustryTradeClient.FAManage.Common;

using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.Report.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class MoneyStreamIniAction : FAManageAction<MoneyStreamIniForm, MoneyStreamIniServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Form.grid.AllowSort = true;
            // ItemCount - 1 selects the last entry, so a list of 12 months opens on index 11.
            Form.cbxMonth.SelectedIndex = Form.cbxMonth.ItemCount - 1;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void DoMonthChange(object sender, EventArgs e)
        {
            int iMonth = AppUtils.ToInt32(Form.cbxMonth.Value);
            // The grid is refreshed only inside this success callback, so the rows shown always
            // come from the month that was requested.
            Service.LoadGridData(iMonth, new WebServiceSucceedEventHandler<System.Collections.IList>((System.Collections.IList list) =>
            {
                Form.grid.Refresh(list);
            }));
        }

        // 改动现金流量类型
        internal void ChangeToTotal(object sender, ColumnChangeEventArgs e)
        {
            // Saving is refused with a message unless the system value "iniover" is exactly "1".
            if (Service.GetSysValue("iniover") != "1")
            {
                UIUtils.ShowMessage("系统未期初结账，不能保存现金流量数据。");
                return;
            }
            HashObject rowData = Form.grid.SelectedRowData as HashObject;
            int iId = rowData.GetValue<int>("id");
            int iMonth = AppUtils.ToInt32(Form.cbxMonth.Value);
            // The edited total is read as a double even though the variable is named iType. It is
            // passed with the selected month and row id.
            double iType = rowData.GetValue<double>("total");
            Service.UpdateMoneyStreamType(true, iId, iMonth, iType);
            // The edited row data is written back into the grid's selected row after the update
            // call.
            Form.grid.ModifySelectedRowData(rowData);
        }
        public MoneyStreamIniAction(MoneyStreamIniForm form) : base(form) { }

        public MoneyStreamIniAction() { }

        protected override MoneyStreamIniForm CreateForm()
        {
            return GamlReader.LoadForm<MoneyStreamIniForm>("FAManage/Report/MoneyStreamIni.gaml");
        }
    }
}
