/*
 * Grid for entering each fixed asset's workload for the period. Each edit is range-checked when
 * the cell loses focus and marks the page as changed. Closing a changed page asks whether to save.
 * A yes walks the rows one at a time through SaveRow, which ends the form with DoOk after the last
 * row. Rows that the service reports as depreciated ask for confirmation and are skipped.
 */
using System;
using System.Windows;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.PAManage.BusinessManage;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.PAManage.BusinessManage
{
	public class WorkTimeInputAction:FixedAssetBase<WorkTimeInputForm,WorkTimeInputServiceProxy>
    {
        /// <summary>
        /// Set by every edit. DoCl reads it to decide whether closing needs a prompt.
        /// </summary>
        private bool isChanged = false;
		public WorkTimeInputAction(WorkTimeInputForm form):base(form)
		{
		}

        public WorkTimeInputAction()
		{
		}

		protected override WorkTimeInputForm CreateForm()
		{
			return GamlReader.LoadForm<WorkTimeInputForm>("PAManage/BusinessManage/WorkTimeInput.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
		}

        internal void DoCl(object sender, EventArgs e)
        {
            // An unchanged page closes at once. Otherwise a yes saves every row, and a no cancels
            // the form.
            if (isChanged == false)
            {
                Form.Close();
                return;
            }
            MessageBox.Confirm("你要保存当前已修改数据吗？", result =>
            {
                if (result == true)
                {
                    SaveRow(0);
                    // If the user later stops at a depreciated row, the dialog callback sets
                    // isChanged back to true.
                    isChanged = false;
                }
                else
                {
                    Form.DoCancel();
                }
            });
        }

        private delegate void afterSave();
        /// <summary>
        /// Recursive walk starting at row i. Past the last row it calls DoOk. A depreciated row is
        /// not saved: "是" moves on to the next row, and "否" stops with the form still open. For
        /// example, with three rows and row 2 depreciated, row 1 is saved, the user is asked about
        /// row 2, and a yes saves row 3 and then calls DoOk.
        /// </summary>
        private void SaveRow(int i)
        {
            if (i >= Form.grid.RowCount)
            {
                Form.DoOk();
                return;
            }
            int code = Form.grid.FindRowData(i).GetValue<int>("vchcode");
            int qty = Form.grid.FindRowData(i).GetValue<int>("qty");
            if (Service.CheckDep(code))
            {
                MessageBox.Ask("第"+(i+1)+"行固定资产计提折旧后，本期工作量不能被修改，是否继续？", new string[] { "是", "否" }, re =>
                {
                    if (re == 0)
                    {
                        ++i;
                        SaveRow(i);
                    }
                    else
                    {
                        isChanged = true;
                    }
                });
                // The walk continues only from the dialog callback.
                return;
            }
            SaveRowData(code, qty, i);
            ++i;
            SaveRow(i);
        }

        private void SaveRowData(int code, int qty, int i)
        {
            Service.SaveRowData(code, qty, i);
        }

        internal void Lost(object sender, EventArgs e)
        {
            DoLost();
            // The page counts as changed even when DoLost finds no selected row.
            isChanged = true;
        }
        private void DoLost()
        {
            IHashObject row = Form.grid.SelectedRowData;
            if (row == null)
            {
                return;
            }
            // A negative workload is replaced by 0 before the error is raised, so the grid already
            // holds 0 when the message shows.
            if (row.GetValue<long>("qty") < 0)
            {
                isChanged = true;
                row["qty"] = 0;
                Form.grid.ModifySelectedRowData(row);
                UIUtils.CheckError(true, "请录入正确的本期工作量。");
            }
            // The upper limit is pmonth minus amonth. For example, with 100 and 60, an entry of 50
            // is reset to 0.
            if (row.GetValue<long>("qty") > (row.GetValue<int>("pmonth") - row.GetValue<int>("amonth")))
            {
                isChanged = true;
                row["qty"] = 0;
                Form.grid.ModifySelectedRowData(row);
                UIUtils.CheckError(true, "录入的工作量不能大于工作总量与累计工作量之差。");
            }
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("固定资产/业务处理/固定资产工作量录入", false);
        }
    }
}
