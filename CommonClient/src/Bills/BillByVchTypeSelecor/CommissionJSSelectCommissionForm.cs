namespace CommonClient.Bills.BillByVchTypeSelecor
{ 
	/// <summary>
    /// form页面类。
    /// </summary>
	public partial class CommissionJSSelectCommissionForm : Galbenia.Windows.Controls.Form
	{
	}
}
