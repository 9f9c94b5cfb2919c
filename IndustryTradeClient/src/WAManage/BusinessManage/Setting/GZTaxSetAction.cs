/*
 * Payroll tax settings page: a grid with one row per salary item, holding an id and a tax flag.
 * Edits to the grid mark the page as modified. Saving sends every row to the service, one
 * UpdateSalaryItemTax call per row. Closing asks first whether unsaved edits should be kept. The
 * class also acts as a print interceptor: it loads master data, then detail data in the format the
 * report sender uses, then prints. Other buttons open the personal tax and tax rate group dialogs
 * modally.
 */
using System;
using System.Windows;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Common;
using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
	public class GZTaxSetAction : PageAction<GZTaxSetForm,GZTaxSetServiceProxy>,ClientCommonLibrary.Common.IPrintReportInterceptor
	{
        /// <summary>
        /// 页面加载
        /// </summary>
		public override void Initialize()
		{
			base.Initialize();
            #region GZSetting.gaml

            // Caps the grid at the rows it holds after base initialization.
            Form.grid.MaxRowCount = Form.grid.RowCount;
            #endregion
		}
		/// <summary>
        /// 加载主报表打印数据，待被重写扩展
        /// </summary>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData<GZTaxSetServiceProxy>(ref e);
        }
        /// <summary>
        /// 加载子报表打印数据（帧格式报表），待被重写扩展
        /// </summary>
        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData<GZTaxSetServiceProxy>(ref e);
        }
        /// <summary>
        /// 加载子报表打印数据（Cell格式报表），待被重写扩展
        /// </summary>
        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData<GZTaxSetServiceProxy>(ref e);
        }
        /// <summary>
        /// Order matters here. Master data is loaded first, then detail data in the format the
        /// sender uses, and only then does e.DoReport run. Each loader receives e by ref and may
        /// replace it, so later steps use whatever e they leave behind.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);

            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);

            e.DoReport();
        }

        public virtual void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e) { }

        /// <summary>
        /// 个人所得税设置
        /// </summary>
        internal void BtnTaxSetClick(object sender, EventArgs e)
        {
            var action = new GZPersonTaxCalcAction();
            action.ExecuteModal();
        }
        /// <summary>
        /// 保存按钮
        /// </summary>
        internal void BtnSaveClick(object sender, EventArgs e)
        {
            SaveData(false);
            // Cleared straight after SaveData returns, without waiting for the success message to
            // be dismissed.
            bModified = false;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 关闭之前
        /// </summary>
        internal void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is always cancelled at first. When there are edits, the close is redone from
            // the question's callback, because the answer arrives only after this handler has
            // returned.
            e.Cancel = true;
            if (bModified)
            {
                var msg = "数据已改动，是否保存？";
                var btns = new string[] { "  是  ", "  否  ", " 取消 " };
                MessageBox.Ask(msg, btns, (res) =>
                {
                    switch (res)
                    {
                        case 0:
                            SaveData(true);
                            break;
                        case 1:
                            // Cleared before Close(true), so the handler lets the close through if
                            // it runs again. Choosing Cancel (2) leaves the page open with its
                            // edits.
                            bModified = false;
                            Form.Close(true);
                            break;
                        case 2:
                            break;
                    }
                });
            }
            else
                e.Cancel = false;
        }

        /// <summary>
        /// Set by any grid change and cleared by Save or by choosing "否" on close.
        /// </summary>
        private bool bModified = false;

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="close">是否关闭</param>
        private void SaveData(bool close)
        {
            // Every row is sent, whether or not it changed. The tax value is read as an int here.
            for (int i = 0; i < Form.grid.DataSource.Count; i++)
            {
                HashObject row = Form.grid.DataSource[i] as HashObject;
                int id = row.GetValue<int>("id");
                int tax = row.GetValue<int>("tax");
                Service.UpdateSalaryItemTax(id,tax);
            }
            MessageBox.Show("个人所得税设置保存成功。", () =>
            {
                if (close)   
                    Form.Close(true);
            });
        }

        /// <summary>
        /// Set to false only just before the code reverts a change itself. The change event that
        /// follows then skips the warning, and that pass sets the flag back to true.
        /// </summary>
        private bool isNeedTaxChange = true;

        /// <summary>
        /// 帮助按钮
        /// </summary>
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("工资管理/工资设置", false);
        }

        /// <summary>
        /// 税率级数组设置
        /// </summary>
        internal void BtnPeriodTaxClick(object sender, EventArgs e)
        {
            var action = new GZPeriodTaxRateGroupSetAction();
            action.ExecuteModal();
        }

        /// <summary>
        /// 网格修改
        /// </summary>
        internal void OnGridChange(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            IHashObject rowData = Form.grid.SelectedRowData;

            int id = rowData.GetValue<int>("id");
            // The service check runs only when the flag is set, so the reverted value does not
            // prompt a second question.
            if (isNeedTaxChange && Service.CheckHasSalaryData(id))
            {
                string msg = "该项目已经存在工资数据，修改个人所得税设置可能会造成现有数据显示不准确。是否继续？";
                string[] Buttons = new string[] { "  是  ", "  否  " };
                MessageBox.Ask(msg, Buttons, (result) =>
                {
                    // Answer 1 is the "否" button. The tax flag is turned back to its old value and
                    // written into the selected row.
                    if (result == 1)
                    {
                        isNeedTaxChange = false;
                        rowData["tax"] = !rowData.GetValue<bool>("tax");
                        Form.grid.ModifySelectedRowData(rowData);
                    }
                });
            }
            else
            {
                isNeedTaxChange = true;
            }
                
            // Set before the user answers, and set even when the change is later reverted.
            bModified = true;
        }

		public GZTaxSetAction(GZTaxSetForm form) : base(form) { }
		public GZTaxSetAction() { }
		protected override GZTaxSetForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZTaxSetForm>("WAManage/BusinessManage/Setting/GZTaxSet.gaml");
		}
	}
}
