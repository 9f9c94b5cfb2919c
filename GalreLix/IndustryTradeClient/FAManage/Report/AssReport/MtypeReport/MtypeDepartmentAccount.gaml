<?xml version="1.0" encoding="utf-8"?>
<!-- 项目部门账 (IndustryTradeClient.FAManage.Report.AssReport.MtypeReport.MtypeDepartmentAccountForm / MtypeDepartmentAccountAction; opened by MtypeDepartmentAccountMenu) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="gbtnQuery" />
  <CMToolButton Name="btnRefresh" />
  <CMToolButton Name="gbtnAccountDetail" />
  <CMToolButton Name="gbtnHelp" />
  <CMToolButton Name="gbtnClose" />
  <CMTitleLable Name="lblTitle" />
  <DropDownEdit Name="edtViewType" />
  <DropDownEdit Name="edtQueryType" />
  <XWSelectorEdit Name="edtAtype" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="mainGrid" />
</Form>
