<?xml version="1.0" encoding="utf-8"?>
<!-- 客户往来查询 (IndustryTradeClient.CAManage.Report.CTypeComeAndGoForm / CTypeComeAndGoAction; opened by CtypeCSComeAndGoReportMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <CMReportAction Name="printAction" />
  <Label Name="title" />
  <CMToolPrintButton Name="btnPrint" />
  <CMToolButton Name="btnDetailView" />
  <CMToolButton Name="btnCheckAccount" />
  <CMToolButton Name="btnListView" />
  <DropDownEdit Name="ddlSelection" />
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
