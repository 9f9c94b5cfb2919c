/*
 * Resolves the grid, title label and select button from the loaded layout and connects the grid's
 * AfterDataBind and the button's Click to BillQtyInputAction, which must be this form's Action for
 * the cast to succeed.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace CommonClient.Selector
{
    public class BillQtyInputForm : Galbenia.Windows.Controls.Form
    {
        protected override void InitializeAction()
        {
            this.lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnSelected = base.GetControl<Button>("btnSelected");
            BillQtyInputAction action = (BillQtyInputAction) Action;
            this.grid.AfterDataBind += new EventHandler(action.DoAfterDataBind);
            this.btnSelected.Click += new EventHandler(action.OnSelectedClick);
        }
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Button btnSelected;
    }
}
