/*
 * Form with a grid, a ReturnData hidden field and two buttons; it sends the recalculate and close
 * clicks to CostInputAction.
 */
using Galbenia.Windows.Controls;
namespace CommonClient.CostCalculate
{
	public class CostInputForm : Form
	{
		#region 已生成代码
		internal XWGrid MainGrid;
		internal HiddenField ReturnData;
		internal Button btnReCalc;
		internal Button btnClose;
		protected override void InitializeAction()
		{
			this.MainGrid = this.GetControl<XWGrid>("MainGrid");
			this.ReturnData = this.GetControl<HiddenField>("ReturnData");
			this.btnReCalc = this.GetControl<Button>("btnReCalc");
			this.btnClose = this.GetControl<Button>("btnClose");
			// No form load or grid event is wired, so the action only acts when one of the two
			// buttons is clicked.
			CostInputAction action = (CostInputAction)this.Action;
			this.btnReCalc.Click += new System.EventHandler(action.DobtnReCalcClick);
			this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
		}
		#endregion
	}
}
