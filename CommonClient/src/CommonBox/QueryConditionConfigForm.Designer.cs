using System;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace CommonClient.CommonBox
{
    public partial class QueryConditionConfigForm : Form
    {
        #region M_Declare控件定义

        internal CMXWGrid MainGrid;
		internal ImageButton btnUp;
		internal ImageButton btnDown;
		internal Galbenia.Windows.Controls.Button btnReSet;
		internal Galbenia.Windows.Controls.Button btnOK;
		internal Galbenia.Windows.Controls.Button btnClose;

        #endregion

        #region M_Initial_InitializeComponent
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            MainGrid = base.GetControl<CMXWGrid>("MainGrid");
            btnUp = base.GetControl<ImageButton>("btnUp");
            btnDown = base.GetControl<ImageButton>("btnDown");
            btnReSet = base.GetControl<Galbenia.Windows.Controls.Button>("btnReSet");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnClose = base.GetControl<Galbenia.Windows.Controls.Button>("btnClose");

            
			//Gaml Action.Current.EventHandlers "QueryConditionConfigAction"
            QueryConditionConfigAction action = (QueryConditionConfigAction)base.Action;
			this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			this.MainGrid.CMCellRending += new EventHandler<DataGridCellRenderingEventArgs>(action.MainGridCellRendering);
			this.MainGrid.AfterDataBind += new EventHandler(action.MainGridAfterDataBind);
			this.btnUp.Click += new EventHandler(action.DobtnUpClick);
			this.btnDown.Click += new EventHandler(action.DobtnDownClick);
			this.btnReSet.Click += new EventHandler(action.btnReSetClick);
			this.btnOK.Click += new EventHandler(action.btnOKClick);
			this.btnClose.Click += new EventHandler(action.BtnCloseClick);
        }
        #endregion
    }
}
