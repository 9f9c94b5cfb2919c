/*
 * Binds a piece-work template screen with two grids, one for templates and one for their details.
 * InitializeAction looks up each control by name and casts Action to GZPieceWorkTemplateAction. It
 * then wires three template buttons, three detail buttons, help and close to the action's
 * handlers. Selecting a template row calls DoShowTemplateDetail, and double-clicking a row in
 * either grid calls the same handler as that grid's update button.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
using GIT = Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.WAManage.BusinessManage.Setting {
    public class GZPieceWorkTemplateForm : Galbenia.Windows.Controls.Form {
        internal CMControls.CMToolPrintButton btnPrint;
        
        internal CMControls.CMReportAction printAction;
        
        /// <summary>
        /// GIT.CMControls names the same namespace as the CMControls alias, so both spellings give
        /// the same control types.
        /// </summary>
        internal GIT.CMControls.CMToolButton btnTemplateAdd;
        
        internal GIT.CMControls.CMToolButton btnTemplateUpdate;
        
        internal GIT.CMControls.CMToolButton btnTemplateDelete;
        
        internal GIT.CMControls.CMToolButton btnAdd;
        
        internal GIT.CMControls.CMToolButton btnUpdate;
        
        internal GIT.CMControls.CMToolButton btnDelete;
        
        internal GIT.CMControls.CMToolButton btnHelp;
        
        internal GIT.CMControls.CMXWGrid gridTemplate;
        
        internal GIT.CMControls.CMXWGrid gridDetail;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnPrint = this.GetControl<CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMControls.CMReportAction>("printAction");
            this.btnTemplateAdd = this.GetControl<GIT.CMControls.CMToolButton>("btnTemplateAdd");
            this.btnTemplateUpdate = this.GetControl<GIT.CMControls.CMToolButton>("btnTemplateUpdate");
            this.btnTemplateDelete = this.GetControl<GIT.CMControls.CMToolButton>("btnTemplateDelete");
            this.btnAdd = this.GetControl<GIT.CMControls.CMToolButton>("btnAdd");
            this.btnUpdate = this.GetControl<GIT.CMControls.CMToolButton>("btnUpdate");
            this.btnDelete = this.GetControl<GIT.CMControls.CMToolButton>("btnDelete");
            this.btnHelp = this.GetControl<GIT.CMControls.CMToolButton>("btnHelp");
            // The close button is fetched under a generated name and kept as a local, so the form
            // exposes no field for it. It is reached only through its Click handler.
            CMControls.CMToolButton btnClose = this.GetControl<CMControls.CMToolButton>("__cMToolButton1");
            this.gridTemplate = this.GetControl<GIT.CMControls.CMXWGrid>("gridTemplate");
            this.gridDetail = this.GetControl<GIT.CMControls.CMXWGrid>("gridDetail");
            GZPieceWorkTemplateAction action = ((GZPieceWorkTemplateAction)(this.Action));
            this.btnTemplateAdd.Click += new System.EventHandler(action.BtnTemplateAddClick);
            this.btnTemplateUpdate.Click += new System.EventHandler(action.btnTemplateUpdateClick);
            this.btnTemplateDelete.Click += new System.EventHandler(action.btnTemplateDeleteClick);
            this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
            this.btnUpdate.Click += new System.EventHandler(action.btnUpdateClick);
            this.btnDelete.Click += new System.EventHandler(action.btnDeleteClick);
            this.btnHelp.Click += new System.EventHandler(action.btnHelp_Click);
            btnClose.Click += new System.EventHandler(action.btnCloseClick);
            // Fires when the template grid's selection changes; DoShowTemplateDetail is the only
            // handler tied to this event here.
            this.gridTemplate.SelectionChanged += new System.EventHandler(action.DoShowTemplateDetail);
            // RowRendering uses the generic EventHandler with DataGridRowRenderingEventArgs, so
            // DoRowRendering must take that argument type.
            this.gridTemplate.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.DoRowRendering);
            // Double-click reuses the update handlers, so btnTemplateUpdateClick and
            // btnUpdateClick must fit both EventHandler and the RowDoubleClick delegate type.
            // Changing either signature breaks both wirings.
            this.gridTemplate.RowDoubleClick += action.btnTemplateUpdateClick;
            this.gridDetail.RowDoubleClick += action.btnUpdateClick;
        }
    }
}
