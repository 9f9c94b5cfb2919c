/*
 * Handles the voucher grid's button clicks for the summary, account, assistant and partner cells.
 * A button click opens a summary or account selector. An assistant or partner click first checks
 * the row's account with the service and hides the grid. It then calls SetSubjectAssint for the
 * row, sets FAssistantItem and opens the assistant dialog. On success, InputAssistantSucceed
 * merges the dialog's record into the shared asstAcnt according to FAssistantItem, and on close
 * the column is reset and the grid shown again.
 */
using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Selector;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using System.Windows;


namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        #region 附表事件

        void AccountGrid_ButtonClick(object sender, System.Windows.Browser.HtmlEventArgs e)
        {
            // A read-only voucher cannot pick a summary or an account.
            if (ReadOnly)
                return;
            // The grid's current column index is read as a VoucherColumn value, so the enum's
            // numbers must match the grid's column order.
            VoucherColumn column = (VoucherColumn)accountGrid.Col;
            // Any column other than summary and account matches no case and does nothing.
            switch (column)
            {
                case VoucherColumn.Comment://摘要
                    SelectAbstract(string.Empty, string.Empty, OnButtonClickSummary);
                    break;
                case VoucherColumn.AType://科目
                    // On fixed rows the account cell cannot be changed, so no selector opens.
                    if (!accountGrid.GetRowEdit(accountGrid.Row))
                        return;
                    SelectSubject(string.Empty, OnButtonClickSubject);
                    break;
            }
        }

        /// <summary>
        /// Callback for the assistant dialog: the All item replaces the whole record, while every
        /// other item copies only its own fields into the existing record.
        /// </summary>
        private void InputAssistantSucceed(int row)
        {
            if (ReadOnly)
                return;
            // The dialog's result is read from the form's page parameters under "asstAcnt", not
            // passed to this callback.
            var newAsstAcnt = Form.PageParams.GetValue<AssistantRecord>("asstAcnt");
            // FAssistantItem was set by the click handler before the dialog opened, so it decides
            // how much is copied; for example, WLDW copies only BTypeID and BFullName and leaves
            // the department and employee fields untouched.
            switch (FAssistantItem)
            {
                case AssistantItem.All:
                    asstAcnt = newAsstAcnt;
                    break;
                case AssistantItem.Customer:
                case AssistantItem.Supplier:
                    asstAcnt.BTypeID = newAsstAcnt.BTypeID;
                    asstAcnt.BFullName = newAsstAcnt.BFullName;
                    break;
                case AssistantItem.Department:
                    asstAcnt.DTypeID = newAsstAcnt.DTypeID;
                    asstAcnt.DFullName = newAsstAcnt.DFullName;
                    break;
                case AssistantItem.Employee:
                    asstAcnt.ETypeID = newAsstAcnt.ETypeID;
                    asstAcnt.EFullName = newAsstAcnt.EFullName;
                    break;
                case AssistantItem.Mtype:
                    asstAcnt.MTypeID = newAsstAcnt.MTypeID;
                    asstAcnt.MFullName = newAsstAcnt.MFullName;
                    break;
                // Quantity, price and total are copied together with the J fields, so they are
                // never taken from two different dialog results.
                case AssistantItem.Qty:
                    asstAcnt.Qty = newAsstAcnt.Qty;
                    asstAcnt.Price = newAsstAcnt.Price;
                    asstAcnt.Total = newAsstAcnt.Total;
                    asstAcnt.JTypeID = newAsstAcnt.JTypeID;
                    asstAcnt.JFullName = newAsstAcnt.JFullName;
                    break;
                case AssistantItem.WLDW:
                    asstAcnt.BTypeID = newAsstAcnt.BTypeID;
                    asstAcnt.BFullName = newAsstAcnt.BFullName;
                    break;
                case AssistantItem.Foreign:
                    asstAcnt.WaibiId = newAsstAcnt.WaibiId;
                    asstAcnt.WaibiName = newAsstAcnt.WaibiName;
                    break;
            }
            // The grid row passed to this callback is the 1-based row given when the dialog was
            // opened.
            GetSubjectAssint(row);
            // Marked as changed even when the dialog returned the same values.
            SChanged = true;
        }
        /// <summary>
        /// 编辑辅助帐类型的格时，弹出辅助帐确认框
        /// </summary>
        void AccountGrid_AssistantClick(object sender, System.Windows.Browser.HtmlEventArgs e)
        {
            //现金流量和资产负债表不控制科目停用使用的科目
            bool needCheck = UsedType != 3;

            // accountGrid.Row is 1-based, and voucherRows is indexed from 0.
            var row = accountGrid.Row - 1;
            // If the account check fails, the handler returns before the grid is hidden, so
            // nothing else changes.
            if (!Service.CheckSubject(voucherRows[row].AtypeID, needCheck))
                return;
            // The grid is hidden while the dialog is open; the close callback restores the column
            // and shows the grid again.
            HideAccountGrid();
            // SetSubjectAssint gets the 1-based grid row, while voucherRows above uses the 0-based
            // row.
            SetSubjectAssint(accountGrid.Row);
            // This must be set before the dialog opens, because InputAssistantSucceed switches on
            // it.
            FAssistantItem = AssistantItem.All;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[row].AtypeID,
                !ReadOnly, true, asstAcnt, AssistantItem.All, ModeNo,
                InputAssistantSucceed, accountGrid.Row, delegate(object form, System.EventArgs closedArgs)
                    {
                        // The column is reset before the grid is shown again.
                        ResetVoucherCol();
                        ShowAccountGrid();
                    }, true, needCheck);
        }

        /// <summary>
        /// With foreign-currency columns shown and an out kind in the current row, the selected
        /// column is moved off the summary or account column. For example, if the column is the
        /// summary column, Col becomes 5, or 3 when IsViewOnly is set.
        /// </summary>
        private void ResetVoucherCol()
        {
            // The out-kind cell is read only when OutMoney is true, because the && short-circuits.
            if (OutMoney && !string.IsNullOrEmpty(accountGrid.Get_Cells_OutKind(accountGrid.Row)))
            {
                VoucherColumn col = (VoucherColumn)accountGrid.Col;
                if (col == VoucherColumn.Comment || col == VoucherColumn.AType)
                    accountGrid.Col = IsViewOnly ? 3 : 5;
            }
        }

        /// <summary>
        /// 点击往来单位列的按钮时
        /// </summary>
        void AccountGrid_ClientClick(object sender, System.Windows.Browser.HtmlEventArgs e)
        {
            var row = accountGrid.Row - 1;
            string currContact = voucherRows[row].AtypeID;
            // No dialog opens without an account or a partner value in the row.
            if (string.IsNullOrEmpty(currContact))
                return;
            // The partner value is read from the grid cell using the 1-based row.
            if (string.IsNullOrEmpty(accountGrid.Get_Cells_Btype(accountGrid.Row)))
            {
                return;
            }
            //现金流量和资产负债表不控制科目停用使用的科目
            bool needCheck = UsedType != 3;

            // accountGrid.Row - 1 here is the same index as row.
            if (!Service.CheckSubject(voucherRows[accountGrid.Row - 1].AtypeID, needCheck))
                return;

            HideAccountGrid();
            SetSubjectAssint(accountGrid.Row);
            // WLDW limits the dialog and the success merge to the partner fields.
            FAssistantItem = AssistantItem.WLDW;
            InputAssistantItems.InputAsstAcnt(Form, voucherRows[row].AtypeID,
                !ReadOnly, true, asstAcnt, AssistantItem.WLDW, ModeNo,
                InputAssistantSucceed, accountGrid.Row, delegate(object form, System.EventArgs closedArgs)
                {
                    ResetVoucherCol();
                    ShowAccountGrid();
                }, true, needCheck);
        }
        #endregion
    }
}
