/*
 * Connects a small input form to RightGroupInputAction. InitializeAction looks up a hidden group
 * id, a title label, a name text edit, a memo edit and two buttons by their string names. It then
 * routes the two buttons' Click events to OnOkClick and OnCelClick on the action.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.XiWa;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PlugIn
{
    public class RightGroupInputForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField hdnGroupId;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lTitle;
        internal Galbenia.Windows.Controls.TextEdit groupName;
        internal Galbenia.Windows.Controls.MemoEdit groupMemo;
        internal Galbenia.Windows.Controls.Button btnOk;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.hdnGroupId = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hdnGroupId");
            this.lTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lTitle");
            this.groupName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("groupName");
            this.groupMemo = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("groupMemo");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // __button1 is kept only as a local, so nothing in this class can reach it after its
            // Click subscription below.
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            // The explicit cast throws InvalidCastException if this.Action is another action type.
            // This form therefore has to be paired with RightGroupInputAction.
            RightGroupInputAction _action = ((RightGroupInputAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnOk)).Click+=new System.EventHandler(_action.OnOkClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click+=new System.EventHandler(_action.OnCelClick);
        }
    }
}
