/*
 * Checks how a report page gets the values of its master print fields. The test adds two fields
 * through the report's GetMasterData event, sets a static interceptor and runs the report. The
 * interceptor's check step calls PrintCommon.LoadPrintMasterData and keeps the master data for the
 * asserts.
 */
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Xunit;

namespace Tests.ClientParts
{
	public class PrintMasterDataTests
	{
		// Printing a page: the master fields the page asks for are read from its edits; a repeated name gets the next free one.
		[Fact]
		public void PrintTakesMasterFieldsFromTheFormEdits()
		{
			Form form = new Form();
			TextEdit number = new TextEdit { Name = "edtNumber", Text = "XS-001" };
			ReportAction report = new ReportAction();
			form.Controls.Add(number);
			form.Controls.Add(report);
			report.GetMasterData += (s, e) =>
			{
				// dataField names the edit edtNumber, so the expected value is that edit's Text,
				// XS-001.
				e.MasterFields.Add(new MasterFieldData { name = "单号", dataField = "edtNumber" });
				// The same name again; the assert expects this value under 单号1.
				e.MasterFields.Add(new MasterFieldData { name = "单号", value = "A" });
			};
			MasterDataInterceptor interceptor = new MasterDataInterceptor();
			ReportAction.BusinessReportInterceptor = interceptor;
			try
			{
				report.Execute();
			}
			finally
			{
				// BusinessReportInterceptor is static, so it is reset in finally even when Execute
				// throws, and no later test sees it.
				ReportAction.BusinessReportInterceptor = null;
			}

			Assert.Equal("XS-001", interceptor.MasterData["单号"]);
			Assert.Equal("A", interceptor.MasterData["单号1"]);
		}
	}

	public class MasterDataInterceptor : IBusinessReportInterceptor
	{
		public Carpa.Collections.IHashObject MasterData;

		public void DoCheckReport(BusinessReportInterceptorCheckReportEventArgs e)
		{
			// e is passed by ref, so its MasterData is read only after the call returns.
			PrintCommon.LoadPrintMasterData(ref e);
			MasterData = e.MasterData;
		}

		public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
		{
		}

		public void DoNoReport(BusinessReportInterceptorNoReportEventArgs e)
		{
		}
	}
}
