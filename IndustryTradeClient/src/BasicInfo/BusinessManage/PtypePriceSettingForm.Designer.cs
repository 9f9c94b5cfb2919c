namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;

    public class PtypePriceSettingForm : Galbenia.Windows.Controls.Form
    {

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        internal Galbenia.Windows.Controls.Button btnModifyShow;
        internal Galbenia.Windows.Controls.CloseButton btnExit;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            Galbenia.Windows.Controls.CheckBoxColumn __卍MainGrid卍checkBoxColumn1 = this.GetControl<Galbenia.Windows.Controls.CheckBoxColumn>("__卍MainGrid卍checkBoxColumn1");
            this.btnModifyShow = this.GetControl<Galbenia.Windows.Controls.Button>("btnModifyShow");
            this.btnExit = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnExit");

            PtypePriceSettingAction action = ((PtypePriceSettingAction)(this.Action));
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            ((Galbenia.Windows.Controls.Column)(__卍MainGrid卍checkBoxColumn1)).Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoFieldIsVisibleChange);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnModifyShow)).Click += new System.EventHandler(action.DoModifyShowClick);
        }
    }
}
