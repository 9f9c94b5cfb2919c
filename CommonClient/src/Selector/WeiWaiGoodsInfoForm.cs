/*
 * Form with a selector edit, an input-qty checkbox and a grid with a multi-select column.
 * InitializeAction wires the checkbox change, the grid's pre-binding and cell-edit events, the
 * select column and one button to WeiWaiGoodsInfoAction.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace CommonClient.Selector
{
	public class WeiWaiGoodsInfoForm : Form
	{
		#region 已生成代码
		internal HiddenField retRecords;
		internal XWSelectorEdit edtPtype;
		internal CheckBox chkInputQty;
		internal CMXWGrid grid;
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<HiddenField>("retRecords");
			this.edtPtype = this.GetControl<XWSelectorEdit>("edtPtype");
			this.chkInputQty = this.GetControl<CheckBox>("chkInputQty");
			this.grid = this.GetControl<CMXWGrid>("grid");
			MultiSelectColumn multiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
			Button __button1 = this.GetControl<Button>("__button1");
			WeiWaiGoodsInfoAction action = (WeiWaiGoodsInfoAction)this.Action;
			// The checkbox's Change uses plain EventArgs, while the grid column's Change below
			// carries ColumnChangeEventArgs.
			this.chkInputQty.Change += new System.EventHandler(action.DoCheckBoxChange);
			// BeforeDataBind lets the action run DoBeforeDataBind before the grid binds its rows.
			this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
			this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);
			__button1.Click += new System.EventHandler(action.DoBtnSeleceClick);
		}
		#endregion
	}
}
