/*
 * Wires a begin-cash setting form to its BeginCashSetAction. After looking up the grid and the OK
 * and cancel buttons, InitializeAction hooks the action to the form's Closing event, the grid's
 * CellBeginEdit, a number column's Change and the OK button's click.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class BeginCashSetForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.DataGrid grid;
		internal Galbenia.Windows.Controls.Button btnOK;
		internal Galbenia.Windows.Controls.CancelButton btnCancel;

		protected override void InitializeAction()
		{
            grid = base.GetControl<Galbenia.Windows.Controls.DataGrid>("grid");
            // The number column is resolved by its composite key inside the grid and held only in
            // a local variable. The subscription below is what ties its Change event to
            // OnBalanceChange.
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = base.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");

            BeginCashSetAction action = (BeginCashSetAction)base.Action;
            // Hooking the form's own Closing event means DoFormClosing runs on every close of this
            // form, not only after OK or cancel.
            base.Closing += action.DoFormClosing;
            grid.CellBeginEdit += action.DoCellBeginEdit;
            xWNumberColumn1.Change += action.OnBalanceChange;
            btnOK.Click += action.BtnOkClick;
		}
	}
}
