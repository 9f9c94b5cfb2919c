/*
 * Binds an editing form's controls to BtypeInfoAction. InitializeAction first fills each internal
 * field by looking up the control registered under the same name. It then casts the form's Action
 * to BtypeInfoAction and attaches that object's methods to the form closing, the full-name box
 * losing focus, the two radio buttons, a drop-down change, two check boxes and the OK and Cancel
 * buttons. The form keeps no state beyond these control references, so every reaction to the user
 * runs in BtypeInfoAction.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
    public class BtypeInfoForm : Form
    {
        /// <summary>
        /// None of these fields has an initializer, so each stays null until InitializeAction
        /// assigns it, and code that reads one earlier gets null.
        /// </summary>
        internal CMQRCodeImageButton btnQRCode;
        internal HPanel conpanel;
        internal TextEdit txtUserCode;
        internal TextEdit txtFullName;
        internal TextEdit txtNamePY;
        internal TextEdit txtName;
        internal VPanel tabPage1;
        internal TextEdit txtTelandaddress;
        internal TextEdit txtPerson;
        internal TextEdit txtAttnID;
        internal TextEdit txtMobile;
        internal TextEdit txtPhone;
        internal TextEdit txtFax;
        internal XWSelectorEdit txtArea;
        internal XWSelectorEdit txtEmployee;
        internal DropDownEdit txtPricename;
        internal RadioButton rbRDate;
        internal NumberEdit txtRdate;
        internal DropDownEdit txtDatename;
        internal RadioButton rbMonth;
        internal NumberEdit txtMonth;
        internal CheckBox chkUseQuality;
        internal XWSelectorEdit edtSettleBType;
        internal CheckBox chkWeiWai;
        internal VPanel tabPage2;
        internal TextEdit txtTaxnumber;
        internal TextEdit txtEmail;
        internal TextEdit txtBankandacount;
        internal TextEdit txtPostcode;
        internal TextEdit txtBankacount;
        internal TextEdit txtTaxRegNum;
        internal MemoEdit txtComment;
        internal VPanel tabPage3;
        internal TextEdit txtComment1;
        internal TextEdit txtComment2;
        internal TextEdit txtComment3;
        internal TextEdit txtComment4;
        internal TextEdit txtComment5;
        internal TextEdit txtComment6;
        internal TextEdit txtComment7;
        internal TextEdit txtComment8;
        internal CheckBox chkCopy;
        internal CheckBox chkStop;
        internal Galbenia.Windows.Controls.Button btnOk;
        internal CancelButton btnCancel;
        internal CancelButton btnColse;

        public BtypeInfoForm()
        {
        }
        /// <summary>
        /// The lookups run before any handler is attached because the wiring lines dereference the
        /// fields. Each GetControl string repeats its field name, so renaming a control means
        /// changing the field and the string together.
        /// </summary>
        protected override void InitializeAction()
        {
                btnQRCode = GetControl<CMQRCodeImageButton>("btnQRCode");
                conpanel = GetControl<HPanel>("conpanel");
                txtUserCode = GetControl<TextEdit>("txtUserCode");
                txtFullName = GetControl<TextEdit>("txtFullName");
                txtNamePY = GetControl<TextEdit>("txtNamePY");
                txtName = GetControl<TextEdit>("txtName");
                tabPage1 = GetControl<VPanel>("tabPage1");
                txtTelandaddress = GetControl<TextEdit>("txtTelandaddress");
                txtPerson = GetControl<TextEdit>("txtPerson");
                txtAttnID = GetControl<TextEdit>("txtAttnID");
                txtMobile = GetControl<TextEdit>("txtMobile");
                txtPhone = GetControl<TextEdit>("txtPhone");
                txtFax = GetControl<TextEdit>("txtFax");
                txtArea = GetControl<XWSelectorEdit>("txtArea");
                txtEmployee = GetControl<XWSelectorEdit>("txtEmployee");
                txtPricename = GetControl<DropDownEdit>("txtPricename");
                rbRDate = GetControl<RadioButton>("rbRDate");
                txtRdate = GetControl<NumberEdit>("txtRdate");
                txtDatename = GetControl<DropDownEdit>("txtDatename");
                rbMonth = GetControl<RadioButton>("rbMonth");
                txtMonth = GetControl<NumberEdit>("txtMonth");
                chkUseQuality = GetControl<CheckBox>("chkUseQuality");
                edtSettleBType = GetControl<XWSelectorEdit>("edtSettleBType");
                chkWeiWai = GetControl<CheckBox>("chkWeiWai");
                tabPage2 = GetControl<VPanel>("tabPage2");
                txtTaxnumber = GetControl<TextEdit>("txtTaxnumber");
                txtEmail = GetControl<TextEdit>("txtEmail");
                txtBankandacount = GetControl<TextEdit>("txtBankandacount");
                txtPostcode = GetControl<TextEdit>("txtPostcode");
                txtBankacount = GetControl<TextEdit>("txtBankacount");
                txtTaxRegNum = GetControl<TextEdit>("txtTaxRegNum");
                txtComment = GetControl<MemoEdit>("txtComment");
                tabPage3 = GetControl<VPanel>("tabPage3");
                txtComment1 = GetControl<TextEdit>("txtComment1");
                txtComment2 = GetControl<TextEdit>("txtComment2");
                txtComment3 = GetControl<TextEdit>("txtComment3");
                txtComment4 = GetControl<TextEdit>("txtComment4");
                txtComment5 = GetControl<TextEdit>("txtComment5");
                txtComment6 = GetControl<TextEdit>("txtComment6");
                txtComment7 = GetControl<TextEdit>("txtComment7");
                txtComment8 = GetControl<TextEdit>("txtComment8");
                chkCopy = GetControl<CheckBox>("chkCopy");
                chkStop = GetControl<CheckBox>("chkStop");
                btnOk = GetControl<Galbenia.Windows.Controls.Button>("btnOk");
                btnCancel = GetControl<CancelButton>("btnCancel");
                btnColse = GetControl<CancelButton>("btnColse");

                // This is a direct cast, so an Action of another type throws InvalidCastException
                // here and no handler gets attached.
                BtypeInfoAction Action_ = (BtypeInfoAction)Action;
                // DoClosing receives CancelEventArgs, so it can keep the form open by setting
                // Cancel to true.
                this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(Action_.DoClosing);
                // The full-name handler runs when focus leaves txtFullName, not on each change to
                // its text.
                this.txtFullName.LostFocus += new EventHandler(Action_.OnFullNameLostFocus);
                // rbRDate and rbMonth share DoRDClick, so one method serves both buttons and
                // receives the clicked one as sender.
                this.rbRDate.Click += new EventHandler(Action_.DoRDClick);
                // DoDropDownChange is tied only to the txtDatename drop-down.
                this.txtDatename.Change += new EventHandler(Action_.DoDropDownChange);
                this.rbMonth.Click += new EventHandler(Action_.DoRDClick);
                this.chkWeiWai.Click += new EventHandler(Action_.DoWeiWaiClick);
                this.chkStop.Click += new EventHandler(Action_.DoStopClick);
                this.btnOk.Click += new EventHandler(Action_.btnOkClick);
                this.btnCancel.Click += new EventHandler(Action_.DoCancel);
        }
    }
}
