using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class BaseRightsSetNewForm : Form
    {
        internal Button btnAddGroup;
        internal Button btnSetAll;
        internal Button btnSetNone;
        internal Button help;
        internal Button btnExit;
        internal Label Optionlb;
        internal DropDownEdit ddeBaseType;
        internal CheckBox cbStat;
        internal Label ShowOption;
        internal TreeView LeftTree;
        internal TreeView BaseTree;
        internal CMXWGrid grid;
        internal PopupMenu groupMenu;
        internal MenuItem modifyGroup;
        internal MenuItem deleteGroup;
        internal MenuItem copyGroup;
        internal MenuItem setGroup;


        protected override void InitializeAction()
        {
            btnAddGroup = GetControl<Button>("btnAddGroup");
            btnSetAll = GetControl<Button>("btnSetAll");
            btnSetNone = GetControl<Button>("btnSetNone");
            help = GetControl<Button>("help");
            btnExit = GetControl<Button>("btnExit");
            Optionlb = GetControl<Label>("Optionlb");
            ddeBaseType = GetControl<DropDownEdit>("ddeBaseType");
            cbStat = GetControl<CheckBox>("cbStat");
            ShowOption = GetControl<Label>("ShowOption");
            LeftTree = GetControl<TreeView>("LeftTree");
            BaseTree = GetControl<TreeView>("BaseTree");
            grid = GetControl<CMXWGrid>("grid");
            MultiSelectColumn MsCG = GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            groupMenu = GetControl<PopupMenu>("groupMenu");
            modifyGroup = GetControl<MenuItem>("modifyGroup");
            deleteGroup = GetControl<MenuItem>("deleteGroup");
            copyGroup = GetControl<MenuItem>("copyGroup");
            setGroup = GetControl<MenuItem>("setGroup");

            BaseRightsSetNewAction action = (BaseRightsSetNewAction)Action;
            btnAddGroup.Click += new System.EventHandler(action.BtnAddGroup);
            btnSetAll.Click += new System.EventHandler(action.BtnSetAllOrSetNull);
            btnSetNone.Click += new System.EventHandler(action.BtnSetAllOrSetNull);
            help.Click += new System.EventHandler(action.HClick);
            btnExit.Click += new System.EventHandler(action.BtnExit);
            ddeBaseType.Change += new System.EventHandler(action.DoBaseTypeChange);
            cbStat.Click += new System.EventHandler(action.DoStatsClick);
            LeftTree.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.LeftTreeRendering);
            BaseTree.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.BaseTreeRendering);
            MsCG.Change += new System.EventHandler<ColumnChangeEventArgs>(action.ChoseChange);
            groupMenu.Opening += new System.EventHandler(action.OnOpening);
            modifyGroup.Click += new System.EventHandler(action.OnModifyGroup);
            deleteGroup.Click += new System.EventHandler(action.OnDeleteGroup);
            copyGroup.Click += new System.EventHandler(action.OnCopyGroup);
            setGroup.Click += new System.EventHandler(action.OnSetGroup);
        }
    }
}
