/*
 * Binds a tabbed salary-item form's controls to fields and routes their events to a
 * GZSalaryItemAction. The action handles tab selection, grid binding and row double-clicks, two
 * buttons kept as locals, a checkbox, and the help, add, update, delete, save and close buttons.
 */
namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;

    public class GZSalaryItemForm : Form
    {
        internal PageControl pageControl;
        internal TabPage p1;
        internal CMXWGrid grid;
        internal TabPage p2;
        internal CheckBox cbDetain;
        internal DropDownEdit dpeDetain;
        internal Button btnHelp;
        internal Button btnAdd;
        internal Button btnUpdate;
        internal Button btnDelete;
        internal Button btnSave;
        internal Button btnClose;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.pageControl = base.GetControl<PageControl>("pageControl");
            this.p1 = base.GetControl<TabPage>("p1");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The two local buttons are matched by the names __button1 and __button2. __button1
            // calls DoDownClick and __button2 calls DoUpClick, so swapping the two lookups would
            // swap which handler each button calls.
            Button button = base.GetControl<Button>("__button1");
            Button button2 = base.GetControl<Button>("__button2");
            this.p2 = base.GetControl<TabPage>("p2");
            this.cbDetain = base.GetControl<CheckBox>("cbDetain");
            // dpeDetain and both tab pages are only looked up and get no handlers; on that group,
            // only cbDetain's Click is subscribed.
            this.dpeDetain = base.GetControl<DropDownEdit>("dpeDetain");
            this.btnHelp = base.GetControl<Button>("btnHelp");
            this.btnAdd = base.GetControl<Button>("btnAdd");
            this.btnUpdate = base.GetControl<Button>("btnUpdate");
            this.btnDelete = base.GetControl<Button>("btnDelete");
            this.btnSave = base.GetControl<Button>("btnSave");
            this.btnClose = base.GetControl<Button>("btnClose");
            // The cast throws InvalidCastException unless the form's Action is a
            // GZSalaryItemAction.
            GZSalaryItemAction action = (GZSalaryItemAction) base.Action;
            this.pageControl.Selected += new EventHandler(action.ChangeTab);
            // The grid subscribes BeforeDataBind as well as RowDoubleClick, so the action is
            // called both around binding and on row double-clicks.
            this.grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            this.grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            button.Click += new EventHandler(action.DoDownClick);
            button2.Click += new EventHandler(action.DoUpClick);
            this.cbDetain.Click += new EventHandler(action.CheckBoxClick);
            this.btnHelp.Click += new EventHandler(action.btnHelpClick);
            this.btnAdd.Click += new EventHandler(action.BtnItemAddClick);
            this.btnUpdate.Click += new EventHandler(action.btnItemUpdateClick);
            this.btnDelete.Click += new EventHandler(action.btnItemDeleteClick);
            this.btnSave.Click += new EventHandler(action.btnItemSaveClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
        }
    }
}
