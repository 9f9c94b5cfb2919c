/*
 * Connects the MSelector gaml layout to an MSelectorAction. InitializeAction first looks up each
 * named control and stores it in a field. It then attaches the controls' events to the action's
 * handlers for filtering, tree navigation, the grid, and the select, select-all, add and
 * previous-level buttons. The form keeps no logic of its own; selection rules such as the level
 * check live in the action.
 */
using System;
using Carpa;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Net;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public class MSelectorForm : Form
    {
        /// <summary>
        /// Receives the records the user picks.
        /// </summary>
        internal HiddenField retRecords;

        /// <summary>
        /// Holds the grid's query parameters; the action reads parID from it when adding.
        /// </summary>
        internal HiddenField queryParams;

        internal Label lblClassPath;

        /// <summary>
        /// 过滤文本框。
        /// </summary>
        internal SelectorEdit edtFilter;

        /// <summary>
        /// Tree of categories used to move between levels of base information.
        /// </summary>
        internal TreeView BaseInfoTree;

        /// <summary>
        /// 表格。
        /// </summary>
        internal CMXWGrid grid;
        /// <summary>
        /// 选择按钮。
        /// </summary>
        internal Button btnSelect;
        /// <summary>
        /// 全选按钮。
        /// </summary>
        internal Button btnSelectAll;
        /// <summary>
        /// 增加按钮
        /// </summary>
        internal Button btnAdd;

        
        internal Button btnPreLevel;

        /// <summary>
        /// Retrieved here, but this method gives it no click handler.
        /// </summary>
        internal Button btnExit;

        /// <summary>
        /// 展开折叠复选框。
        /// </summary>
        internal CheckBox chkExpandAll;
        /// <summary>
        /// 匹配方式复选框。
        /// </summary>
        internal CheckBox chkMatch;

        public MSelectorForm() { }

        protected override void InitializeAction()
        {
            // Control names are looked up as written in the gaml layout, so renaming a control
            // there also means changing these strings.
            retRecords = GetControl<HiddenField>("retRecords");
            queryParams = GetControl<HiddenField>("queryParams");
            lblClassPath = GetControl<Label>("lblClassPath");
            chkMatch = GetControl<CheckBox>("chkMatch");
            edtFilter = GetControl<SelectorEdit>("edtFilter");
            BaseInfoTree = GetControl<TreeView>("BaseInfoTree");
            chkExpandAll = GetControl<CheckBox>("chkExpandAll");
            grid = GetControl<CMXWGrid>("grid");
            btnSelect = GetControl<Button>("btnSelect");
            btnSelectAll = GetControl<Button>("btnSelectAll");
            btnAdd = GetControl<Button>("btnAdd");
            btnPreLevel = GetControl<Button>("btnPreLevel");
            btnExit = GetControl<Button>("btnExit");

            // The cast requires Action to be an MSelectorAction; any other type throws
            // InvalidCastException.
            MSelectorAction action = (MSelectorAction)Action;
            Loading += new EventHandler(action.OnFormLoading);
            Loaded += new EventHandler(action.OnFormLoaded);
            edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
            edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
            BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
            chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
            grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            // Double-clicks go to the overridden handler, which applies the level check before
            // selecting.
            grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
            btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
            // The add button opens the modal MtypeInfo editor through the action.
            btnAdd.Click += new EventHandler(action.BtnAddClick);
            btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
        }
    }
}
