/*
 * Binds a month drop-down and a Cashier check box by name, then casts base.Action to
 * CashierQueryAction and sends OK-button clicks to its btnOk_Click; the form has no query logic of
 * its own.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	/// <summary>
	/// 出纳查询
	/// </summary>
	public class CashierQueryForm : Form
    {
		internal DropDownEdit ddlMonth;
		internal CheckBox chkCashier;
		protected override void InitializeAction()
		{
			this.ddlMonth = base.GetControl<DropDownEdit>("ddlMonth");
			this.chkCashier = base.GetControl<CheckBox>("chkCashier");
			OkButton okButton = base.GetControl<OkButton>("__okButton1");
			CashierQueryAction cashierQueryAction = (CashierQueryAction)base.Action;
			okButton.Click += new System.EventHandler(cashierQueryAction.btnOk_Click);
		}
    }
}
