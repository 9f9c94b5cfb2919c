/*
 * Looks up the fee dialog's controls by name and exposes them as fields. It then routes the two
 * buttons to handlers on the form's FeeInfoAction, which does the actual saving and closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;

namespace CommonClient.BaseTypeInfo
{
    public class FeeInfoForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField hidrec;
        internal Galbenia.Windows.Controls.CheckBox ckbaddcontinue;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAType;
        internal Galbenia.Windows.Controls.TextEdit txtName;
        internal Galbenia.Windows.Controls.DropDownEdit ddlname;

        #region 构造
        /// <summary>
        /// Each GetControl name must match a control name in the form's markup. "__button1" feeds
        /// BtnSaveClick and "__button2" feeds BtnExitClick.
        /// </summary>
        protected override void InitializeAction()
        {           
            this.hidrec = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidrec");
            this.ckbaddcontinue = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbaddcontinue");
            this.edtAType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAType");
            this.txtName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtName");
            this.ddlname = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlname");
            Galbenia.Windows.Controls.Button btnok = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button btnclose = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
             // The explicit cast throws InvalidCastException unless the form's Action is a
             // FeeInfoAction, so the form only works when paired with that action.
             FeeInfoAction formAction = (FeeInfoAction)this.Action;           

             btnok.Click += new EventHandler(formAction.BtnSaveClick);
             btnclose.Click += new EventHandler(formAction.BtnExitClick);
        }

        #endregion

    }
}
