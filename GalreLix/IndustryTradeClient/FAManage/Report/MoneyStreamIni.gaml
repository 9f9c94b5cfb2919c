<?xml version="1.0" encoding="utf-8"?>
<!-- 现金流量初始数据 (IndustryTradeClient.FAManage.Report.MoneyStreamIniForm / MoneyStreamIniAction; opened by MoneyStreamIniMenu; the service gives dataSource) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="cbxMonth" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
</Form>
