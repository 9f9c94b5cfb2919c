/*
 * Shows product and registration details as labels and routes three clicks to the form's
 * AboutAction. InitializeAction looks up each label and the OK button by name. It then casts
 * Action and subscribes the two URL labels and the OK button to their handlers.
 */
using System;
using Galbenia.Windows.Controls;


using ClientCommonLibrary;

namespace IndustryTradeClient.SystemInfo
{
    public class AboutForm : Galbenia.Windows.Controls.Form
    {
		#region 控件申明....
        /// <summary>
        /// All label fields are looked up by name; only ProductUrl and CompanyUrl among them get a
        /// handler.
        /// </summary>
        internal Galbenia.Windows.Controls.Label ProductName;
        internal Galbenia.Windows.Controls.Label Build;
        internal Galbenia.Windows.Controls.Label RegCompanyName;
        internal Galbenia.Windows.Controls.Label RegArea;
        internal Galbenia.Windows.Controls.Label RegDogNo;
        internal Galbenia.Windows.Controls.Label RegUserCount;
        internal Galbenia.Windows.Controls.Label RegCardNo;
        internal Galbenia.Windows.Controls.Label RegFirstDate;
        internal Galbenia.Windows.Controls.Label RegDate;
        internal Galbenia.Windows.Controls.Label RegCertCode;
        internal Galbenia.Windows.Controls.Label RegSafeCode;
        internal Galbenia.Windows.Controls.Label Commpany;
        internal Galbenia.Windows.Controls.Label Area;
        internal Galbenia.Windows.Controls.Label Email;
        internal Galbenia.Windows.Controls.Label ProductUrl;
        internal Galbenia.Windows.Controls.Label CompanyUrl;
        internal Galbenia.Windows.Controls.Button btnOK;
        #endregion
		
        /// <summary>
        /// Debuggers with Just My Code enabled step over this method. The lookups must all run
        /// before the wiring, which dereferences ProductUrl, CompanyUrl and btnOK.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            #region Control 初始化赋值....
            this.ProductName = this.GetControl<Galbenia.Windows.Controls.Label>("ProductName");
            this.Build = this.GetControl<Galbenia.Windows.Controls.Label>("Build");
            this.RegCompanyName = this.GetControl<Galbenia.Windows.Controls.Label>("RegCompanyName");
            this.RegArea = this.GetControl<Galbenia.Windows.Controls.Label>("RegArea");
            this.RegDogNo = this.GetControl<Galbenia.Windows.Controls.Label>("RegDogNo");
            this.RegUserCount = this.GetControl<Galbenia.Windows.Controls.Label>("RegUserCount");
            this.RegCardNo = this.GetControl<Galbenia.Windows.Controls.Label>("RegCardNo");
            this.RegFirstDate = this.GetControl<Galbenia.Windows.Controls.Label>("RegFirstDate");
            this.RegDate = this.GetControl<Galbenia.Windows.Controls.Label>("RegDate");
            this.RegCertCode = this.GetControl<Galbenia.Windows.Controls.Label>("RegCertCode");
            this.RegSafeCode = this.GetControl<Galbenia.Windows.Controls.Label>("RegSafeCode");
            this.Commpany = this.GetControl<Galbenia.Windows.Controls.Label>("Commpany");
            this.Area = this.GetControl<Galbenia.Windows.Controls.Label>("Area");
            this.Email = this.GetControl<Galbenia.Windows.Controls.Label>("Email");
            this.ProductUrl = this.GetControl<Galbenia.Windows.Controls.Label>("ProductUrl");
            this.CompanyUrl = this.GetControl<Galbenia.Windows.Controls.Label>("CompanyUrl");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");

            // Direct cast: an Action of another type throws InvalidCastException before any
            // handler is attached.
            AboutAction action = ((AboutAction)(this.Action));
            // These two Label controls take Click handlers, so the labels act as clickable items
            // rather than plain text.
            this.ProductUrl.Click += new System.EventHandler(action.DoProductUrlClick);
            this.CompanyUrl.Click += new System.EventHandler(action.DoCompanyUrlClick);
            this.btnOK.Click += new System.EventHandler(action.DobtnOKClick);
            #endregion
        }
    }
}
