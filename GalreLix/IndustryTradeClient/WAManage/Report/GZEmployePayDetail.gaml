<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.Report.GZEmployePayDetailForm / GZEmployePayDetailAction; opened by GZEmployePayReportAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
