/*
 * Wires a small entry form. InitializeAction looks up fourteen controls by name into fields, then
 * casts Action to PositionInfoAction and attaches five handlers, one of them on the form's own
 * Closing event.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    public class PositionInfoForm : Form
    {
        #region Design

        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal CMQRCodeImageButton btnQRCode;
        internal TextEdit edtUserCode;
        internal TextEdit edtFullName;
        internal TextEdit edtNamePY;
        internal TextEdit edtName;
        internal DropDownEdit ddpKtype;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;

        /// <summary>
        /// Lookups must come first because the subscriptions below dereference edtFullName,
        /// ckbStop, btnOK and btnCancel. The cast throws InvalidCastException if Action is not a
        /// PositionInfoAction.
        /// </summary>
        protected override void InitializeAction()
        {
            hidParid = GetControl<HiddenField>("hidParid");
            hidTypeId = GetControl<HiddenField>("hidTypeId");
            btnQRCode = GetControl<CMQRCodeImageButton>("btnQRCode");
            edtUserCode = GetControl<TextEdit>("edtUserCode");
            edtFullName = GetControl<TextEdit>("edtFullName");
            edtNamePY = GetControl<TextEdit>("edtNamePY");
            edtName = GetControl<TextEdit>("edtName");
            ddpKtype = GetControl<DropDownEdit>("ddpKtype");
            edtComment = GetControl<MemoEdit>("edtComment");
            ckbCopy = GetControl<CheckBox>("ckbCopy");
            ckbStop = GetControl<CheckBox>("ckbStop ");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<CancelButton>("btnCancel");
            btnColse = GetControl<CloseButton>("btnColse");

            var _BaseAction = (PositionInfoAction)Action;
            // Closing is subscribed on the form itself rather than on a button, so DoClosing is
            // tied to the form closing and not to any one control.
            Closing += _BaseAction.DoClosing;
            edtFullName.LostFocus += _BaseAction.FullNameLostFocus;
            // The stop checkbox reacts to Click, not Change as the checkboxes in AtypeInfoForm do.
            ckbStop.Click += _BaseAction.DoStopClick;
            btnOK.Click += _BaseAction.btnOKClick;
            btnCancel.Click += _BaseAction.DoCancel;
        }

        #endregion

        /// <summary>
        /// 窗体
        /// </summary>
        public PositionInfoForm()
        {
        }
    }
}
