/*
 * Shows a modal summary of one account's balances for a period. The static helper builds the
 * action with amounts and quantities supplied by the caller, stores the account, period and
 * assistant IDs in page parameters, and opens the form. On initialize, the action fetches the
 * server's figures for that account and adds the caller's debit and credit totals to the period,
 * year-to-date and closing rows. Each balance row takes its debit, credit or balanced label from
 * the amount difference and signs its foreign-currency and quantity figures to match. Grid
 * callbacks then show numbers as absolute values and colour negative cells red.
 */
using System;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public static class SubjectCurBalance
	{
		/// <summary>
		/// FAssistantRecord is indexed directly for BtypeId, EtypeId, DtypeId and MtypeId, so it
		/// must not be null. LoadBalanceData later reads the period and these IDs back from
		/// PageParams.
		/// </summary>
		public static void ShowSubjectCurBalance(Form form, int period, string szAtypeID, double dDebitTotal, double dLendTotal,
			double dWDebitTotal, double dWLendTotal, double dDebitQty, double dLendQty, IHashObject FAssistantRecord, EventHandler closed)
		{
			var subjectCurBalance = new SubjectCurBalanceAction(szAtypeID, dDebitTotal, dLendTotal, dWDebitTotal, dWLendTotal, dDebitQty, dLendQty);
			subjectCurBalance.Form.PageParams["atypeID"] = szAtypeID;
			subjectCurBalance.Form.PageParams["Period"] = period;
			subjectCurBalance.Form.PageParams["BtypeId"] = FAssistantRecord["BtypeId"];
			subjectCurBalance.Form.PageParams["EtypeId"] = FAssistantRecord["EtypeId"];
			subjectCurBalance.Form.PageParams["DtypeId"] = FAssistantRecord["DtypeId"];
			subjectCurBalance.Form.PageParams["MtypeId"] = FAssistantRecord["MtypeId"];
			// When the user confirms, the totals passed in are written into PageParams so that the
			// caller can read them from the form after OK.
			subjectCurBalance.Form.Ok += (sender, e) =>
			{
				subjectCurBalance.Form.PageParams["atypeID"] = szAtypeID;
				subjectCurBalance.Form.PageParams["dDebitTotal"] = dDebitTotal;
				subjectCurBalance.Form.PageParams["dLendTotal"] = dLendTotal;
				subjectCurBalance.Form.PageParams["dWDebitTotal"] = dWDebitTotal;
				subjectCurBalance.Form.PageParams["dWLendTotal"] = dWLendTotal;
				subjectCurBalance.Form.PageParams["dDebitQty"] = dDebitQty;
				subjectCurBalance.Form.PageParams["dLendQty"] = dLendQty;
			};
			if (closed != null) subjectCurBalance.Form.Closed += closed;
			subjectCurBalance.Form.ShowModal();
		}
	}

	public class SubjectCurBalanceAction : FAManageAction<SubjectCurBalanceForm, SubjectCurBalanceServiceProxy>
	{
		/// <summary>
		/// Caller-supplied amounts. LoadBalanceData adds them on top of the server's figures in the
		/// period rows, the year-to-date rows and the closing balance.
		/// </summary>
		private double FDebitTotal;
		private double FLendTotal;
		private double FWDebitTotal;
		private double FWLendTotal;
		private double FDebitQty;
		private double FLendQty;
		private string FAtypeID;

		public SubjectCurBalanceAction(string szAtypeID, double dDebitTotal, double dLendTotal, double dWDebitTotal, double dWLendTotal, double dDebitQty, double dLendQty)
		{
			FAtypeID = szAtypeID;
			FDebitTotal = dDebitTotal;
			FLendTotal = dLendTotal;
			FWDebitTotal = dWDebitTotal;
			FWLendTotal = dWLendTotal;
			FDebitQty = dDebitQty;
			FLendQty = dLendQty;
		}

		public override void Initialize()
		{
			base.Initialize();
			IniForm();
			LoadBalanceData();
		}

		private void IniForm()
		{
			// One system setting switches the currency label and the waibitotal column on or off
			// together.
			Form.lblCurrency.IsVisible = Form.grid.FindColumn("waibitotal").IsVisible = GlobalStaticParams.CheckSysCon(88);
		}

		private void LoadBalanceData()
		{
			// Only the first row of the server result is used; the period and the assistant IDs
			// come from the PageParams set by ShowSubjectCurBalance.
			var beginData = Service.LoadBalanceData(FAtypeID, PageParams.GetValue<int>("Period"), PageParams)[0] as HashObject;
			var data = new HashObjectList();
			// When the amounts balance exactly (currDirection 0), comparing this value with "d"
			// decides the sign of the foreign-currency and quantity balances.
			var direction = beginData.GetValue<string>("direction");
			int currDirection = 0;
			var balanceDirection = "";
			var balanceTotal = 0.0;
			var balanceWaiBiTotal = 0.0;
			var balanceQty = 0.0;
			balanceDirection = GetDirectionDisplay(beginData.GetValue<double>("debitbegin"), beginData.GetValue<double>("lendbegin"), out currDirection);
			// Example: debitbegin 100 and lendbegin 150 give the credit label, currDirection -1
			// and balanceTotal 50. With wdebitbegin 10 and wlendbegin 25, the difference of -15 is
			// negated below to 15.
			balanceTotal = Math.Abs(beginData.GetValue<double>("debitbegin") - beginData.GetValue<double>("lendbegin"));
			var currentBalanceWaiBiTotal = beginData.GetValue<double>("wdebitbegin") - beginData.GetValue<double>("wlendbegin");
			// The opening quantity adds qtybegin to the debit-minus-credit quantity movement.
			var currentBalanceQty = beginData.GetValue<double>("qtybegin") + beginData.GetValue<double>("debitqtybegin") - beginData.GetValue<double>("lendqtybegin");
			switch (currDirection)
			{
				case -1:
					balanceWaiBiTotal = -currentBalanceWaiBiTotal;
					balanceQty = -currentBalanceQty;
					break;
				case 0:
					balanceWaiBiTotal = direction == "d" ? currentBalanceWaiBiTotal : -currentBalanceWaiBiTotal;
					balanceQty = direction == "d" ? currentBalanceQty : -currentBalanceQty;
					break;
				case 1:
					balanceWaiBiTotal = currentBalanceWaiBiTotal;
					balanceQty = currentBalanceQty;
					break;
			}
			data.Add(OneRowData("期初余额", balanceDirection, balanceTotal, balanceWaiBiTotal, balanceQty));
			// Period and year-to-date rows have no direction label, and each adds the caller's
			// totals to the server value.
			data.Add(OneRowData("本期借方发生", "", beginData.GetValue<double>("debit") + FDebitTotal, beginData.GetValue<double>("wdebit") + FWDebitTotal, beginData.GetValue<double>("debitqty") + FDebitQty));
			data.Add(OneRowData("本期贷方发生", "", beginData.GetValue<double>("lend") + FLendTotal, beginData.GetValue<double>("wlend") + FWLendTotal, beginData.GetValue<double>("lendqty") + FLendQty));
			data.Add(OneRowData("本年借方累计", "", beginData.GetValue<double>("ljdebit") + FDebitTotal, beginData.GetValue<double>("ljwdebit") + FWDebitTotal, beginData.GetValue<double>("ljdebitqty") + FDebitQty));
			data.Add(OneRowData("本年贷方累计", "", beginData.GetValue<double>("ljlend") + FLendTotal, beginData.GetValue<double>("ljwlend") + FWLendTotal, beginData.GetValue<double>("ljlendqty") + FLendQty));
			balanceWaiBiTotal = 0.0;
			balanceQty = 0.0;
			// The closing direction compares the server's end amounts plus the caller's totals.
			// Example: debitend 200 plus FDebitTotal 50 against lendend 100 plus FLendTotal 0
			// gives the debit label and a balanceTotal of 150.
			balanceDirection = GetDirectionDisplay(beginData.GetValue<double>("debitend") + FDebitTotal, beginData.GetValue<double>("lendend") + FLendTotal, out currDirection);
			balanceTotal = Math.Abs(FDebitTotal + beginData.GetValue<double>("debitend") - (beginData.GetValue<double>("lendend") + FLendTotal));
			// Missing end fields default to 0, and then the caller's net foreign-currency movement
			// is added.
			currentBalanceWaiBiTotal = beginData.GetValue<double>("wdebitend", 0) - beginData.GetValue<double>("wlendend", 0) + (FWDebitTotal - FWLendTotal);
			currentBalanceQty = beginData.GetValue<double>("qtybeginend", 0) + (beginData.GetValue<double>("debitqtyend", 0) - beginData.GetValue<double>("lendqtyend", 0)) + (FDebitQty - FLendQty);
			switch (currDirection)
			{
				case -1:
					balanceWaiBiTotal = -currentBalanceWaiBiTotal;
					balanceQty = -currentBalanceQty;
					break;
				case 0:
					balanceWaiBiTotal = direction == "d" ? currentBalanceWaiBiTotal : -currentBalanceWaiBiTotal;
					balanceQty = direction == "d" ? currentBalanceQty : -currentBalanceQty;
					break;
				case 1:
					balanceWaiBiTotal = currentBalanceWaiBiTotal;
					balanceQty = currentBalanceQty;
					break;
			}
			data.Add(OneRowData("当前余额", balanceDirection, balanceTotal, balanceWaiBiTotal, balanceQty));
			Form.grid.Refresh(data);
		}

		private IHashObject OneRowData(string itemname, string direction, double total, double waibitotal, double qty)
		{
			IHashObject result = new HashObject();
			result["itemname"] = itemname;
			result["direction"] = direction;
			// Amounts are kept to 2 decimal digits and the quantity to 4.
			result["total"] = total.FloatToFloatBit(2);
			result["waibitotal"] = waibitotal.FloatToFloatBit(2);
			result["qty"] = qty.FloatToFloatBit(4);
			return result;
		}

		private String GetDirectionDisplay(double debit, double lend, out int curDirection)
		{
			// Differences under 0.00001 count as balanced, so 100.000001 against 100 gives the
			// balanced label with curDirection 0. Otherwise curDirection is 1 when debit exceeds
			// credit and -1 when credit exceeds debit.
			if (Math.Abs(debit - lend) < 0.00001)
			{
				curDirection = 0;
				return "平";
			}
			else if (debit - lend > 0.00001)
			{
				curDirection = 1;
				return "借";
			}
			else
			{
				curDirection = -1;
				return "贷";
			}
		}

		internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
		{
			if (e.RowData == null) return;
			if (!(e.Column is XWNumberColumn)) return;
			var nc = e.Column as XWNumberColumn;
			// A null value is treated as zero.
			var dbl = e.Value == null ? 0.00 : Convert.ToDouble(e.Value);

			// Negative values are shown without their sign, and OnCellRendering colours those
			// cells red instead. Zero shows as 0 followed by DecimalDigits zeros (for example 0.00
			// for 2 digits), or as empty text when DisplayEmptyForZero is set.
			if (dbl < 0)
				e.Text = NumberUtils.Format(Math.Abs(dbl), nc.DecimalDigits, nc.DecimalDigits, nc.DisplayThousandSeperator, nc.DisplayEmptyForZero);
			else if (dbl > 0)
				e.Text = NumberUtils.Format(dbl, nc.DecimalDigits, nc.DecimalDigits, nc.DisplayThousandSeperator, nc.DisplayEmptyForZero);
			else
				e.Text = nc.DisplayEmptyForZero == false ? string.Format("0.{0}", new string('0', nc.DecimalDigits)) : string.Empty;
		}

		internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)

		{
			// Only number columns are checked. A missing value in the row counts as 0 and is left
			// uncoloured.
			if (!(e.Column is NumberColumn)) return;

			var row = e.RowData as HashObject;
			if (row == null) return;

			if (row.GetValue<double>(e.Column.DataField, 0) < 0) e.TextColor = "red";
		}

		public SubjectCurBalanceAction(SubjectCurBalanceForm form)
			: base(form)
		{
		}

		public SubjectCurBalanceAction()
		{
		}

		protected override SubjectCurBalanceForm CreateForm()
		{
			return GamlReader.LoadForm<SubjectCurBalanceForm>("FAManage/BusinessManage/SubjectCurBalance.gaml");
		}
	}
}
