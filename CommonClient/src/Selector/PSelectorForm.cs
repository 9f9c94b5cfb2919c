/*
 * Binds the selector form's named controls to typed fields and routes their events to a
 * PSelectorAction. InitializeAction first looks up each control by its markup name. It then casts
 * the form's Action and subscribes the handlers, so every field is filled before any event is
 * attached. The action reaches these same controls through the internal fields, which is how it
 * reads the filters, the class tree and both grids. The hidden fields, labels, panels, match check
 * box and exit button are only looked up here and get no handler.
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
	public partial class PSelectorForm : Form
	{
		/// <summary>
		/// Like every field below, this stays null until InitializeAction has run.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField retRecords;
		 internal Galbenia.Windows.Controls.HiddenField queryParams;
		 internal Galbenia.Windows.Controls.HPanel pnlPathPlaceHolder;
		 internal Galbenia.Windows.Controls.Label lblClassPath;
		 internal Galbenia.Windows.Controls.CheckBox chkCrossSelect;
		 internal Galbenia.Windows.Controls.DropDownEdit edtFilterByQty;
		 internal Galbenia.Windows.Controls.Label lblFilterPlaceHolder;
		 internal Galbenia.Windows.Controls.HPanel pnlPlaceHolder;
		 internal Galbenia.Windows.Controls.CheckBox chkMatch;
		 internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
		 internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
		 internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
		 /// <summary>
		 /// grid gets the double-click, key-down, row-number and multi-select handlers, while
		 /// gridSelect below gets only its own row-number handler.
		 /// </summary>
		 internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		 internal Galbenia.Windows.Controls.ImageButton btnImage;
		 internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridSelect;
		 internal Galbenia.Windows.Controls.Button btnSelect;
		 internal Galbenia.Windows.Controls.Button btnSelectAll;
		 internal Galbenia.Windows.Controls.Button btnAdd;
		 internal Galbenia.Windows.Controls.Button btnCustomNumber;
		 internal Galbenia.Windows.Controls.Button btnPreLevel;
		 internal Galbenia.Windows.Controls.Button btnExit;
		/// <summary>
		/// The lookups must come before the subscriptions, because each += dereferences a field
		/// that GetControl fills.
		/// </summary>
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.pnlPathPlaceHolder = this.GetControl<Galbenia.Windows.Controls.HPanel>("pnlPathPlaceHolder");
			this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
			this.chkCrossSelect = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCrossSelect");
			this.edtFilterByQty = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtFilterByQty");
			this.lblFilterPlaceHolder = this.GetControl<Galbenia.Windows.Controls.Label>("lblFilterPlaceHolder");
			this.pnlPlaceHolder = this.GetControl<Galbenia.Windows.Controls.HPanel>("pnlPlaceHolder");
			this.chkMatch = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
			this.edtFilter = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
			this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
			this.chkExpandAll = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// The multi-select column is kept in a local rather than a field because it is needed
			// only to attach its Change handler below.
			MultiSelectColumn gridmultiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
			this.btnImage = this.GetControl<Galbenia.Windows.Controls.ImageButton>("btnImage");
			this.gridSelect = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("gridSelect");
			this.btnSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
			this.btnSelectAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
			this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
			this.btnCustomNumber = this.GetControl<Galbenia.Windows.Controls.Button>("btnCustomNumber");
			this.btnPreLevel = this.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
			this.btnExit = this.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
			// Action must be a PSelectorAction; with any other type the as-cast yields null and
			// the first subscription throws NullReferenceException.
			PSelectorAction action = this.Action as PSelectorAction;
			this.Loaded += new EventHandler(action.OnFormLoaded);
			this.Loading += new EventHandler(action.DoLoading);
			this.chkCrossSelect.Click += new EventHandler(action.DoCrossSelectClick);
			this.edtFilterByQty.Change += new EventHandler(action.DoFilterByQtyChange);
			// Pressing Enter in the filter box and clicking its button both go to
			// DoBtnPFilterClick, so either one starts the same filter.
			this.edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoBtnPFilterClick);
			this.edtFilter.ButtonClick += new EventHandler(action.DoBtnPFilterClick);
			// Double-click passes CancelEventArgs, so the handler can set Cancel on the control's
			// own double-click behaviour.
			this.edtFilter.DoubleClick += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFilterDoubleClick);
			this.BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
			this.BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
			this.chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
			// The action, not the grid, supplies row numbers through GetRowNo.
			this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
			this.grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
			this.grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
			gridmultiSelectColumn1.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
			this.btnImage.Click += new EventHandler(action.DoImageClick);
			// gridSelect has a row-number handler separate from grid's, so the two grids number
			// their rows independently.
			this.gridSelect.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoSelectGetRowNo);
			this.btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
			this.btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
			this.btnAdd.Click += new EventHandler(action.DoAddClick);
			this.btnCustomNumber.Click += new EventHandler(action.DoBtnCustomNumberClick);
			this.btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
		}
	}
}
