/*
 * Drives a bill-number picker: the user ticks bill types in one grid, and matching bills are paged
 * into a second grid through its Pager. The query object carries a comma-joined vchtype list and
 * the trimmed bill number. When the server context supplies a Vchtype, the type panel is hidden
 * and that value replaces the ticked types. The IsButton flag is shared between the bulk-selection
 * handlers and DoChange so that a batch of tick changes causes a single refresh. Choosing a row
 * stores it, or an empty HashObject, in retRecords and closes the form through DoOk.
 */
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;
using System.Windows.Threading;
using System;
using Galbenia.Windows.Common;

namespace CommonClient.Selector
{
    public class BillNumberSelectorAction : PageAction<BillNumberSelectorForm, BillNumberSelectorServiceProxy>
    {
        /// <summary>
        /// While true, DoChange returns at once; it is set around the SelectAll, DeselectAll and
        /// SetRowSelected loops so their per-row changes do not each refresh the bill grid.
        /// </summary>
        private				bool			IsButton = false;
        private				bool			SetTypeFocus = false;
        public BillNumberSelectorAction(BillNumberSelectorForm form) : base(form) { }

        public BillNumberSelectorAction() { }

        protected override BillNumberSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<BillNumberSelectorForm>("Selector/BillNumberSelector.gaml");
        }

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            // A non-empty Vchtype in the server context fixes the bill types, so the type-picking
            // panel is hidden and the bill grid is widened to fill the space.
            if (ServerContext["Vchtype"].ToString() != "")
            {
                Form.Panel1.IsVisible = false;
                Form.BillNumberGrid.Width = 845;
                // No comma means a single type, e.g. "11": its name is fetched through
                // Convert.ToInt32 and shown in the label, the grid's name column is hidden, and
                // the spacer shrinks by the label's width to make room for it.
                if (ServerContext["Vchtype"].ToString().IndexOf(",") < 0)
                {
                    Form.BillTypeName.IsVisible = true;
                    Form.BillTypeName.Text = string.Format("单据类型：{0}", Service.GetVchtypeName(Convert.ToInt32(ServerContext["Vchtype"].ToString())));
                    Form.BillNumberGrid.FindColumn("name").IsVisible = false;
                    Form.lblSpacer.Width = Form.lblSpacer.Width - Form.BillTypeName.Width;
                }
            }
        }
        #endregion

        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An empty result grid still closes the dialog, returning an empty HashObject;
            // otherwise the selected row is returned, just as on a double-click.
            if (Form.BillNumberGrid.DataSource.Count == 0)
            {
                Form.retRecords.Value = new HashObject();
                Form.DoOk();
            }
            else
            {
                DoDoubleClick(null, null);
            }
        }

        internal void DoBillNumberKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
                SearchBillNumber();

        }

        internal void chkSelectAllClick(object sender, EventArgs e)
        {
            //无单据类型则直接返回
            if (this.Form.BillTypeGrid.DataSource.Count == 0)
                return;
            this.Form.BillType.Text = "";
            //考虑不触发Change事件的情况
            this.IsButton = true;
            // IsChecked is a nullable bool, so only an explicit true selects all rows; false or
            // null deselects them.
            if (this.Form.chkSelectAll.IsChecked == true)
            {
                this.Form.BillTypeGrid.SelectAll();
            }
            else
            {
                this.Form.BillTypeGrid.DeselectAll();
            }
            this.IsButton = false;
            // Runs after IsButton is cleared, so the whole bulk change causes one refresh.
            this.DoChange(null, null);
        }

        internal void OnBillTypeKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //Bug#42065 [单据检索] 在快速查询文本输入框中输入后按回车键无效
            if (e.Key != System.Windows.Input.Key.Enter)
                return;
            ChoseBillType(null, null);
            e.Handled = true;
            // Focus is queued on the dispatcher so it is applied after the current key event
            // finishes, putting the caret back in the type text box.
            this.Form.Dispatcher.BeginInvoke(delegate()
            {
                this.Form.BillType.Focus();
            });
        }

        internal void ChoseBillType(object sender, System.EventArgs e)
        {
            bool isMatch = false;
            //无单据类型或者文本框内容为空，则直接返回
            if (this.Form.BillTypeGrid.DataSource.Count == 0 || this.Form.BillType.Text.Trim().Equals(""))
                return;
            this.IsButton = true;
            this.Form.BillTypeGrid.DeselectAll();
            // All earlier ticks are cleared first, then each row whose name contains the trimmed
            // text as a substring is ticked, so typing part of a name ticks every type that
            // contains it.
            for (var i = 0; i < this.Form.BillTypeGrid.RowCount; i++)
            {
                if ((this.Form.BillTypeGrid.DataSource[i] as HashObject).GetValue<string>("name").Contains(this.Form.BillType.Text.Trim()))
                {
                    isMatch = true;
                    //参照允许勾选，这个地方选中也需要修改
                    this.Form.BillTypeGrid.SetRowSelected(i, true);
                }
            }
            this.IsButton = false;
            this.DoChange(null, null);
            this.Form.chkSelectAll.IsChecked = true;
            // The select-all box ends up true only if every row's checked value is true; this
            // overwrites the value DoChange set from the selection count.
            for (var i = 0; i < this.Form.BillTypeGrid.RowCount; i++)
            {
                IHashObject hash = (IHashObject)this.Form.BillTypeGrid.DataSource[i];
                if (!hash.GetValue<bool>("checked"))
                {
                    this.Form.chkSelectAll.IsChecked = false;
                    break;
                }
            }
            if (!isMatch)
            {
                MessageBox.Show("不存在匹配的单据类型。");
                this.Form.BillType.Focus();
            }
        }

        internal void DoChange(object sender, ColumnChangeEventArgs e)
        {
            if (this.IsButton)
                return;
            // With no type selected there is nothing to query, so the bill grid is emptied instead
            // of refreshed.
            if (this.Form.BillTypeGrid.SelectedItems.Count == 0)
            {
                this.Form.BillNumberGrid.Clear();
            }
            else
            {
                this.Form.chkSelectAll.IsChecked = (this.Form.BillTypeGrid.SelectedItems.Count == this.Form.BillTypeGrid.DataSource.Count);

                string vchTypeString = "";
                int i = 0;
                // Joins the vchtype values with commas: selections "11" and "34" give "11,34,",
                // and the Substring drops the trailing comma. The selection is non-empty here, so
                // at least one comma exists to remove.
                for (; i < this.Form.BillTypeGrid.SelectedItems.Count; i++)
                    vchTypeString = vchTypeString + (this.Form.BillTypeGrid.SelectedItems[i] as HashObject).GetValue<string>("vchtype").Trim() + ",";
                vchTypeString = vchTypeString.Substring(0, vchTypeString.Length - 1);

                //Bug#72685 [单据编号搜索]单据编号搜索功能不方便
                //检索时返回所有符合条件的单据:如果输入了单据编号再查询则不再二次过滤
                string billNumber = "";
                if (!this.Form.BillNumber.Text.Trim().Equals(""))
                    billNumber = this.Form.BillNumber.Text.Trim();

                HashObject hash = new HashObject();
                hash["VchtypeString"] = vchTypeString;
                hash["BillNumber"] = billNumber;
                //选择单据类型,查出相应的单据编码符合的单据,检索完后返回单据类型Grid焦点，主要是方便搜索后直接回车选择某个单据
                this.Form.BillNumberGrid.Pager.Refresh(hash, () =>
                {
                    this.Form.BillTypeGrid.Focus();
                });
            }
        }

        internal void Search(object sender, System.EventArgs e)
        {
            SearchBillNumber();
        }

        private void SearchBillNumber()
        {
            string vchTypeString = "";
            // The context Vchtype takes precedence over the ticked types; if neither is present,
            // no search is made.
            if (this.ServerContext["Vchtype"].ToString() != "")
            {
                vchTypeString = this.ServerContext["Vchtype"].ToString();
            }
            else
            {
                //未选中单据类型则直接返回
                if (this.Form.BillTypeGrid.SelectedItems.Count == 0)
                    return;
                int i = 0;
                for (; i < this.Form.BillTypeGrid.SelectedItems.Count; i++)
                    vchTypeString = vchTypeString + (this.Form.BillTypeGrid.SelectedItems[i] as HashObject).GetValue<string>("vchtype").Trim() + ",";
                vchTypeString = vchTypeString.Substring(0, vchTypeString.Length - 1);
            }
            HashObject hash = new HashObject();
            hash["VchtypeString"] = vchTypeString;
            // Unlike DoChange, focus moves to the bill grid after the refresh, ready for Enter to
            // pick a row.
            hash["BillNumber"] = this.Form.BillNumber.Text.Trim();
            this.Form.BillNumberGrid.Pager.Refresh(hash, () =>
            {
                this.Form.BillNumberGrid.Focus();
            });
        }

        internal void DoDoubleClick(object sender, EventArgs e)
        {
            DoSelect();
        }

        private void DoSelect()
        {
            // With no selected row, retRecords gets an empty HashObject, so callers receive an
            // empty object rather than null; either way the form closes through DoOk.
            if (this.Form.BillNumberGrid.SelectedRowData == null)
            {
                Form.retRecords.Value = new HashObject();
                Form.DoOk();
            }
            else
            {
                Form.retRecords.Value = this.Form.BillNumberGrid.SelectedRowData;
                Form.DoOk();
            }
        }

        internal void OnAfterDataBind(object sender, EventArgs e)
        {
            if (SetTypeFocus)
                this.Form.BillType.Focus();
        }

        internal void DoOK(object sender, EventArgs e)
        {
            DoSelect();
        }

        internal void DoCancel(object sender, EventArgs e)
        {
            // Closes through the form's cancel path without writing retRecords.
            Form.DoCancel();
        }

        private void SetFocus()
        {
            this.Form.BillType.Focus();
        }

        private void SetTypeFocus_Yes()
        {
            this.Form.BillTypeGrid.Focus();
        }

        private void SetBillFocus()
        {
            this.Form.BillNumberGrid.Focus();
        }
    }
}
