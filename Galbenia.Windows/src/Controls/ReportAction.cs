/*
 * Runs a report from a hidden control through optional static interceptors, and defines the
 * event-argument types and interfaces those interceptors receive. Execute records the requested
 * action and builds a new master field collection for GetMasterData to fill. It then calls the
 * before-execute hook and hands a check object to the business interceptor. Printing goes ahead
 * only when something calls DoReport on that object, which records LastReport and then calls
 * DoAfterReport. The interceptors are static properties, so every ReportAction in the application
 * shares them.
 */
using System;
using Carpa.Collections;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 窗体中不显示的控件，执行某种动作
	/// </summary>
	public class ControlAction : Control
	{
		/// <summary>
		/// Collapsed keeps the control out of the form layout, so it takes no space on screen.
		/// </summary>
		public ControlAction()
		{
			Visibility = System.Windows.Visibility.Collapsed;
		}
	}

	public class ReportInterceptorEventArgs : EventArgs
	{
		public ReportInterceptorEventArgs(ReportAction sender)
		{
			Sender = sender;
		}

		public ReportAction Sender { get; private set; }
	}

	/// <summary>
	/// 报表动作要做的事
	/// </summary>
	public enum ReportExecuteAction
	{
		Print,
		PrintDirectly,
		PreView,
		Design,
		PrintBill
	}

	/// <summary>
	/// 打印前的检查；检查通过时调用 DoReport 才打印
	/// </summary>
	public class BusinessReportInterceptorCheckReportEventArgs : ReportInterceptorEventArgs
	{
		public BusinessReportInterceptorCheckReportEventArgs(ReportAction sender)
			: base(sender)
		{
			// Starts as an empty hash object for the interceptor to fill; DetailFields and
			// DetailDataList stay null unless a handler sets them.
			MasterData = new HashObject();
			// Copied once at construction, so it holds the action that Execute stored just before
			// creating this object.
			ExecuteAction = sender.CurrentExecuteAction;
		}

		/// <summary>
		/// 这次是打印、直接打印、预览、设计还是打印单据
		/// </summary>
		public ReportExecuteAction ExecuteAction { get; private set; }

		/// <summary>
		/// 报表表头的数据
		/// </summary>
		public IHashObject MasterData { get; set; }

		/// <summary>
		/// 报表表头的字段
		/// </summary>
		public Galbenia.Windows.Common.MasterFieldDataCollection MasterFields
		{
			// Read live from the sender, so this is the collection that GetMasterData filled
			// during the current Execute.
			get { return Sender.MasterFields; }
		}

		/// <summary>
		/// 表格名 → 打印的列
		/// </summary>
		public IHashObject DetailFields { get; set; }

		/// <summary>
		/// 表格名 → 打印的行
		/// </summary>
		public IHashObject DetailDataList { get; set; }

		public void DoReport()
		{
			// The interceptor may call this inside DoCheckReport or keep the args and call it
			// later; if it is never called, nothing is reported and LastReport keeps its old
			// value.
			Sender.DoReport();
		}
	}

	public class BusinessReportInterceptorAfterReportEventArgs : ReportInterceptorEventArgs
	{
		public BusinessReportInterceptorAfterReportEventArgs(ReportAction sender) : base(sender)
		{
			ExecuteAction = sender.CurrentExecuteAction;
		}

		public ReportExecuteAction ExecuteAction { get; private set; }
	}

	public class BusinessReportInterceptorNoReportEventArgs : ReportInterceptorEventArgs
	{
		public BusinessReportInterceptorNoReportEventArgs(ReportAction sender) : base(sender) { }
	}

	public class ReportInterceptorBeforeExecuteEventArgs : ReportInterceptorEventArgs
	{
		public ReportInterceptorBeforeExecuteEventArgs(ReportAction sender) : base(sender) { }
	}

	public class PrintButtonReportInterceptorBeforeDropDownEventArgs : ReportInterceptorEventArgs
	{
		public PrintButtonReportInterceptorBeforeDropDownEventArgs(ReportAction sender)
			: base(sender)
		{
			// Starts from the sender's values; the setters let a drop-down handler supply a
			// different name or flag.
			ReportName = sender.ReportName;

			UseCarpaReport = sender.IsUsingCarpaReport;
		}

		/// <summary>
		/// 下拉列出的报表的名称
		/// </summary>
		public string ReportName { get; set; }

		public bool UseCarpaReport { get; set; }
	}

	public interface IBusinessReportInterceptor
	{
		void DoCheckReport(BusinessReportInterceptorCheckReportEventArgs e);

		void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e);

		void DoNoReport(BusinessReportInterceptorNoReportEventArgs e);
	}

	public interface IBeforeExecuteReportInterceptor
	{
		void DoBeforeExecute(ReportInterceptorBeforeExecuteEventArgs e);
	}

	public interface IPrintButtonReportInterceptor
	{
		void DoBeforeDropDown(PrintButtonReportInterceptorBeforeDropDownEventArgs e);
	}

	/// <summary>
	/// 打印窗体中的表格。执行时先交给 BeforeExecuteReportInterceptor，再由
	/// BusinessReportInterceptor 检查（它调用 DoReport 才打印），打印后交给它的 DoAfterReport。
	/// 打印由客户端的打印程序完成，这里不绘制，只记下最后一次打印的报表与表格
	/// </summary>
	public class ReportAction : ControlAction
	{
		/// <summary>
		/// Static, so one interceptor serves every ReportAction; null means the check step is
		/// skipped.
		/// </summary>
		public static IBusinessReportInterceptor BusinessReportInterceptor { get; set; }

		public static IPrintButtonReportInterceptor DropDownPanelReportInterceptor { get; set; }

		public static IBeforeExecuteReportInterceptor BeforeExecuteReportInterceptor { get; set; }

		public string ReportName { get; set; }

		/// <summary>
		/// 要打印的表格控件的名称
		/// </summary>
		public string Grid { get; set; }

		public bool DirectPrint { get; set; }

		/// <summary>
		/// The base class always returns false; a derived action can override it to report true.
		/// </summary>
		public virtual bool IsUsingCarpaReport
		{
			get { return false; }
		}

		/// <summary>
		/// 最后一次打印的报表名与表格名
		/// </summary>
		public string LastReport { get; private set; }

		public event EventHandler<ReportGetMasterDataEventArgs> GetMasterData;

		/// <summary>
		/// 打印时报表表头的字段，打印前由 GetMasterData 填写
		/// </summary>
		public Galbenia.Windows.Common.MasterFieldDataCollection MasterFields { get; private set; }

		/// <summary>
		/// Set at the start of each Execute and read by the argument constructors, which record
		/// which action this run is.
		/// </summary>
		internal ReportExecuteAction CurrentExecuteAction { get; private set; }

		/// <summary>
		/// 打印
		/// </summary>
		public void Execute()
		{
			Execute(ReportExecuteAction.Print);
		}

		/// <summary>
		/// 不预览，直接打印
		/// </summary>
		public void PrintDirectly()
		{
			Execute(ReportExecuteAction.PrintDirectly);
		}

		public void Execute(ReportExecuteAction action)
		{
			// Must be stored before the argument objects below are built, because their
			// constructors copy it.
			CurrentExecuteAction = action;

			// A new collection for each run, so master fields from a previous run never carry
			// over.
			MasterFields = new Galbenia.Windows.Common.MasterFieldDataCollection();

			// Raised before either interceptor, so both can see the filled fields through
			// MasterFields.
			if (GetMasterData != null) GetMasterData(this, new ReportGetMasterDataEventArgs(MasterFields));

			if (BeforeExecuteReportInterceptor != null) BeforeExecuteReportInterceptor.DoBeforeExecute(new ReportInterceptorBeforeExecuteEventArgs(this));

			BusinessReportInterceptorCheckReportEventArgs e = new BusinessReportInterceptorCheckReportEventArgs(this);

			if (BusinessReportInterceptor != null)
			{
				// From here, printing depends on the interceptor calling e.DoReport().
				BusinessReportInterceptor.DoCheckReport(e);
			}
			else
			{
				// With no business interceptor, the check is skipped and the report runs at once.
				e.DoReport();
			}
		}

		internal void DoReport()
		{
			// For example, ReportName "Sales" and Grid "grid1" give "Sales:grid1".
			LastReport = ReportName + ":" + Grid;

			// DoAfterReport is reached only through DoReport, so a check that never calls DoReport
			// gets no after-report call.
			if (BusinessReportInterceptor != null) BusinessReportInterceptor.DoAfterReport(new BusinessReportInterceptorAfterReportEventArgs(this));
		}
	}
}
