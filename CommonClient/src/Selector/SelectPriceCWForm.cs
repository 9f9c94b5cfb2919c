/*
 * Form whose InitializeAction wires no controls; it only casts Action to SelectPriceCWAction.
 */
using Galbenia.Windows.Controls;
namespace CommonClient.Selector
{
	public class SelectPriceCWForm : Form
	{
		#region 已生成代码
		protected override void InitializeAction()
		{

			SelectPriceCWAction action = (SelectPriceCWAction)this.Action;
		}
		#endregion
	}
}
