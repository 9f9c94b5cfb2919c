/*
 * Looks up nine buttons by name, none kept in fields, and attaches them to MySoftWareEditAction.
 * Seven CMCustomButton2 controls all share DoButtonClick, one plain button calls DoSelectClick and
 * another calls DoCloseClick.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    public class MySoftWareEditForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // The seven custom buttons are locals, so nothing in this class holds them once
            // InitializeAction returns.
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton21 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton21");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton22 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton22");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton23 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton23");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton24 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton24");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton25 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton25");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton26 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton26");
            Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2 __cMCustomButton27 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCustomButton2>("__cMCustomButton27");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button __button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            // The explicit cast throws InvalidCastException if Action is not a
            // MySoftWareEditAction, before any handler is attached.
            MySoftWareEditAction _action = ((MySoftWareEditAction)(this.Action));
            // Because one handler serves all seven buttons, DoButtonClick has to tell them apart
            // from its arguments, not from which method ran. Adding another button means fetching
            // it above and adding a matching subscription here.
            __cMCustomButton21.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton22.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton23.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton24.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton25.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton26.Click+=new System.EventHandler(_action.DoButtonClick);
            __cMCustomButton27.Click+=new System.EventHandler(_action.DoButtonClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button1)).Click+=new System.EventHandler(_action.DoSelectClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__button2)).Click+=new System.EventHandler(_action.DoCloseClick);
        }
    }
}
