/*
 * Binds an edit form's controls to fields and wires four events to a PriceFollowEditAction. The
 * form has two selectors, btype and ptype. A page control holds three tab pages, and each page has
 * the same four number editors for cost price, sale price, cost discount and sale discount. The
 * editor names carry no suffix on the base page, 1 on the first extra page and 2 on the second.
 * InitializeAction looks up all controls by name, casts Action, then subscribes handlers. The
 * number editors and tab pages get no handlers, so only selector changes and the sure button reach
 * the action besides Loaded.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.StockManage.Report
{ 
	public partial class PriceFollowEditForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		internal Galbenia.Windows.Controls.VPanel vpanel;
		internal Galbenia.Windows.Controls.XWSelectorEdit btype;
		internal Galbenia.Windows.Controls.XWSelectorEdit ptype;
		internal Galbenia.Windows.Controls.PageControl pcMain;
		internal Galbenia.Windows.Controls.TabPage tabpagebase;
		/// <summary>
		/// On the base tab the four editors have no suffix. Code that walks the three pages must
		/// treat this set as index zero.
		/// </summary>
		internal Galbenia.Windows.Controls.NumberEdit edtCostPrice;
		internal Galbenia.Windows.Controls.NumberEdit edtSalePrice;
		internal Galbenia.Windows.Controls.NumberEdit edtCostDiscount;
		internal Galbenia.Windows.Controls.NumberEdit edtSaleDiscount;
		internal Galbenia.Windows.Controls.TabPage tabpagefz1;
		/// <summary>
		/// This is the first extra tab's set of the same four editors.
		/// </summary>
		internal Galbenia.Windows.Controls.NumberEdit edtCostPrice1;
		internal Galbenia.Windows.Controls.NumberEdit edtSalePrice1;
		internal Galbenia.Windows.Controls.NumberEdit edtCostDiscount1;
		internal Galbenia.Windows.Controls.NumberEdit edtSaleDiscount1;
		internal Galbenia.Windows.Controls.TabPage tabpagefz2;
		/// <summary>
		/// This is the second extra tab's set. Adding a page means adding four more fields and four
		/// more lookups.
		/// </summary>
		internal Galbenia.Windows.Controls.NumberEdit edtCostPrice2;
		internal Galbenia.Windows.Controls.NumberEdit edtSalePrice2;
		internal Galbenia.Windows.Controls.NumberEdit edtCostDiscount2;
		internal Galbenia.Windows.Controls.NumberEdit edtSaleDiscount2;
		/// <summary>
		/// sure is a plain Button whose Click goes to btnOKClick. btnColse is a CloseButton and
		/// gets no handler here.
		/// </summary>
		internal Galbenia.Windows.Controls.Button sure;
		internal Galbenia.Windows.Controls.CloseButton btnColse;
#pragma warning restore 169
		#endregion

		/// <summary>
		/// Lookups come before the cast and the subscriptions, so every field is set before += uses
		/// it.
		/// </summary>
		protected override void InitializeAction()
		{
			this.vpanel = this.GetControl<Galbenia.Windows.Controls.VPanel>("vpanel");
			this.btype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("btype");
			this.ptype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("ptype");
			this.pcMain = this.GetControl<Galbenia.Windows.Controls.PageControl>("pcMain");
			this.tabpagebase = this.GetControl<Galbenia.Windows.Controls.TabPage>("tabpagebase");
			this.edtCostPrice = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostPrice");
			this.edtSalePrice = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSalePrice");
			this.edtCostDiscount = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostDiscount");
			this.edtSaleDiscount = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSaleDiscount");
			this.tabpagefz1 = this.GetControl<Galbenia.Windows.Controls.TabPage>("tabpagefz1");
			this.edtCostPrice1 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostPrice1");
			this.edtSalePrice1 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSalePrice1");
			this.edtCostDiscount1 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostDiscount1");
			this.edtSaleDiscount1 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSaleDiscount1");
			this.tabpagefz2 = this.GetControl<Galbenia.Windows.Controls.TabPage>("tabpagefz2");
			this.edtCostPrice2 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostPrice2");
			this.edtSalePrice2 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSalePrice2");
			this.edtCostDiscount2 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCostDiscount2");
			this.edtSaleDiscount2 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtSaleDiscount2");
			this.sure = this.GetControl<Galbenia.Windows.Controls.Button>("sure");
			this.btnColse = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
			// The cast throws an InvalidCastException if Action is not a PriceFollowEditAction.
			PriceFollowEditAction action = (PriceFollowEditAction)this.Action;
			this.Loaded += new System.EventHandler(action.DoFormLoaded);
			// Changing either selector notifies the action through its own handler: OnBtypeChange
			// or OnPtypeChange.
			this.btype.Change += new System.EventHandler(action.OnBtypeChange);
			this.ptype.Change += new System.EventHandler(action.OnPtypeChange);
			this.sure.Click += new System.EventHandler(action.btnOKClick);
		}
	}
}
