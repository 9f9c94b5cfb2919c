/*
 * Fetches the grid and the two buttons by name and routes a row double-click, the OK click and the
 * close click to three separate handlers on PlugInUnRegFileAction.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.PlugIn
{
    public class PlugInUnRegFileForm : Form
    {
        internal XWGrid MainGrid;
        internal Button btnOk;
        internal Button btnClose;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.MainGrid = this.GetControl<XWGrid>("MainGrid");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<Button>("btnClose");
            
            // The cast throws if Action is another type; unlike the other forms this method sits
            // outside any Constructor region.
            PlugInUnRegFileAction action = (PlugInUnRegFileAction)(this.Action);
            this.MainGrid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
            this.btnOk.Click += new System.EventHandler(action.DobtnOkClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
        }
    }
}
