/*
 * Connects a dialog made of an image, a selector edit, a text box, a tree and four buttons to
 * DlaSonColAtypeAction. The override fetches each control by name and casts the form's Action to
 * that type. It then routes the selector's two events and each button's Click to action methods.
 * The image, text box and tree get no handlers here, so the action works with them through the
 * fields.
 */
namespace IndustryTradeClient.FAManage.Report
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Galbenia.Windows.Controls.Primitives;

    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    #endregion

    public class DlaSonColAtypeForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.Image imgLeft;
        internal Galbenia.Windows.Controls.XWSelectorEdit sedtAtype;
        internal Galbenia.Windows.Controls.TextEdit edtAtypeName;
        internal Galbenia.Windows.Controls.TreeView tvAtypeChilds;
        internal Galbenia.Windows.Controls.Button btnModify;
        internal Galbenia.Windows.Controls.Button btnDel;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;
    
        #region Initialization

        /// <summary>
        /// 初始化动作对象。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.imgLeft = this.GetControl<Galbenia.Windows.Controls.Image>("imgLeft");
            this.sedtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("sedtAtype");
            this.edtAtypeName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtAtypeName");
            this.tvAtypeChilds = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvAtypeChilds");
            this.btnModify = this.GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            this.btnDel = this.GetControl<Galbenia.Windows.Controls.Button>("btnDel");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            DlaSonColAtypeAction action = ((DlaSonColAtypeAction)(this.Action));
            // The selector edit feeds two handlers: a plain ButtonClick, and a SelectorSelected
            // event that carries SelectorSelectedEventArgs. Because of those event args,
            // sedtAtypeSelectorSelected must accept that type rather than plain EventArgs.
            this.sedtAtype.ButtonClick += new System.EventHandler(action.sedtAtypeClick);
            this.sedtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.sedtAtypeSelectorSelected);
            this.btnModify.Click += new System.EventHandler(action.btnModifyClick);
            this.btnDel.Click += new System.EventHandler(action.btnDelClick);
            // btnOK and btnCancel close out the dialog through DoOk and DoCancel. These are
            // separate methods from the btnModifyClick and btnDelClick handlers attached just
            // above.
            this.btnOK.Click += new System.EventHandler(action.DoOk);
            this.btnCancel.Click += new System.EventHandler(action.DoCancel);
        }
        #endregion
    }
}
