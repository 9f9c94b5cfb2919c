/*
 * Book-bill variant of the stock-number picker: it supplies the query condition, bounded by the
 * bill date, trims the condition summary text and picks the grid column layout from the bill type
 * passed in. A row double-click selects the row like the select button.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;

namespace CommonClient.Bills.BillByStockNumberSelecor
{
	public class GetBookBillByStockNumberAction : BaseBillByStockNumberAction<GetBookBillByStockNumberForm, GetBookBillByStockNumberServiceProxy>
	{
		public GetBookBillByStockNumberAction(GetBookBillByStockNumberForm form) : base(form)
		{
		}

		public GetBookBillByStockNumberAction()
		{
		}

		protected override GetBookBillByStockNumberForm CreateForm()
		{
			return GamlReader.LoadForm<GetBookBillByStockNumberForm>("Bills/BillByStockNumberSelecor/GetBookBillByStockNumber.gaml");
		}

        public override void Initialize()
        {
            base.Initialize();
        }

		protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
		{
			return queryCondition.BookStockNumberCondition(maxDate);
		}

		protected override string GetQueryParamStr(string paramStr)
		{
			// When LMode is 0 the "bill type: all" fragment is removed from the summary, so it
			// does not show a filter that narrows nothing.
			if (basicParams.LMode == 0 && !string.IsNullOrEmpty(paramStr))
				paramStr = paramStr.Replace("单据类型：全部", "");

			return paramStr;
		}
		internal void DoLoading(object sender, EventArgs e)
		{
			int vchtype = PageParams.GetValue<Int32>("vchtype", 11); //客户端传递过来vchtype，根据不同的模式查询为订货、采购订货、采购单、销售
			// Each bill type maps to its own grid column configuration: the default type 11 gives
			// 11 * 10 + 20 = 130.
			Form.ndxGrid.ConfigID = vchtype * 10 + 20; //根据单据类型，变更Xwgrid列
		}

		internal void DoRowDoubleClick(object sender, EventArgs e)
		{
			DoBtnSeleceClassClick(null, null);
		}
	}
}
