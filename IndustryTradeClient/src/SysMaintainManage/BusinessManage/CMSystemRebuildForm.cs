/*
 * Binds the data-rebuild dialog to its action. InitializeAction first fetches each image, the
 * panel, every checkbox and the OK button by markup name into fields. It then casts the form's
 * Action to CMSystemRebuildAction and subscribes the action's handlers: checkbox Change events
 * through an EditBase cast, and clicks through ToggleButton or ButtonBase casts. All lookups run
 * before the cast and the subscriptions, so each handler attaches to a field that already holds
 * its control. Several checkboxes share one Change handler, so the action has to use the sender to
 * tell them apart.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 数据同步窗体类
    /// </summary>
    public class CMSystemRebuildForm : Form
    {
        /// <summary>
        /// Checkbox groups come in sets: an "all" box plus done and undone boxes for applications,
        /// tasks and messages, and read and unread boxes for messages; each set shares one Change
        /// handler.
        /// </summary>
        internal Galbenia.Windows.Controls.Image cmsq;
        internal Galbenia.Windows.Controls.Image gm;
        /// <summary>
        /// chkIniData has a Change handler of its own, DoIniDataChange, shared with no other box.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkIniData;
        /// <summary>
        /// GmManager is the one VPanel here; InitializeAction looks it up but attaches no event to
        /// it.
        /// </summary>
        internal Galbenia.Windows.Controls.VPanel GmManager;
        /// <summary>
        /// GmManager is the panel around the data checkboxes, so the action can show, hide or
        /// enable the group as a whole.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkGMData;
        /// <summary>
        /// chkOrders and chkCheckedOrders each get a Change and a Click handler. They share
        /// DoOrdersChange, but their clicks go to DoOrdersClick and DoCheckedOrdersClick
        /// respectively.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkOrders;
        internal Galbenia.Windows.Controls.CheckBox chkCheckedOrders;
        internal Galbenia.Windows.Controls.CheckBox chkDraft;
        internal Galbenia.Windows.Controls.CheckBox chkPriceTrack;
        /// <summary>
        /// chkAllApply, chkApplyDone and chkApplyUnDone all feed DoApplyChange. Adding a fourth
        /// apply box needs a matching subscription below and handling in that method.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkAllApply;
        internal Galbenia.Windows.Controls.CheckBox chkApplyDone;
        internal Galbenia.Windows.Controls.CheckBox chkApplyUnDone;
        /// <summary>
        /// The task set is wired like the apply set, with all three boxes going to DoTaskChange.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkAllTask;
        internal Galbenia.Windows.Controls.CheckBox chkTaskDone;
        internal Galbenia.Windows.Controls.CheckBox chkTaskUnDone;
        /// <summary>
        /// The message set uses DoMsgChange for all three of its boxes.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkAllMsg;
        internal Galbenia.Windows.Controls.CheckBox chkMsgRead;
        internal Galbenia.Windows.Controls.CheckBox chkMsgUnRead;
        /// <summary>
        /// chkAllSchedule has no done or undone partners, and DoScheduleChange is subscribed to it
        /// alone.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkAllSchedule;
        /// <summary>
        /// btnOk is the only button field, and its Click goes to the action's btnOKClick.
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnOk;

        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so stepping
        /// under Just My Code skips over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // The two images get no handlers here; they are looked up only to be reachable from
            // the action.
            this.cmsq = this.GetControl<Galbenia.Windows.Controls.Image>("cmsq");
            this.gm = this.GetControl<Galbenia.Windows.Controls.Image>("gm");
            // Each lookup string has to match the control's name in the markup, and the field
            // names here mirror those strings.
            this.chkIniData = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkIniData");
            this.GmManager = this.GetControl<Galbenia.Windows.Controls.VPanel>("GmManager");
            this.chkGMData = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkGMData");
            this.chkOrders = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkOrders");
            this.chkCheckedOrders = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCheckedOrders");
            this.chkDraft = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkDraft");
            this.chkPriceTrack = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkPriceTrack");
            this.chkAllApply = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAllApply");
            // The done and undone lookups for each set sit directly after that set's all box,
            // matching the order of the subscriptions below.
            this.chkApplyDone = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkApplyDone");
            this.chkApplyUnDone = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkApplyUnDone");
            this.chkAllTask = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAllTask");
            this.chkTaskDone = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkTaskDone");
            this.chkTaskUnDone = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkTaskUnDone");
            this.chkAllMsg = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAllMsg");
            this.chkMsgRead = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMsgRead");
            this.chkMsgUnRead = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMsgUnRead");
            this.chkAllSchedule = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAllSchedule");
            // btnOk is the last lookup. Every field is assigned before the cast below, so a failed
            // cast still leaves them set.
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // The cast requires the form's Action to be a CMSystemRebuildAction.
            CMSystemRebuildAction _action = ((CMSystemRebuildAction)(this.Action));
            ((Galbenia.Windows.Controls.EditBase)(this.chkIniData)).Change+=new System.EventHandler(_action.DoIniDataChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkGMData)).Change+=new System.EventHandler(_action.DoGMDataChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkOrders)).Change+=new System.EventHandler(_action.DoOrdersChange);
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.chkOrders)).Click+=new System.EventHandler(_action.DoOrdersClick);
            ((Galbenia.Windows.Controls.EditBase)(this.chkCheckedOrders)).Change+=new System.EventHandler(_action.DoOrdersChange);
            ((Galbenia.Windows.Controls.Primitives.ToggleButton)(this.chkCheckedOrders)).Click+=new System.EventHandler(_action.DoCheckedOrdersClick);
            ((Galbenia.Windows.Controls.EditBase)(this.chkDraft)).Change+=new System.EventHandler(_action.DoDraftChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkPriceTrack)).Change+=new System.EventHandler(_action.DoPriceTrackChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkAllApply)).Change+=new System.EventHandler(_action.DoApplyChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkApplyDone)).Change+=new System.EventHandler(_action.DoApplyChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkApplyUnDone)).Change+=new System.EventHandler(_action.DoApplyChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkAllTask)).Change+=new System.EventHandler(_action.DoTaskChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkTaskDone)).Change+=new System.EventHandler(_action.DoTaskChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkTaskUnDone)).Change+=new System.EventHandler(_action.DoTaskChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkAllMsg)).Change+=new System.EventHandler(_action.DoMsgChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkMsgRead)).Change+=new System.EventHandler(_action.DoMsgChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkMsgUnRead)).Change+=new System.EventHandler(_action.DoMsgChange);
            ((Galbenia.Windows.Controls.EditBase)(this.chkAllSchedule)).Change+=new System.EventHandler(_action.DoScheduleChange);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnOk)).Click+=new System.EventHandler(_action.btnOKClick);
        }
    }
}
