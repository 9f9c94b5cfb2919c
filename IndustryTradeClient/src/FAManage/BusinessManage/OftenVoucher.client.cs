/*
 * Backs the voucher-template list page, a grid of templates with new, modify, delete, help, print
 * and close handlers. New and modify fill the shared PageParams, hand them to an
 * OftenVoucherEditAction and show its form modally; when that action raises OnSelected, the grid
 * reloads from Service.LoadDataAfterEdit. Delete gathers the ids of ticked rows, or uses the
 * current row if none is ticked, and asks for confirmation before calling Service.Delete.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
	using Galbenia.Windows.Common;
	using Galbenia.Windows.Controls;
	using IndustryTradeServer.FAManage.BusinessManage.OftenVoucherService;
	using IndustryTradeServer.FAManage.BusinessManage.OftenVoucherService.Proxy;
	using ClientCommonLibrary.Common;
	using System;

	
	public class OftenVoucherAction : PageAction<OftenVoucherForm ,OftenVoucherServiceProxy>, IPrintReportInterceptor
	{
		public override void Initialize()
		{
			base.Initialize();
		}              
        	 
		/// <summary>
		/// Counts ticked rows by testing GetRowSelected on every index from 0 to RowCount - 1; an
		/// empty grid gives 0.
		/// </summary>
		private int GetSelectedCount()
        {
            int i = 0;
            for (int j = 0; j <= Form.grid.RowCount - 1; j++)
            {
                if ((Form.grid.GetRowSelected(j))) { i++; }
            }
            return i;
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DobtnNewClick(object sender, EventArgs e)
        {
            var edit = new OftenVoucherEditAction();
            // A new template starts blank, with empty number and explain, qty 0 and id 0; edit is
            // true here, while modify passes false.
            PageParams["number"] = "";
            PageParams["qty"] = 0;
            PageParams["explain"] = "";
            PageParams["notClose"] = "0";
            PageParams["id"] = 0;
            PageParams["edit"] = true;
            PageParams["OftenVoucherIn"] = true;
            edit.PageParams = PageParams;
            edit.Form.ShowModal();
            // ret is matched against the id column; after the reload the selection moves to that
            // row, and stays put when CMFindSame returns a negative index.
            edit.OnSelected += ret =>
                {
                    Form.grid.Refresh(Service.LoadDataAfterEdit());
                    // The lookup is queued on the grid's dispatcher, so it runs later on the UI
                    // thread rather than inside this handler.
                    Form.grid.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            int index = Form.grid.CMFindSame("id", ret.ToString());

                            if (index >= 0)
                                Form.grid.SelectedRowIndex = index;
                        }));
                };
        }

        internal void DobtnModifyClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount < 1) return; 
            var edit = new OftenVoucherEditAction();
            PageParams["number"] = Form.grid.SelectedRowData.GetValue<string>("number");
            PageParams["qty"] = Form.grid.SelectedRowData.GetValue<int>("accessoryqty");
            PageParams["explain"] = Form.grid.SelectedRowData.GetValue<string>("explain");
            PageParams["notClose"] = "0";
            PageParams["id"] = Form.grid.SelectedRowData.GetValue<int>("id");
            PageParams["edit"] = false;
            PageParams["OftenVoucherIn"] = true;
            edit.PageParams = PageParams;
            edit.Form.ShowModal();
            edit.OnSelected += ret =>
            {
                // The index is saved before the reload and restored after it, so the cursor keeps
                // its position, which is not necessarily the same record.
                int i = Form.grid.SelectedRowIndex;
                Form.grid.Refresh(Service.LoadDataAfterEdit());
                Form.grid.SelectedRowIndex = i;
            };
        }

        internal void DobtnDeleteClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount < 1) return; 
            string number,numbers;
            int i;
            string msg;
            number = "";
            // The list is seeded with 0 so it is never empty; for ticked ids 5 and 9 it grows to
            // "0,5,9," and after trimming and bracketing becomes "(0,5,9)".
            numbers = "0,";
            string number1 = "";
            for (i = 0; i <= Form.grid.RecordCount - 1; i++)
            {
                if ((Form.grid.GetRowSelected(i)))
                {
                    numbers = numbers + Form.grid.GetRowData(i).GetValue<string>("id") + ",";
                    number = Form.grid.GetRowData(i).GetValue<string>("number");
                    if (!string.IsNullOrEmpty(number)) number1 += number + ",";
                }
            }
            numbers = numbers.Substring(0, numbers.Length - 1);
            if (number1.Length > 0) number1 = number1.Substring(0, number1.Length - 1);
            numbers = "(" + numbers + ")";
            // "(0)" means no row was ticked, so only the current row is deleted (id 12 gives
            // "(12)"), and the prompt names its number when it has one.
            if (numbers == "(0)")
            {
                number = Form.grid.GetRowData(Form.grid.SelectedRowIndex).GetValue<string>("number");
                if (!string.IsNullOrEmpty(number)) number1 = "编号为" + number;

                numbers = "(" + Form.grid.GetRowData(Form.grid.SelectedRowIndex).GetValue<string>("id") + ")";
            }
            else
            {
                // With ticked rows the prompt refers to the selected data in general, not to
                // individual numbers.
                number1 = "选中";
            }
            msg = "";
            if (string.IsNullOrEmpty(number1)) msg = "确定删除选中的数据吗？";
            else msg = string.Format("确定删除{0}的数据吗？", number1);
            MessageBox.Confirm(msg, Ok =>
                {
                    // Nothing is deleted or reloaded unless the user confirms.
                    if (Ok)
                    {
                        Service.Delete(numbers);
                        Form.grid.Refresh(Service.LoadDataAfterEdit());
                    }
                });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/凭证模板", false);
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e){}

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //打印前时多传的参数
            PrintCommon.LoadPrintMasterData(ref e);
            // DoReport runs only after LoadPrintMasterData has filled e.
            e.DoReport();
        }

        //回车到行尾后跳过自动新增行
        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

		public OftenVoucherAction(OftenVoucherForm form) : base(form){}
		public OftenVoucherAction ()
		{
		}

		protected override OftenVoucherForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<OftenVoucherForm> ("FAManage/BusinessManage/OftenVoucher.gaml");
		}
	}
}
