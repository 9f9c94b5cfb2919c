/*
 * Binds the controls of an assistant-entry dialog to typed fields and wires them to the
 * IniAddAssistantAction set as its Action. Six selector editors each have a matching VSpacer
 * field. Below them come four pairs of number editors, each pair holding a base value and a
 * Foreign counterpart, followed by a single quantity editor. Every paired total editor reports
 * changes to one shared handler, and the OK button hands control to the action. The form itself
 * keeps no state beyond the control references.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;

namespace IndustryTradeClient.FAManage.BusinessManage {
	public class IniAddAssistantForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.Label lblFullname;
		internal Galbenia.Windows.Controls.Label lblDirect;
		internal Galbenia.Windows.Controls.Label lblForeign;
		/// <summary>
		/// pnAssistant and the vSelHeight spacers get no handlers here; as internal fields they can
		/// still be reached from other code in the assembly.
		/// </summary>
		internal Galbenia.Windows.Controls.VPanel pnAssistant;
		internal Galbenia.Windows.Controls.XWSelectorEdit dtype;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight1;
		internal Galbenia.Windows.Controls.XWSelectorEdit etype;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight2;
		internal Galbenia.Windows.Controls.XWSelectorEdit bstype;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight3;
		internal Galbenia.Windows.Controls.XWSelectorEdit bctype;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight4;
		internal Galbenia.Windows.Controls.XWSelectorEdit mtype;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight5;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtForeign;
		internal Galbenia.Windows.Controls.VSpacer vSelHeight6;
		/// <summary>
		/// The editors come in pairs, a base value and its Foreign value, with one lblHL label
		/// field between consecutive pairs.
		/// </summary>
		internal Galbenia.Windows.Controls.NumberEdit edtYearTotal;
		internal Galbenia.Windows.Controls.NumberEdit edtYearTotalForeign;
		internal Galbenia.Windows.Controls.Label lblHL1;
		internal Galbenia.Windows.Controls.NumberEdit edtDebitTotal;
		internal Galbenia.Windows.Controls.NumberEdit edtDebitTotalForeign;
		internal Galbenia.Windows.Controls.Label lblHL2;
		internal Galbenia.Windows.Controls.NumberEdit edtLendTotal;
		internal Galbenia.Windows.Controls.NumberEdit edtLendTotalForeign;
		internal Galbenia.Windows.Controls.Label lblHL3;
		internal Galbenia.Windows.Controls.NumberEdit edtLastTotal;
		internal Galbenia.Windows.Controls.NumberEdit edtLastTotalForeign;
		internal Galbenia.Windows.Controls.Label lblHL4;
		/// <summary>
		/// edtLastQty has no Foreign partner and, unlike the totals, gets no Change subscription
		/// below.
		/// </summary>
		internal Galbenia.Windows.Controls.NumberEdit edtLastQty;
		internal Galbenia.Windows.Controls.Button btnOK;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			// All lookups run before the cast and the subscriptions, because the handlers are
			// attached to these fields and a field that has not been assigned is null.
			this.lblFullname = this.GetControl<Galbenia.Windows.Controls.Label>("lblFullname");
			this.lblDirect = this.GetControl<Galbenia.Windows.Controls.Label>("lblDirect");
			this.lblForeign = this.GetControl<Galbenia.Windows.Controls.Label>("lblForeign");
			this.pnAssistant = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnAssistant");
			this.dtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("dtype");
			this.vSelHeight1 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight1");
			this.etype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("etype");
			this.vSelHeight2 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight2");
			this.bstype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("bstype");
			this.vSelHeight3 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight3");
			this.bctype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("bctype");
			this.vSelHeight4 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight4");
			this.mtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("mtype");
			this.vSelHeight5 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight5");
			this.edtForeign = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtForeign");
			this.vSelHeight6 = this.GetControl<Galbenia.Windows.Controls.VSpacer>("vSelHeight6");
			this.edtYearTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtYearTotal");
			this.edtYearTotalForeign = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtYearTotalForeign");
			this.lblHL1 = this.GetControl<Galbenia.Windows.Controls.Label>("lblHL1");
			this.edtDebitTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtDebitTotal");
			this.edtDebitTotalForeign = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtDebitTotalForeign");
			this.lblHL2 = this.GetControl<Galbenia.Windows.Controls.Label>("lblHL2");
			this.edtLendTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtLendTotal");
			this.edtLendTotalForeign = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtLendTotalForeign");
			this.lblHL3 = this.GetControl<Galbenia.Windows.Controls.Label>("lblHL3");
			this.edtLastTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtLastTotal");
			this.edtLastTotalForeign = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtLastTotalForeign");
			this.lblHL4 = this.GetControl<Galbenia.Windows.Controls.Label>("lblHL4");
			this.edtLastQty = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtLastQty");
			this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
			// The cast throws InvalidCastException if the form's Action is not an
			// IniAddAssistantAction.
			var thisAction = (IniAddAssistantAction)base.Action;
			// All eight total editors share OnEditChanged. EventHandler passes the changed editor
			// as sender, so one method serves base and Foreign editors alike and can tell them
			// apart through that argument.
			edtYearTotal.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtYearTotalForeign.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtDebitTotal.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtDebitTotalForeign.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtLendTotal.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtLendTotalForeign.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtLastTotal.Change += new System.EventHandler(thisAction.OnEditChanged);
			edtLastTotalForeign.Change += new System.EventHandler(thisAction.OnEditChanged);
			// btnOK is the only button field in this dialog, and its click goes to BtnOkClick; no
			// cancel button is looked up here.
			btnOK.Click += new System.EventHandler(thisAction.BtnOkClick);
		}
	}
}
