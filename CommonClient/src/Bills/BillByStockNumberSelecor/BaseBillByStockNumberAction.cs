/*
 * Shared base for pages that let the user pick one bill row, located by stock number, from a grid.
 * Initialize reads the bill date, type and code from the page parameters, fills basicParams and
 * sets up the grid. The query buttons open a condition dialog whose result is merged back into
 * PageParams, and the grid is then reloaded. Choosing a row copies its keys into retRecords,
 * writes them to the hidden field, closes the form with OK and then raises OnSelected. Subclasses
 * must override GetQueryCondition.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using Carpa.Collections;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;

namespace CommonClient.Bills.BillByStockNumberSelecor
{
	public abstract class BaseBillByStockNumberAction<TForm, TService> : PageAction<TForm, TService>
		where TForm : Form
		where TService : BaseBillByStockNumberServiceProxy
	{
		protected Button btnPitch;
		protected Button btnQuery;
		protected Button btnRefresh;
		protected Label lblCondition;
		protected Button btnClose;
		protected XWGrid ndxGrid;

		/// <summary>
		/// Type and code of the bill being edited, read in Initialize; both are 0 when the page
		/// parameters lack them.
		/// </summary>
		protected int fVchType;
		protected int fVchCode;

		/// <summary>
		/// Holds the chosen row's vchcode, vchtype, dlyorder and number after a selection.
		/// </summary>
		public HashObject retRecords;
		protected TBasicParams basicParams = new TBasicParams();

		protected HiddenField hdField;
		/// <summary>
		/// The bill date from the page parameters, or an empty string when absent; subclasses use
		/// it when building the query condition.
		/// </summary>
		protected String maxDate;
		public BillSelectedEventHandler OnSelected;

		public BaseBillByStockNumberAction(TForm form)
			: base(form)
		{
		}

		public BaseBillByStockNumberAction()
		{
		}

		/// <summary>
		/// Order matters: the controls and bill keys are read before SetBasicParams, because that
		/// method writes to lblCondition.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			retRecords = new HashObject();
			lblCondition = FindControl<Label>("lblCondition", new Label());
			hdField = FindControl<HiddenField>("retRecords", new HiddenField());

			maxDate = PageParams.GetValue<String>("billDate", "");
			fVchType = PageParams.GetValue<Int32>("vchtype", 0);
			fVchCode = PageParams.GetValue<Int32>("vchcode", 0);

			SetBasicParams();
			IniGrid();
		}

		private void IniGrid()
		{
			ndxGrid = FindControl<XWGrid>("ndxGrid", new XWGrid());
			ndxGrid.IsModifyOnly = true;
			ndxGrid.AllowFilter = false;
			ndxGrid.AllowExpression = false;
			CommonFunc.SetXWGridNumber(ndxGrid);
			CommonFunc.SetXWGridRightDisableFields(ndxGrid);
		}
		#region 查询条件
		/// <summary>
		/// Builds its own TBasicParams after copying billDate into EndDate, so the condition shown
		/// uses the bill date as its end date.
		/// </summary>
		public virtual void ShowQueryModal()
		{
			// 查询参数
			TBasicParams basicParams = new TBasicParams();
			PageParams["EndDate"] = PageParams.GetValue<String>("billDate");
			maxDate = PageParams.GetValue<String>("billDate", "");

			basicParams.FromHash(PageParams);

			Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));

			// 查询出界面

			BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
			queryForm.Form.ShowModal();
			// On OK every key from the dialog's parameters overwrites the page's own before this
			// form is shown.
			queryForm.Form.Ok += (sender1, e1) =>
			{
				foreach (var key in queryForm.Form.PageParams.Keys)
				{
					this.PageParams[key] = queryForm.Form.PageParams[key];
				}
				Form.ShowModal();
			};
		}
		#endregion
		public void BtnCloseClick(object sender, EventArgs e)
		{
			TForm form = this.Form;
			form.Close();
		}
		protected virtual void SetBasicParams()
		{
			basicParams.FromHash(Form.PageParams);

			// The label is shown only when a condition summary exists; subclasses can rewrite the
			// text through GetQueryParamStr.
			lblCondition.IsVisible = basicParams.QueryParamStr != string.Empty;
			lblCondition.Text = GetQueryParamStr(basicParams.QueryParamStr);

		}

		protected virtual string GetQueryParamStr(string paramStr)
		{
			return paramStr;
		}

		protected virtual Condition GetQueryCondition(ReportQueryCondition queryCondition)
		{
			// The base version always throws, so each query path fails until a subclass supplies a
			// condition.
			throw new Exception("请重载GetQueryCondition方法来设置Condition。");
		}

		/// <summary>
		/// Hook that lets a subclass cancel opening the condition dialog by returning false.
		/// </summary>
		protected virtual bool BeforeQueryConditonClick()
		{
			return true;
		}

		public void BtnQueryConditonClick(object sender, EventArgs e)
		{
			if (!BeforeQueryConditonClick()) return;

			Condition condition = GetQueryCondition(new ReportQueryCondition(basicParams));

			BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
			queryForm.Form.ShowModal();

			// After merging the dialog's parameters, basicParams and the label are refreshed first
			// and only then is the grid reloaded with the new parameters.
			queryForm.Form.Ok += (sender1, e1) =>
			{
				foreach (var key in queryForm.Form.PageParams.Keys)
				{
					this.PageParams[key] = queryForm.Form.PageParams[key];
				}

				// 赋值查询条件
				SetBasicParams();

				// 设置条件显示参数
				AfterQueryConditonClick();

			};
		}

		public virtual void BtnRefreshClick(Object sender, EventArgs e)
		{
			AfterQueryConditonClick();
		}

		protected virtual void AfterQueryConditonClick()
		{
			RefreshNdxGridData(PageParams);
		}

		protected virtual void RefreshNdxGridData(IHashObject param)
		{
			ndxGrid.Pager.Refresh(param, () =>
			{
			});
		}

		#region 业务过程处理

		internal void DoBtnSeleceClassClick(object sender, EventArgs e)
		{
			if (AddSelectRecords())
				ReturnSelectedRecords();
		}
        protected virtual bool AddSelectRecords()
        {
            // Rejects an empty selection and a row whose vchcode and vchtype both equal the
            // current bill's. With fVchCode 5 and fVchType 11, row (5, 11) is refused while row
            // (5, 34) passes.
            UIUtils.CheckError(ndxGrid.SelectedRowData == null, "请至少选择一条有效数据。");
            int vchcode = ndxGrid.SelectedRowData.GetValue<Int32>("vchcode");
            int vchtype = ndxGrid.SelectedRowData.GetValue<Int32>("vchtype");
            UIUtils.CheckError((vchcode == fVchCode) && (vchtype == fVchType), "不可选择本单明细。");

            retRecords["vchcode"] = vchcode;
            retRecords["vchtype"] = vchtype;
            retRecords["dlyorder"] = ndxGrid.SelectedRowData.GetValue<Int32>("dlyorder");
            retRecords["number"] = ndxGrid.SelectedRowData.GetValue<String>("number");

            return true;
        }

		protected void ReturnSelectedRecords()
		{
			// The hidden field is set before DoOk so the result is already on the form when it
			// closes; OnSelected fires afterwards and only if a handler is attached.
			this.hdField.Value = this.retRecords;

            // 关闭当前
			TForm form = this.Form;
			form.DoOk();

			// 用户点击了选择按钮进行选择时，则触发OnSelected事件，返回客户端的选中数据。
			if (OnSelected != null)
			{
				OnSelected(retRecords);
			}
		}

		#endregion

		#region 其他方法

		/// <summary>
		/// Returns the named control, or if the form has none, the given default hidden so later
		/// code can use it without null checks. A found control of another type makes the cast
		/// throw.
		/// </summary>
		public T FindControl<T>(string name, T defControl) where T : IControl
		{
			var control = (T)(object)Form.FindControl(name);
			if (control != null)
			{
				return control;
			}
			else
			{
				defControl.IsVisible = false;
				return defControl;
			}
		}
		#endregion
	}
}
