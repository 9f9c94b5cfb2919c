<?xml version="1.0" encoding="utf-8"?>
<!-- 余额调节表 (IndustryTradeClient.GeneralManage.Report.BalanceAdjustReportForm / BalanceAdjustReportAction; opened by BalanceAdjustReportMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="rpbegindate" />
  <XWSelectorEdit Name="atypeid" />
  <Label Name="lblBalanceInfo" />
  <DateEdit Name="todate" />
  <Label Name="lblDateInfo" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
