/*
 * Wires a preset time type list dialog to PresetTimeTypeAction. A hidden retRecords field, the
 * grid and four buttons are looked up by name. Grid row double-clicks then go to OnRowDblClick,
 * and the add, modify, delete and cancel clicks go to DoAddType, DoModifyType, DoDeleteType and
 * DoCloseCheck.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 预设时间类型
    public class PresetTimeTypeForm : Form
    {

        internal HiddenField retRecords;
        internal CMXWGrid grid;
        internal Button btnAddType;
        internal Button btnModifyType;
        internal Button btnDeleteType;
        internal Button btnCancel;

        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnAddType = this.GetControl<Galbenia.Windows.Controls.Button>("btnAddType");
            this.btnModifyType = this.GetControl<Galbenia.Windows.Controls.Button>("btnModifyType");
            this.btnDeleteType = this.GetControl<Galbenia.Windows.Controls.Button>("btnDeleteType");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // Any Action other than a PresetTimeTypeAction makes this cast throw
            // InvalidCastException, before any handler is attached.
            PresetTimeTypeAction action = ((PresetTimeTypeAction)(this.Action));
            // A row double-click and btnModifyType are wired to separate handlers, OnRowDblClick
            // and DoModifyType.
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.btnAddType.Click += new System.EventHandler(action.DoAddType);
            this.btnModifyType.Click += new System.EventHandler(action.DoModifyType);
            this.btnDeleteType.Click += new System.EventHandler(action.DoDeleteType);
            this.btnCancel.Click += new System.EventHandler(action.DoCloseCheck);
        }
    }
}
