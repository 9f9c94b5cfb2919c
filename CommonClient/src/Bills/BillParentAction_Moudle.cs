/*
 * Extends the abstract bill page action with two pieces: building the hidden inventory-attribute
 * columns of a bill grid, and resetting per-bill state when data is initialized. AddPtypeColumns
 * appends read-only text columns to whichever grid it is given. Some columns are added only when
 * that grid is billOtherGrid and the bill's vchtype is one of two listed codes. IniData first runs
 * the overridable SetControlRelation hook. It then replaces the source and old-bill records, fixes
 * print and date settings, and reloads the set of button types the service marks as disabled for
 * the bill's realvchtype.
 */
namespace CommonClient.Bills
{
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.Bills.BillSelector;
    using CommonServer.Bills.Proxy;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public abstract partial class BillParentAction<TForm, TService> : Galbenia.Windows.Controls.PageAction<TForm, TService>, ClientCommonLibrary.Common.BillForm, ClientCommonLibrary.Common.IPrintReportInterceptor, ClientCommonLibrary.Common.IPrintReportCheckRight, CommonClient.Bills.BillSelector.ISelectorParentForm, ClientCommonLibrary.Common.IBillCheckColumnCanModify, ClientCommonLibrary.Common.IPrintGetPtypeImage, CommonClient.Bills.BillSelector.ICheckKRight, Galbenia.Windows.Controls.ICheckFormCanOpen where TForm: Galbenia.Windows.Controls.Form where TService: CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        /// <summary>
        /// Appends inventory attribute columns to the given grid in a fixed order, so their
        /// on-screen and report order is the order of the blocks below. Every column gets the same
        /// settings: read-only, hidden, shown in the designer, visible in reports, saved with the
        /// initial configuration, and with a report field equal to its caption. Another grid gets
        /// 16 columns. billOtherGrid gets 25 when vchtype is 0x26 or 0x13, and 16 otherwise. Being
        /// virtual, subclasses can replace or extend the set.
        /// </summary>
        protected virtual void AddPtypeColumns(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid)
        {
            // The one variable is reassigned to a new TextColumn for each column, so each Add
            // below receives a distinct column instance.
            TextColumn column = new TextColumn();
            column.DataField = "pname";
            column.Caption = "存货简名";
            column.ReportField = "存货简名";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            // Hidden at first; DesignVisible keeps the column offered in the grid designer so a
            // user can choose to show it.
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            // Recording the data field in AllDefaultHideColumn as well as hiding it keeps the
            // grid's list of default-hidden columns in step with what is added here. Every block
            // below repeats this pair.
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "pnamepy";
            column.Caption = "存货助记码";
            column.ReportField = "存货助记码";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            // Reference comparison: the conditional columns go only into the billOtherGrid
            // instance itself, never into any other grid passed to this method.
            if (grid == billOtherGrid)
            {
                // The same two vchtype codes gate both conditional groups in this method, so any
                // change to the list has to be made in both places.
                int[] inValues = new int[] { 0x26, 0x13 };
                // Membership test on the current bill's vchtype. When it fails, the three columns
                // below are skipped and parea follows pnamepy directly.
                if (this.FBills.vchtype.In(inValues))
                {
                    // These three columns sit between pnamepy and parea, so a qualifying
                    // billOtherGrid shows them in that position.
                    column = new TextColumn();
                    column.DataField = "unit1";
                    column.Caption = "存货基本单位";
                    column.ReportField = "存货基本单位";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "standard";
                    column.Caption = "存货规格";
                    column.ReportField = "存货规格";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "type";
                    column.Caption = "存货型号";
                    column.ReportField = "存货型号";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                }
            }
            // Added for every grid, whatever the grid or vchtype.
            column = new TextColumn();
            column.DataField = "parea";
            column.Caption = "存货产地";
            column.ReportField = "存货产地";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "psafedaycount";
            column.Caption = "安全库存天数";
            column.ReportField = "安全库存天数";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "pcomment";
            column.Caption = "存货备注";
            column.ReportField = "存货备注";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            // Second gated group, with the same grid and vchtype test as above. It is placed after
            // pcomment so the unconditional order around it is unchanged.
            if (grid == billOtherGrid)
            {
                int[] inValues = new int[] { 0x26, 0x13 };
                if (this.FBills.vchtype.In(inValues))
                {
                    // Six columns go in here for a qualifying grid: barcode, unit2, unit3, unitfz,
                    // unitrate1 and unitrate2, in that order.
                    column = new TextColumn();
                    column.DataField = "barcode";
                    column.Caption = "存货条码";
                    column.ReportField = "存货条码";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "unit2";
                    column.Caption = "存货辅助单位1";
                    column.ReportField = "存货辅助单位1";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "unit3";
                    column.Caption = "存货辅助单位2";
                    column.ReportField = "存货辅助单位2";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "unitfz";
                    column.Caption = "存货辅助单位";
                    column.ReportField = "存货辅助单位";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "unitrate1";
                    column.Caption = "存货单位关系1";
                    column.ReportField = "存货单位关系1";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                    column = new TextColumn();
                    column.DataField = "unitrate2";
                    column.Caption = "存货单位关系2";
                    column.ReportField = "存货单位关系2";
                    column.ReportVisible = true;
                    column.IsReadOnly = true;
                    column.IsVisible = false;
                    column.DesignVisible = true;
                    column.SaveInitConfig = true;
                    column.SaveInitVisible = true;
                    grid.AllDefaultHideColumn.Add(column.DataField);
                    grid.Columns.Add(column);
                }
            }
            // Unconditional again; from here to the end, each grid gets the same nine columns.
            column = new TextColumn();
            column.DataField = "punitother";
            column.Caption = "副单位";
            column.ReportField = "副单位";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "pbrandtypename";
            column.Caption = "品牌";
            column.ReportField = "品牌";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment1";
            column.Caption = "存货备用1";
            column.ReportField = "存货备用1";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment2";
            column.Caption = "存货备用2";
            column.ReportField = "存货备用2";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            // comment1 to comment8 form one run of eight identical blocks that differ only in the
            // field number and caption.
            column = new TextColumn();
            column.DataField = "comment3";
            column.Caption = "存货备用3";
            column.ReportField = "存货备用3";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment4";
            column.Caption = "存货备用4";
            column.ReportField = "存货备用4";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment5";
            column.Caption = "存货备用5";
            column.ReportField = "存货备用5";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment6";
            column.Caption = "存货备用6";
            column.ReportField = "存货备用6";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment7";
            column.Caption = "存货备用7";
            column.ReportField = "存货备用7";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            column = new TextColumn();
            column.DataField = "comment8";
            column.Caption = "存货备用8";
            column.ReportField = "存货备用8";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
            // Last column added, so it ends up at the end of the inventory attribute columns.
            column = new TextColumn();
            column.DataField = "pcostmode";
            column.Caption = "存货成本计价";
            column.ReportField = "存货成本计价";
            column.ReportVisible = true;
            column.IsReadOnly = true;
            column.IsVisible = false;
            column.DesignVisible = true;
            column.SaveInitConfig = true;
            column.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column.DataField);
            grid.Columns.Add(column);
        }

        /// <summary>
        /// Prepares per-bill state for the page. Steps run in order: the relation hook, fresh info
        /// records, print mode, date limits, and then the disabled-button set. The last step calls
        /// the service, so the service must be ready when this runs.
        /// </summary>
        protected virtual void IniData()
        {
            // Runs first so that any control relations a subclass sets up in its override exist
            // before the state below is reset.
            this.SetControlRelation();
            // New source-info and old-bill-info objects replace any earlier ones, so calling this
            // again starts from empty records rather than carrying over the previous bill's
            // values.
            this.billSourceInfo = new TBillSourceInfo();
            this.billOldBillInfo = new TBillOldBillInfo();
            // Resets the print grid mode to 1 each time the data is initialized.
            this.printGridMode = 1;
            // Copies the date editor's current text into the old-bill record. It runs after the
            // record is recreated, so the value lands on the new object.
            this.BillOldBillInfo.obDate = this.billDateEdit.Text;
            // Sets a fixed upper bound on the date editor so later dates cannot be chosen.
            this.billDateEdit.MaxValue = new DateTime?(new DateTime(0x833, 12, 0x1f));
            // Cleared before refilling, so repeated calls do not accumulate entries from an
            // earlier bill type.
            this.FPlugDisableButton.Clear();
            // The service returns the disabled-button list keyed by realvchtype, not vchtype, so
            // the list follows the bill's real type.
            IList list = base.Service.GetPlugDisableButtons(this.FBills.realvchtype);
            // An empty list leaves FPlugDisableButton empty.
            foreach (object entry in list)
            {
                // Each entry is read as a hash object that carries a buttontype key.
                Carpa.Collections.IHashObject item = entry as Carpa.Collections.HashObject;
                // Button type names are stored lower-cased, so "Save" and "save" from the service
                // end up as the same entry text.
                this.FPlugDisableButton.Add(item.GetValue<string>("buttontype").ToLower());
            }
        }

        /// <summary>
        /// Empty hook called at the start of IniData; subclasses override it to wire up relations
        /// between their controls before the data state is reset.
        /// </summary>
        protected virtual void SetControlRelation()
        {
        }
    }
}
