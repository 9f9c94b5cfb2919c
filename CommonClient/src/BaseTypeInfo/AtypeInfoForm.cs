/*
 * Binds a data-entry form's named controls to typed fields and sends their events to an
 * AtypeInfoAction. InitializeAction first looks up every control by its string name, then casts
 * the form's Action and subscribes handlers for text, checkbox and selector changes, four image
 * buttons, and OK and Cancel. The hidden fields carry values that have no visible editor. The
 * class holds no logic beyond this wiring.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 往来账目类新增
    /// </summary>
    public class AtypeInfoForm : Form
    {
        #region Design

        /// <summary>
        /// Nothing in this class reads or writes these hidden values; they are only exposed as
        /// internal fields.
        /// </summary>
        internal HiddenField code;
        internal HiddenField ParId;
        internal HiddenField TypeId;
        internal HiddenField typeidList;
        internal HiddenField id;
        internal CMTitleLable lbltitle;
        internal VPanel pnlMain;
        internal TextEdit edtUserCode;
        internal TextEdit edtFullName;
        internal TextEdit edtNamePy;
        internal DropDownEdit dpDirection;
        internal CheckBox ckbfengc;
        internal CheckBox chkDType;
        internal CheckBox chkQType;
        internal TextEdit txtqty;
        internal CheckBox chkEType;
        internal CheckBox chkMType;
        internal XWSelectorEdit txtProjectName;
        internal CheckBox chkCType;
        internal CheckBox chkWaibi;
        internal XWSelectorEdit txtForeignCurrency;
        internal CheckBox chkBType;
        internal CheckBox chkCashType;
        internal CheckBox chkJType;
        internal VPanel pnlRemark;
        internal MemoEdit memRemark;
        internal HPanel hpNext;
        internal CMImageButton btnFirst;
        internal CMImageButton btnPrior;
        internal CMImageButton btnNext;
        internal CMImageButton btnLast;
        internal Button btnOK;
        internal Button btnCancel;

        /// <summary>
        /// All lookups must finish before the subscriptions further down, because subscribing to an
        /// event through a field that is still null throws NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each string must match the control's name exactly, so renaming a control in the
            // layout also requires changing the string here.
            code = GetControl<HiddenField>("code");
            ParId = GetControl<HiddenField>("ParId");
            TypeId = GetControl<HiddenField>("TypeId");
            typeidList = GetControl<HiddenField>("typeidList");
            id = GetControl<HiddenField>("id");
            lbltitle = GetControl<CMTitleLable>("lbltitle");
            pnlMain = GetControl<VPanel>("pnlMain");
            edtUserCode = GetControl<TextEdit>("edtUserCode");
            edtFullName = GetControl<TextEdit>("edtFullName");
            edtNamePy = GetControl<TextEdit>("edtNamePy");
            dpDirection = GetControl<DropDownEdit>("dpDirection");
            ckbfengc = GetControl<CheckBox>("ckbfengc");
            chkDType = GetControl<CheckBox>("chkDType");
            chkQType = GetControl<CheckBox>("chkQType");
            txtqty = GetControl<TextEdit>("txtqty");
            chkEType = GetControl<CheckBox>("chkEType");
            chkMType = GetControl<CheckBox>("chkMType");
            txtProjectName = GetControl<XWSelectorEdit>("txtProjectName");
            chkCType = GetControl<CheckBox>("chkCType");
            chkWaibi = GetControl<CheckBox>("chkWaibi");
            txtForeignCurrency = GetControl<XWSelectorEdit>("txtForeignCurrency");
            chkBType = GetControl<CheckBox>("chkBType");
            chkCashType = GetControl<CheckBox>("chkCashType");
            chkJType = GetControl<CheckBox>("chkJType");
            pnlRemark = GetControl<VPanel>("pnlRemark");
            memRemark = GetControl<MemoEdit>("memRemark");
            hpNext = GetControl<HPanel>("hpNext");
            btnFirst = GetControl<CMImageButton>("btnFirst");
            btnPrior = GetControl<CMImageButton>("btnPrior");
            btnNext = GetControl<CMImageButton>("btnNext");
            btnLast = GetControl<CMImageButton>("btnLast");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<Button>("btnCancel");

            // The explicit cast throws InvalidCastException if the form is paired with any action
            // other than AtypeInfoAction, so this form works only with that action type.
            var _BaseAction = (AtypeInfoAction)Action;
            // edtFullName gets two handlers, DoNameChanged on every Change and FullNameLostFocus
            // when focus leaves, so both run during a single edit.
            edtFullName.Change += _BaseAction.DoNameChanged;
            edtFullName.LostFocus += _BaseAction.FullNameLostFocus;
            chkDType.Change += _BaseAction.DTypeOnChange;
            chkQType.Change += _BaseAction.DoQtyOnChange;
            chkEType.Change += _BaseAction.EtypeOnChange;
            chkMType.Change += _BaseAction.DoMTypeOnchange;
            // chkMType's toggle and txtProjectName's selection go to different handlers, as do
            // chkWaibi and txtForeignCurrency below, so each control raises its own action call.
            txtProjectName.Change += _BaseAction.DoMtypeChange;
            chkCType.Change += _BaseAction.DoCBChange;
            chkWaibi.Change += _BaseAction.DoWaiBiOnchange;
            txtForeignCurrency.Change += _BaseAction.DoWbSelectoChange;
            chkBType.Change += _BaseAction.DoBTypeChange;
            chkJType.Change += _BaseAction.DoJTypeChange;
            // edtUserCode, edtNamePy, dpDirection, ckbfengc, txtqty, chkCashType and memRemark get
            // no handler in this method and are only reachable as fields.
            btnFirst.Click += _BaseAction.DoFirst;
            btnPrior.Click += _BaseAction.DoPrior;
            btnNext.Click += _BaseAction.DoNext;
            btnLast.Click += _BaseAction.DoLast;
            btnOK.Click += _BaseAction.DoConfirm;
            // Cancel goes to DoCloseCheck. This form hooks neither Loading nor Closing, so only
            // these button handlers see the form being confirmed or cancelled.
            btnCancel.Click += _BaseAction.DoCloseCheck;
        }

        #endregion

        /// <summary>
        /// 窗体
        /// </summary>
        public AtypeInfoForm()
        {
        }
    }
}
