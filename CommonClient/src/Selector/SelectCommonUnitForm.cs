/*
 * Binds the unit dialog's title label, grid and two buttons from markup and hooks their events to
 * SelectCommonUnitAction. Loading checks for an empty grid, a row double-click or the select
 * button returns the chosen unit, and the delete button removes it. The action reads these
 * internal fields, which stay null until InitializeAction runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
 
namespace CommonClient.Selector
{
	/// <summary>
	/// SelectCommonUnitForm
	/// </summary>
	public partial class SelectCommonUnitForm:Form
	{
	
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
		 internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		 internal Galbenia.Windows.Controls.Button btnDeleted;
		 internal Galbenia.Windows.Controls.Button btnSelected;
		protected override void InitializeAction()
		{
			this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			this.btnDeleted = this.GetControl<Galbenia.Windows.Controls.Button>("btnDeleted");
			this.btnSelected = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelected");
			// Action must be a SelectCommonUnitAction; any other type makes the cast null and the
			// next subscription throws.
			SelectCommonUnitAction action = this.Action as SelectCommonUnitAction;
			this.Loaded += new EventHandler(action.DoFormLoaded);
			this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
			this.btnDeleted.Click += new EventHandler(action.OnDeletedClick);
			this.btnSelected.Click += new EventHandler(action.OnSelectedClick);
		}
	}
}
