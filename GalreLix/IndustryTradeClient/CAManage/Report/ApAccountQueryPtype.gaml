<?xml version="1.0" encoding="utf-8"?>
<!-- 应付按存货结算查询 (IndustryTradeClient.CAManage.Report.ApAccountQueryPtypeForm / ApAccountQueryPtypeAction; opened by StypeBillBalanceQueryPtypeMenu; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQueryCond" />
  <CMToolButton Name="btnRefrensh" />
  <CMToolButton Name="btnCallBill" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="lbTitle" />
  <CheckBox Name="cbShowOver" />
  <Label Name="lblCondition" />
  <CMGridOperationTools Name="GridOperation" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
