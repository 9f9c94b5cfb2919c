/*
 * Binds the employee selector's layout to OSelectorAction by fetching each control by name. It
 * then routes form lifecycle, filter editor, class tree, result grid and button events to action
 * handlers. The Action property must already hold an OSelectorAction, because the cast throws
 * otherwise.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using System.Windows;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class OSelectorForm : Galbenia.Windows.Controls.Form
    {
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal Label lblClassPath;
        internal CheckBox chkMatch;
        internal SelectorEdit edtFilter;
        internal TreeView BaseInfoTree;
        internal CheckBox chkExpandAll;
        internal CMXWGrid grid;
        internal Button btnSelect;
        internal Button btnSelectAll;
        internal Button btnAdd;
        internal Button btnPreLevel;
        internal Button btnExit;

        #region 窗体代码(OSelectorForm)

        protected override void InitializeAction()
        {
            retRecords = this.GetControl<HiddenField>("retRecords");
            queryParams = this.GetControl<HiddenField>("queryParams");
            lblClassPath = this.GetControl<Label>("lblClassPath");
            chkMatch = this.GetControl<CheckBox>("chkMatch");
            edtFilter = this.GetControl<SelectorEdit>("edtFilter");
            BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            chkExpandAll = this.GetControl<CheckBox>("chkExpandAll");
            grid = this.GetControl<CMXWGrid>("grid");
            btnSelect = this.GetControl<Button>("btnSelect");
            btnSelectAll = this.GetControl<Button>("btnSelectAll");
            btnAdd = this.GetControl<Button>("btnAdd");
            btnPreLevel = this.GetControl<Button>("btnPreLevel");
            btnExit = this.GetControl<Button>("btnExit");
            OSelectorAction action=(OSelectorAction)this.Action;
            // Loading and Loaded are both handled, giving the action separate hooks for the two
            // load stages.
            this.Loaded += new EventHandler(action.OnFormLoaded);
            this.Loading += new EventHandler(action.OnFormLoading);
            // Enter in the filter editor and a click on its button go to separate handlers.
            edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
            edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
            BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
            grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            // BeforeDataBind runs DoBeforeDataBind, which sets the tick column's visibility from
            // the row count before the rows are shown.
            grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
            btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
            // The add button is still wired here even though OSelectorAction.Initialize hides it.
            btnAdd.Click +=new EventHandler(action.DoBtnAddClick);
            // Pre-level is wired as well, although Initialize removes its option from the action's
            // selectOption list.
            btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
        }
        #endregion

    }
}
