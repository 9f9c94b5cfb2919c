/*
 * Edits opening bank balances in a grid, tracking edits with one shared flag that OnBalanceChange
 * sets. Both the Ok button and the closing handler save the grid's full data source through
 * Service.SaveCashSet and close the form inside its callback. The flag is cleared before each of
 * those Form.Close calls, so the closing handler lets that second close through instead of asking
 * again.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.GeneralManage.BusinessManage;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	/// <summary>
	/// Edits opening bank balances; saving happens only when a balance has changed.
	/// </summary>
	public class BeginCashSetAction:PageAction<BeginCashSetForm,BeginCashSetServiceProxy>
	{
		public BeginCashSetAction(BeginCashSetForm form):base(form)
		{
		}
		
		public BeginCashSetAction()
		{
		}

		protected override BeginCashSetForm CreateForm()
		{
			return GamlReader.LoadForm<BeginCashSetForm>("GeneralManage/BusinessManage/BeginCashSet.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
            Form.grid.AllowReorder = false;
		}

        /// <summary>
        /// Only OnBalanceChange sets this; it is cleared just before a save or discard closes the
        /// form, and DoFormClosing reads it to decide whether to prompt.
        /// </summary>
        private bool isBalanceChange = false;
        internal void OnBalanceChange(object sender, EventArgs e)
        {
            this.isBalanceChange = true;
        }

        /// <summary>
        /// Rows without a full name are blank placeholder rows and cannot be edited.
        /// </summary>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            IHashObject row = (IHashObject)e.RowData;
            if (row == null || row.GetValue<string>("fullname", "") == string.Empty)
            {
                e.Cancel = true;
            }
        }

        internal void BtnOkClick(object sender, EventArgs e)
        {
            if (isBalanceChange == true)
            {
                // A query-only account set cannot save balances.
                UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
                System.Collections.IList CashSet = Form.grid.DataSource;
                // The whole grid list is sent, not only the edited rows; clearing the flag inside
                // the callback before Form.Close lets DoFormClosing allow that close without
                // prompting.
                Service.SaveCashSet(CashSet, () =>
                {
                    isBalanceChange = false;
                    Form.Close();
                });
            }
            else Form.Close();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/出纳期初", false);
        }

        internal void DoFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is always cancelled first; the dialog callback closes the form itself, and
            // only an unchanged form is allowed to close directly.
            e.Cancel = true;
            if (isBalanceChange == true)
            {
                // The result is the index of the pressed button: 0 saves, 1 discards, 2 keeps the
                // form open.
                MessageBox.Ask("数据已改变，是否保存？", new string[] { "  是  ", "  否  ", "  取消  " }, delegate(int result)
                {
                    switch (result)
                    {
                        case 0:
                            // Same query-account check as the Ok button, applied before saving
                            // from the prompt.
                            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
                            System.Collections.IList CashSet = Form.grid.DataSource;
                            Service.SaveCashSet(CashSet, () =>
                            {
                                isBalanceChange = false;
                                Form.Close();
                            });
                            break;
                        case 1:
                            // The flag is cleared first so the Form.Close below passes through
                            // DoFormClosing without asking again.
                            isBalanceChange = false;
                            Form.Close();
                            break;
                        case 2:
                            // Cancel does nothing, so the close cancelled above stays cancelled
                            // and the edits remain unsaved.
                            break;
                    }
                });
            }
            else e.Cancel = false;
        }
	}
}
