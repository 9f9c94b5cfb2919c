/*
 * Binds a two-grid form to its GZPieceWorkAddByTemplateAction. A selection change in the template
 * grid goes to DoShowTemplateDetail, and a cell edit starting in the detail grid goes to
 * DoBeginEdited. Changes in two number columns go to DoQtyChange, and a button click goes to
 * DoOkClick. The date editor is stored but gets no handler.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WAManage.BusinessManage.Data
{
    public class GZPieceWorkAddByTemplateForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.dtDateTime = this.GetControl<Galbenia.Windows.Controls.DateEdit>("dtDateTime");
            this.gridTemplate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridTemplate");
            this.gridDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridDetail");
            // The two number columns and the button are kept in locals, not fields, so once this
            // method returns the class itself holds no reference to them.
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍gridDetail卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍gridDetail卍xWNumberColumn2");
            Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            WAManage.BusinessManage.Data.GZPieceWorkAddByTemplateAction actObj = (WAManage.BusinessManage.Data.GZPieceWorkAddByTemplateAction)this.Action;
            this.gridTemplate.SelectionChanged += new EventHandler(actObj.DoShowTemplateDetail);
            this.gridDetail.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(actObj.DoBeginEdited);
            // Both number columns share DoQtyChange, so a change in either column runs the same
            // handler with ColumnChangeEventArgs.
            xWNumberColumn1.Change += new EventHandler<ColumnChangeEventArgs>(actObj.DoQtyChange);
            xWNumberColumn2.Change += new EventHandler<ColumnChangeEventArgs>(actObj.DoQtyChange);
            // The button is the only control in this form bound to DoOkClick.
            button1.Click += new EventHandler(actObj.DoOkClick);
        }

        internal Galbenia.Windows.Controls.DateEdit dtDateTime;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridTemplate;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridDetail;
    }
}
