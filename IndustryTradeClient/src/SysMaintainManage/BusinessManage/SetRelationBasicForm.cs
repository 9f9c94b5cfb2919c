/*
 * Connects a dialog holding a tree, a grid and three buttons to a SetRelationBasicAction. The
 * form's Loaded event, tree node rendering and selection changes, grid row double-clicks and the
 * button clicks all run methods on that action.
 */
using Galbenia.Windows.Controls;
using System;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SetRelationBasicForm : Form
    {
        internal Label label1;
        internal TreeView tvList;
        internal CMXWGrid grid;

        public SetRelationBasicForm()
        {
        }

        protected override void InitializeAction()
        {
            label1 = GetControl<Label>("label1");
            tvList = GetControl<TreeView>("tvList");
            grid = GetControl<CMXWGrid>("grid");
            // The three buttons are looked up by generated names and kept only as locals, so
            // nothing outside InitializeAction can reach them. If those names change, these
            // strings must change too.
            Button clearButton = GetControl<Button>("__button1");
            Button okButton = GetControl<Button>("__button2");
            Button cancelButton = GetControl<Button>("__button3");

            SetRelationBasicAction action = (SetRelationBasicAction)Action;
            Loaded += action.DoFormLoaded;
            tvList.TreeNodeRendering += action.OnUserTreeNodeRendering;
            tvList.SelectionChanged += action.OnTvLeftChanged;
            grid.RowDoubleClick += action.DoModifyClick;
            clearButton.Click += action.DoClearClick;
            okButton.Click += action.DoOkClick;
            cancelButton.Click += action.DoCancelClick;
        }
    }
}
