/*
 * Binds the controls of a form loaded from markup to typed fields, then connects the form's events
 * to the KtypeInfoAction that owns it. InitializeAction first looks up each control by its markup
 * name and then subscribes the action's handlers for closing, full-name focus loss, the stop check
 * box, OK and Cancel.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
	public class KtypeInfoForm : Form
	{
		internal HiddenField hidParid;
		internal HiddenField hidTypeId;
		internal CMQRCodeImageButton btnQRCode;
		internal TextEdit edtUserCode;
		internal TextEdit edtFullName;
		internal TextEdit edtNamePY;
		internal TextEdit edtName;
		internal MemoEdit edtComment;
		internal CheckBox ckbCopy;
		internal CheckBox ckbStop;
		internal CheckBox ckbEnPosition;
		internal Button btnOK;
		internal CancelButton btnCancel;
		internal CloseButton btnColse;
		/// <summary>
		/// The lookups must come before the subscriptions, because the handlers are attached to the
		/// fields filled here; a name missing from the markup would leave its field unset before
		/// its event is wired.
		/// </summary>
		protected override void InitializeAction()
		{
			hidParid = base.GetControl<HiddenField>("hidParid");
			hidTypeId = base.GetControl<HiddenField>("hidTypeId");
			btnQRCode = base.GetControl<CMQRCodeImageButton>("btnQRCode");
			edtUserCode = base.GetControl<TextEdit>("edtUserCode");
			edtFullName = base.GetControl<TextEdit>("edtFullName");
			edtNamePY = base.GetControl<TextEdit>("edtNamePY");
			edtName = base.GetControl<TextEdit>("edtName");
			edtComment = base.GetControl<MemoEdit>("edtComment");
			ckbCopy = base.GetControl<CheckBox>("ckbCopy");
			// The lookup key is used exactly as written, trailing space included, so it must match
			// the control name in the markup character for character.
			ckbStop = base.GetControl<CheckBox>("ckbStop ");
			ckbEnPosition = base.GetControl<CheckBox>("ckbEnPosition");
			btnOK = base.GetControl<Button>("btnOK");
			btnCancel = base.GetControl<CancelButton>("btnCancel");
			btnColse = base.GetControl<CloseButton>("btnColse");
			// A direct cast, so it throws InvalidCastException if the form was opened with any
			// other action type.
			KtypeInfoAction action = (KtypeInfoAction)Action;
			base.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
			// The action's handler runs each time the full-name box loses focus, not only when its
			// text changed.
			edtFullName.LostFocus += new EventHandler(action.FullNameLostFocus);
			ckbStop.Click += new EventHandler(action.DoStopClick);
			btnOK.Click += new EventHandler(action.btnOKClick);
			btnCancel.Click += new EventHandler(action.DoCancel);
		}
	}
}
