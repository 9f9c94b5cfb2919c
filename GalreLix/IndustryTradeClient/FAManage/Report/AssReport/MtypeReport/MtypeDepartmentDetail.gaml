<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeDepartmentDetailForm / MtypeDepartmentDetailAction; opened by its own page) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="gbtnViewVoucher" />
  <CMToolButton Name="gbtnSummery" />
  <CMToolButton Name="gbtnHelp" />
  <CMToolButton Name="gbtnClose" />
  <CMTitleLable Name="lblTitle" />
  <DropDownEdit Name="edtViewType" />
  <DropDownEdit Name="edtQueryType" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="mainGrid" />
</Form>
