/*
 * Binds a form made mostly of images plus a password box. InitializeAction stores the controls and
 * casts base.Action to LockSoftWareAction. It then attaches three handlers: one on the form's own
 * Closing event and two that both call btnOKClick.
 */
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using System.Windows;

namespace IndustryTradeClient.SystemInfo
{
    public class LockSoftWareForm : Form
    {
		internal GridBlock gridBlock;
		internal Image backImage;
		internal VPanel vpanel1;
		internal Image productImage;
		internal Image cutImage;
		internal Image loginImage;
		internal Label lbPassword;
		internal PasswordEdit edtPassword;
		internal Image gsLogoImage;
		protected override void InitializeAction()
		{
			this.gridBlock = base.GetControl<GridBlock>("gridBlock");
			this.backImage = base.GetControl<Image>("backImage");
			this.vpanel1 = base.GetControl<VPanel>("vpanel1");
			this.productImage = base.GetControl<Image>("productImage");
			this.cutImage = base.GetControl<Image>("cutImage");
			this.loginImage = base.GetControl<Image>("loginImage");
			this.lbPassword = base.GetControl<Label>("lbPassword");
			this.edtPassword = base.GetControl<PasswordEdit>("edtPassword");
			Image image = base.GetControl<Image>("__image1");
			this.gsLogoImage = base.GetControl<Image>("gsLogoImage");
			LockSoftWareAction lockSoftWareAction = (LockSoftWareAction)base.Action;
			// Closing passes CancelEventArgs, so DoCloseing can set Cancel to keep the form open.
			base.Closing += new System.EventHandler<CancelEventArgs>(lockSoftWareAction.DoCloseing);
			// Pressing Enter in the password box and clicking the generated __image1 both reach
			// btnOKClick, though their event argument types differ.
			this.edtPassword.EnterPress += new System.EventHandler<EnterPressEventArgs>(lockSoftWareAction.btnOKClick);
			image.Click += new System.EventHandler(lockSoftWareAction.btnOKClick);
		}
    }
}
