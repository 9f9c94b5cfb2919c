/*
 * Wires a task query form to QueryGetTaskAction. InitializeAction resolves the date, text,
 * checkbox, dropdown and memo editors, several buttons and three grids by name into fields. It
 * then hands three grid data-bind events and eight clicks, seven from buttons and one from a
 * label, to the action. Each grid reports AfterDataBind to a different handler, so work done after
 * binding is kept separate per grid.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill {
    
    
    public class QueryGetTaskForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.VPanel isOver1;
        internal Galbenia.Windows.Controls.Label isOver;
        internal Galbenia.Windows.Controls.DateEdit InputDate;
        internal Galbenia.Windows.Controls.TextEdit number;
        internal Galbenia.Windows.Controls.DateEdit beginDate;
        internal Galbenia.Windows.Controls.DateEdit overDate;
        internal Galbenia.Windows.Controls.CheckBox isEarly;
        internal Galbenia.Windows.Controls.DropDownEdit presetTimeType;
        internal Galbenia.Windows.Controls.TextEdit subject;
        internal Galbenia.Windows.Controls.MemoEdit summary;
        internal Galbenia.Windows.Controls.Button InIn;
        internal Galbenia.Windows.Controls.Button DeIn;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid1;
        internal Galbenia.Windows.Controls.Button InPar;
        internal Galbenia.Windows.Controls.Button DePar;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;
        internal Galbenia.Windows.Controls.Button SelectAll;
        internal Galbenia.Windows.Controls.Button CancelAll;
        internal Galbenia.Windows.Controls.Button DownAff;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.Button OkPostil;
        internal Galbenia.Windows.Controls.Button OverPostil;
        internal Galbenia.Windows.Controls.Button btnTimeType;
        internal Galbenia.Windows.Controls.Button btnClose;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Each cast must match the control's real type or it throws InvalidCastException. A
            // null lookup is stored as is and only fails when a handler is attached to that field
            // below.
            this.queryParams = ((Galbenia.Windows.Controls.HiddenField)(this.GetControl("queryParams")));
            this.lblCondition = ((Galbenia.Windows.Controls.Label)(this.GetControl("lblCondition")));
            // isOver1 is a VPanel and isOver is a Label: two distinct controls with separate
            // lookup keys, and neither gets a handler here.
            this.isOver1 = ((Galbenia.Windows.Controls.VPanel)(this.GetControl("isOver1")));
            this.isOver = ((Galbenia.Windows.Controls.Label)(this.GetControl("isOver")));
            this.InputDate = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("InputDate")));
            this.number = ((Galbenia.Windows.Controls.TextEdit)(this.GetControl("number")));
            this.beginDate = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("beginDate")));
            this.overDate = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("overDate")));
            this.isEarly = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("isEarly")));
            this.presetTimeType = ((Galbenia.Windows.Controls.DropDownEdit)(this.GetControl("presetTimeType")));
            this.subject = ((Galbenia.Windows.Controls.TextEdit)(this.GetControl("subject")));
            this.summary = ((Galbenia.Windows.Controls.MemoEdit)(this.GetControl("summary")));
            this.InIn = ((Galbenia.Windows.Controls.Button)(this.GetControl("InIn")));
            this.DeIn = ((Galbenia.Windows.Controls.Button)(this.GetControl("DeIn")));
            this.grid1 = ((Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)(this.GetControl("grid1")));
            this.InPar = ((Galbenia.Windows.Controls.Button)(this.GetControl("InPar")));
            this.DePar = ((Galbenia.Windows.Controls.Button)(this.GetControl("DePar")));
            this.grid2 = ((Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)(this.GetControl("grid2")));
            this.SelectAll = ((Galbenia.Windows.Controls.Button)(this.GetControl("SelectAll")));
            this.CancelAll = ((Galbenia.Windows.Controls.Button)(this.GetControl("CancelAll")));
            this.DownAff = ((Galbenia.Windows.Controls.Button)(this.GetControl("DownAff")));
            // __label1 is held only in a local, so the Click handler attached below is its only
            // tie to the action, and no other code reaches it through a field.
            global::Galbenia.Windows.Controls.Label __label1 = ((global::Galbenia.Windows.Controls.Label)(this.GetControl("__label1")));
            this.grid = ((Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)(this.GetControl("grid")));
            this.OkPostil = ((Galbenia.Windows.Controls.Button)(this.GetControl("OkPostil")));
            this.OverPostil = ((Galbenia.Windows.Controls.Button)(this.GetControl("OverPostil")));
            this.btnTimeType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnTimeType")));
            this.btnClose = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnClose")));
            // The cast to QueryGetTaskAction must succeed before any subscription; another action
            // type throws here, with every control field already assigned.
            global::IndustryTradeClient.WorkTable.BusinessManage.TaskBill.QueryGetTaskAction action = ((global::IndustryTradeClient.WorkTable.BusinessManage.TaskBill.QueryGetTaskAction)(this.Action));
            // grid1, grid2 and grid each report AfterDataBind to their own handler
            // (DoPriAfterDataBind, DoJoinAfterDataBind and DoAfterDataBind), so code run after one
            // grid binds does not run for the other two.
            this.grid1.AfterDataBind += new System.EventHandler(action.DoPriAfterDataBind);
            this.grid2.AfterDataBind += new System.EventHandler(action.DoJoinAfterDataBind);
            this.SelectAll.Click += new System.EventHandler(action.DoSelectAll);
            this.CancelAll.Click += new System.EventHandler(action.DoCancelAll);
            this.DownAff.Click += new System.EventHandler(action.DoDownAffix);
            // A label's click, not a button's, runs DoIEDownloadErrorPrompt, so that handler is
            // reached only through __label1.
            __label1.Click += new System.EventHandler(action.DoIEDownloadErrorPrompt);
            this.grid.AfterDataBind += new System.EventHandler(action.DoAfterDataBind);
            this.OkPostil.Click += new System.EventHandler(action.DoOkPostil);
            this.OverPostil.Click += new System.EventHandler(action.DoOverPostil);
            this.btnTimeType.Click += new System.EventHandler(action.DoSaveTimeTypeClick);
            // Handlers are attached with +=, so calling this method a second time would run each
            // of them twice per event.
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
        }
    }
}
