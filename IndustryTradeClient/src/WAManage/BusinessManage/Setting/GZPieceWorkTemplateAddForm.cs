/*
 * Stores a title, two text edits and a check box from the form, and hands two events to a
 * GZPieceWorkTemplateAddAction: cbUse's DataBind and the click of a button that gets no field.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient.WAManage.BusinessManage.Setting;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    public class GZPieceWorkTemplateAddForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal TextEdit txtUserCode;
        internal TextEdit txtName;
        internal CheckBox cbUse;

        protected override void InitializeAction()
        {
            this.lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.txtUserCode = base.GetControl<TextEdit>("txtUserCode");
            this.txtName = base.GetControl<TextEdit>("txtName");
            this.cbUse = base.GetControl<CheckBox>("cbUse");
            // __button1 gets no field, so the rest of this class cannot reach it; its one role
            // here is to run DoOkClick when clicked.
            Button __button1 = base.GetControl<Button>("__button1");
            GZPieceWorkTemplateAddAction _action = (GZPieceWorkTemplateAddAction)this.Action;
            this.cbUse.DataBind += _action.DoCheckBoxDataBind;
            __button1.Click += _action.DoOkClick;
        }
    }
}
