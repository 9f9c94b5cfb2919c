/*
 * Binds the controls of a list screen (tree, grid, filter box, toolbar and two popup menus) to the
 * handlers of a BtypeListAction. InitializeAction first fetches each control by its string name
 * into the matching internal field. It then casts the form's Action to BtypeListAction and
 * subscribes that action's methods to the controls' events. The form holds the references and
 * routes the events, while the handlers live on the action. The fetches must come before the
 * subscriptions, because each subscription reads a field that a fetch has just set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// The fields are internal, so other code in the same assembly can read them. They are
    /// reference types that nothing else here assigns, so they stay null until InitializeAction has
    /// run.
    /// </summary>
    public class BtypeListForm : Form
    {
        /// <summary>
        /// 打印报表
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// 打印功能
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// 刷新按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        /// <summary>
        /// 添加下级
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrior;
        /// <summary>
        /// 添加同级
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClassed;
        /// <summary>
        /// 添加菜单
        /// </summary>
        internal PopupMenu meSaveBase;
        /// <summary>
        /// 编辑按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        /// <summary>
        /// 删除按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        /// <summary>
        /// 类别下级
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSubClass;
        /// <summary>
        /// 菜单
        /// </summary>
        internal PopupMenu meSaveSubBase;
        /// <summary>
        /// 列表视图
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnList;
        /// <summary>
        /// 帮助按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// 业务伙伴分类路径
        /// </summary>
        internal Label lblClassPath;
        /// <summary>
        /// 过滤按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        /// <summary>
        /// 搜索输入框
        /// </summary>
        internal TextEdit edtFilter;
        /// <summary>
        /// 搜索按钮
        /// </summary>
        internal SpeedButton btnSearch;
        /// <summary>
        /// 树控件
        /// </summary>
        internal TreeView BaseInfoTree;
        /// <summary>
        /// 全部展开状态
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkExpandAll;
        /// <summary>
        /// 网格控件
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so with Just
        /// My Code on, stepping passes over it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // The literal name string selects the control, not the field name. A field can be
            // renamed without touching its key, but editing the key changes which control is
            // fetched.
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<PopupMenu>("meSaveBase");
            // The two menu items are kept only in locals, because they are needed just long enough
            // to attach Click: __menuItem1 to DoCopyAdd below and __menuItem2 to DoCopyCategory.
            Galbenia.Windows.Controls.MenuItem __menuItem1 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem __menuItem2 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.edtFilter = this.GetControl<TextEdit>("edtFilter");
            this.btnSearch = this.GetControl<SpeedButton>("btnSearch");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action holds another type, so this
            // form works only with a BtypeListAction. This one local is the target of every
            // handler below.
            BtypeListAction action = ((BtypeListAction)(this.Action));
            // Loaded is the one subscription on the form itself rather than on a child control.
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            // BtnRefreshData is attached twice, here and to grid.RefreshMenuClick, so the toolbar
            // button and the grid's refresh menu run the same handler.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(action.DoPrior);
            this.btnClassed.Click += new System.EventHandler(action.DoAdd);
            __menuItem1.Click += new System.EventHandler(action.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(action.DoCategory);
            __menuItem2.Click += new System.EventHandler(action.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(action.DoListBase);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            // GridOperation raises three separate events for filter, locate and refresh. Its
            // refresh goes to DoGridRefresh, a different handler from BtnRefreshData.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.edtFilter.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(action.btnSearch_Click);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            // LayerChange and GetRowNo are typed with XWGridLayerChangeEventArgs and
            // DataGridGetRowNoEventArgs, so DoOnLayerChange and DoGetRowNo must accept those
            // argument types. The other grid events use plain EventHandler, as does
            // edtFilter.KeyDown with its KeyEventArgs.
            this.grid.LayerChange += new System.EventHandler<XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(action.OnGridSelectionChanged);
            // Handlers are added with += and never removed here. If InitializeAction ran a second
            // time, each handler would be attached again and run twice per event.
            this.grid.GetRowNo += new System.EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
        }
    }
}
