/*
 * Declares the controls of CtypeInfoForm as internal fields marked [Control]. None of them is
 * assigned here, so they are filled in from outside this partial class, and other code reaches
 * them through the form instance. The class holds no logic. The controls divide into a header
 * block, three panels (tabPage1 to tabPage3), two check boxes and a row of buttons, the same shape
 * that DtypeInfoForm uses in a smaller form.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Common;
using Galbenia.Windows;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;




namespace CommonClient.BaseTypeInfo
{
    public partial class CtypeInfoForm : Form
    {
        /// <summary>
        /// The QR button type comes from a separate controls library and is named by its full
        /// namespace, as in DtypeInfoForm.
        /// </summary>
        [Control]
        internal Grasp.IndustryTrade.Controls.CMControls.CMQRCodeImageButton btnQRCode;

        [Control]
        internal VPanel conpanel;

		[Control]
		internal TextEdit txtUserCode;

        [Control]
        internal TextEdit txtFullName;

        [Control]
        internal TextEdit txtNamePY;

        [Control]
        internal TextEdit txtName;

        /// <summary>
        /// tabPage1, tabPage2 and tabPage3 are the three panels the remaining inputs are grouped
        /// under.
        /// </summary>
        [Control]
        internal VPanel tabPage1;

        [Control]
        internal TextEdit txtTelandaddress;

      
        [Control]
        internal TextEdit txtPerson;

        [Control]
        internal TextEdit txtAttnID; 

        [Control]
        internal TextEdit txtMobile;

        [Control]
        internal TextEdit txtPhone;

        [Control]
        internal TextEdit txtFax;

        [Control]
        internal XWSelectorEdit txtArea;

        [Control]
        internal XWSelectorEdit txtEmployee;
     
        [Control]
        internal XWSelectorEdit edtSettleBType;
     
        [Control]
        internal NumberEdit txtCreditLimit;

        [Control]
        internal DropDownEdit txtPricename;

        /// <summary>
        /// rbRDate with txtRdate and txtDatename, and rbMonth with txtMonth, make two radio-button
        /// choices, each paired with its own number entry.
        /// </summary>
        [Control]
        internal RadioButton rbRDate;

        [Control]
        internal NumberEdit txtRdate;

        [Control]
        internal DropDownEdit txtDatename;

        [Control]
        internal RadioButton rbMonth; 

        [Control]
        internal NumberEdit txtMonth;
        
        [Control]
        internal VPanel tabPage2;
        
        [Control]
        internal TextEdit txtTaxnumber;

        [Control]
        internal TextEdit txtEmail;
    
   
        [Control]
        internal TextEdit txtBankandacount;
   

        [Control]
        internal TextEdit txtPostcode;
 
       [Control]
        internal TextEdit txtBankacount;
        
        [Control]
        internal TextEdit txtTaxRegNum;
        
        /// <summary>
        /// txtComment is a multi-line MemoEdit, unlike the eight single-line txtComment1 to
        /// txtComment8 fields below.
        /// </summary>
        [Control]
        internal MemoEdit txtComment;
        
        [Control]
        internal VPanel tabPage3;
      
        [Control]
        internal TextEdit txtComment1;
        
        [Control]
        internal TextEdit txtComment2;
       
        [Control]
        internal TextEdit txtComment3;
       
        [Control]
        internal TextEdit txtComment4;
       
        [Control]
        internal TextEdit txtComment5;
       
        [Control]
        internal TextEdit txtComment6;
       
        [Control]
        internal TextEdit txtComment7;
       
        [Control]
        internal TextEdit txtComment8;

        /// <summary>
        /// chkCopy and chkStop play the part that ckbCopy and ckbStop play in DtypeInfoForm, where
        /// copy mode keeps the form open for the next entry after a save.
        /// </summary>
        [Control]
        internal CheckBox chkCopy;
        
        [Control]
        internal CheckBox chkStop;

        [Control]
        internal Galbenia.Windows.Controls.Button btnOk;
        
        /// <summary>
        /// btnCancel and btnColse are both declared as CancelButton.
        /// </summary>
        [Control]
        internal CancelButton btnCancel;

        [Control]
        internal CancelButton btnColse;
      
    }
}
