/*
 * Shows a grid of serial numbers in a dialog and returns the ticked rows as TBillSerialNo records
 * through the OnSelected callback. On load it selects the row matching the outsn page parameter.
 * The query box moves the selection to rows whose serial or comment contains the typed text.
 * Before each grid rebind the ticked serials are copied into SelectList, and afterwards they are
 * ticked again, so the choice survives a reload of the data. Confirming builds retRecords from the
 * ticked rows, closes the form with DoOk and then raises OnSelected with that list.
 */
namespace CommonClient.Bills.SerialNumber
{
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonServer.Bills.SerialNumber.Proxy;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    public class SerialSelectAction : Galbenia.Windows.Controls.PageAction<CommonClient.Bills.SerialNumber.SerialSelectForm, SerialSelectServiceProxy>
    {
        
        /// <summary>
        /// Grid column names read for the serial number and for its comment.
        /// </summary>
        private const string SNField = "sn";
        
        private const string MemoField = "comment";
        
        /// <summary>
        /// Serials ticked before a rebind, kept without duplicates; created in Initialize, which
        /// must run before any data bind uses it.
        /// </summary>
        private System.Collections.Generic.List<string> SelectList;
        
        /// <summary>
        /// Called with retRecords after the form has been closed with DoOk; when left unset,
        /// nothing is raised.
        /// </summary>
        public CommonClient.Bills.SerialNumber.SerialSelectAction.SelectedEventHandler OnSelected;
        
        public System.Collections.Generic.List<ClientCommonLibrary.Bills.Common.TBillSerialNo> retRecords;
        
        public SerialSelectAction(CommonClient.Bills.SerialNumber.SerialSelectForm form) : 
                base(form)
        {
        }
        
        public SerialSelectAction()
        {
        }
        
        protected override CommonClient.Bills.SerialNumber.SerialSelectForm CreateForm()
        {
            return GamlReader.LoadForm<CommonClient.Bills.SerialNumber.SerialSelectForm>("Bills/SerialNumber/SerialSelect.gaml");
        }
        
        public override void Initialize()
        {
            base.Initialize();
            SelectList = new System.Collections.Generic.List<string>();
        }
        
        internal void DoFormLoaded(object sender, System.EventArgs e)
        {
            // An empty grid is made read-only, and the status label starts at zero ticked records.
            if ((Form.grid.RecordCount < 1))
            {
                Form.grid.IsReadOnly = true;
            }
            Form.lblStatus.Text = "已选中：0条记录";
            if ((Form.grid.DataSource.Count > 0))
            {
                for (int i = 0; (i <= (Form.grid.RowCount - 1)); i = (i + 1))
                {
                    if (((Form.grid.GetRowData(i) != null) 
                                && (Form.grid.GetRowData(i).GetValue<string>(SNField) != null)))
                    {
                        // Stops at the first row whose trimmed serial equals outsn, so only that
                        // row becomes the selected row.
                        if ((Form.grid.GetRowData(i).GetValue<string>(SNField).ToString().Trim() == base.PageParams.GetValue<string>("outsn")))
                        {
                            Form.grid.SelectedRowIndex = i;
                            break;
                        }
                    }
                }
            }
        }
        
        private void SetCheckedStatus()
        {
            // Counts SelectedItems, so three ticked rows show "已选中：3条记录".
            int slxm = Form.grid.SelectedItems.Count;
            Form.lblStatus.Text = ("已选中：" + (slxm + "条记录"));
        }
        
        internal void DoAfterSelectAll(object sender, MultiSelectColumnAfterToggleSelectAllEventArgs e)
        {
            SetCheckedStatus();
        }
        
        internal void BtnQueryClick(object sender, System.EventArgs e)
        {
            // Blank or all-space search text does nothing.
            if (((Form.txtSelect.Text.Trim() == "") 
                        || (Form.txtSelect.Text.Substring(0, 1) == "")))
            {
                return;
            }
            if ((Form.grid.RecordCount > 0))
            {
                for (int i = 0; (i <= (Form.grid.RowCount - 1)); i = (i + 1))
                {
                    if ((Form.grid.GetRowData(i) == null))
                    {
                        continue;
                    }
                    // Matching is a substring test on the trimmed serial or, when present, the
                    // trimmed comment; every match sets SelectedRowIndex, so the last matching row
                    // ends up selected.
                    if (((Form.grid.GetRowData(i).GetValue<string>(SNField).ToString().Trim().IndexOf(Form.txtSelect.Text) > -1) 
                                || ((Form.grid.GetRowData(i).GetValue<string>(MemoField) != null)
                                && (Form.grid.GetRowData(i).GetValue<string>(MemoField).ToString().Trim().IndexOf(Form.txtSelect.Text) > -1))))
                    {
                        Form.grid.SelectedRowIndex = i;
                    }
                }
            }
        }
        
        internal void DoBtnSeleceClassClick(object sender, System.EventArgs e)
        {
            // An empty grid, or a grid with no ticked row, is reported as an error through
            // UIUtils.CheckError.
            UIUtils.CheckError(((Form.grid.RecordCount < 1) 
                            || (Form.grid.SelectedItems.Count < 1)), "请至少选择一条有效数据。");
            if ((Form.grid.RecordCount < 1))
            {
                Form.Close();
                return;
            }
            if (AddSelectRecords())
            {
                ReturnSelectedRecords();
            }
        }
        
        private bool AddSelectRecords()
        {
            // A new list is built on each call, so retRecords holds only the rows ticked at
            // confirm time; a missing comment becomes an empty string.
            System.Collections.Generic.List<TBillSerialNo> selects = new System.Collections.Generic.List<TBillSerialNo>();
            for (int i = 0; (i <= (Form.grid.RowCount - 1)); i = (i + 1))
            {
                if (Form.grid.GetRowSelected(i))
                {
                    TBillSerialNo slxm = new TBillSerialNo();
                    slxm.SerialNo = Form.grid.GetRowData(i).GetValue<string>(SNField).ToString().Trim();
                    slxm.Comment = ((Form.grid.GetRowData(i).GetValue<string>(MemoField) == null) ? "" : Form.grid.GetRowData(i).GetValue<string>(MemoField).ToString().Trim());
                    selects.Add(slxm);
                }
            }
            this.retRecords = selects;
            return true;
        }
        
        /// <summary>
        /// The form is closed with DoOk before any listener receives the records.
        /// </summary>
        private void ReturnSelectedRecords()
        {
            Form.DoOk();
            if ((OnSelected != null))
            {
                OnSelected(this.retRecords);
            }
        }
        
        internal void BtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }
        
        internal void DoAfterDataBind(object sender, System.EventArgs e)
        {
            // Ticks each newly bound row whose trimmed serial is in SelectList, then refreshes the
            // count; for example, serial "A1" ticked before a reload is ticked again if it is
            // among the new rows.
            for (int i = 0; (i <= (Form.grid.RowCount - 1)); i = (i + 1))
            {
                string si = Form.grid.GetRowData(i).GetValue<string>(SNField).ToString().Trim();
                if ((this.SelectList.IndexOf(si) >= 0))
                {
                    Form.grid.SetRowSelected(i, true);
                }
            }
            SetCheckedStatus();
        }
        
        internal void DoBeforeDataBind(object sender, System.EventArgs e)
        {
            // Runs before the grid rebinds and saves the trimmed serial of each ticked row into
            // SelectList, unless it is already there.
            for (int i = 0; (i <= (Form.grid.RowCount - 1)); i = (i + 1))
            {
                if (Form.grid.GetRowSelected(i))
                {
                    string si = Form.grid.GetRowData(i).GetValue<string>(SNField).ToString().Trim();
                    if ((this.SelectList.IndexOf(si) < 0))
                    {
                        this.SelectList.Add(si);
                    }
                }
            }
        }
        
        /// <summary>
        /// Signature of OnSelected; it receives the list built by AddSelectRecords.
        /// </summary>
        public delegate void SelectedEventHandler(System.Collections.Generic.List<ClientCommonLibrary.Bills.Common.TBillSerialNo> records);
    }
}
