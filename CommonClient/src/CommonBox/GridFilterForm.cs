/*
 * Form built around one grid with two drop-down columns and four numbered buttons.
 * InitializeAction fetches them by name and connects form load, a row's Enter press, cell edit
 * start, both columns' changes and the four clicks to GridFilterAction. Only MainGrid is kept as a
 * field; the columns and buttons are locals because they are needed only for wiring.
 */
using Galbenia.Windows.Controls;
namespace CommonClient.CommonBox
{
	public class GridFilterForm : Form
	{
		#region 已生成代码
		internal XWGrid MainGrid;
		protected override void InitializeAction()
		{
			this.MainGrid = this.GetControl<XWGrid>("MainGrid");
			DropDownColumn dropDownColumn1 = this.GetControl<DropDownColumn>("__卍MainGrid卍dropDownColumn1");
			DropDownColumn dropDownColumn2 = this.GetControl<DropDownColumn>("__卍MainGrid卍dropDownColumn2");
			Button __button1 = this.GetControl<Button>("__button1");
			Button __button2 = this.GetControl<Button>("__button2");
			Button __button3 = this.GetControl<Button>("__button3");
			Button __button4 = this.GetControl<Button>("__button4");
			GridFilterAction action = (GridFilterAction)this.Action;
			this.Loaded += new System.EventHandler(action.DoLoaded);
			// RowEnterPress passes CancelEventArgs, so DoRowEnterPress can set Cancel on the
			// event.
			this.MainGrid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoRowEnterPress);
			this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			// The first drop-down column's change goes to DoProjceChange and the second's to
			// DoLogicChange, so the column order in the grid decides which handler runs.
			dropDownColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoProjceChange);
			dropDownColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoLogicChange);
			// The buttons are told apart only by these bindings: __button1 clears, __button2
			// deletes a row, __button3 filters and __button4 closes.
			__button1.Click += new System.EventHandler(action.DoClearClick);
			__button2.Click += new System.EventHandler(action.DoDelRowClick);
			__button3.Click += new System.EventHandler(action.DoFilterClick);
			__button4.Click += new System.EventHandler(action.DoCloseClick);
		}
		#endregion
	}
}
