<?xml version="1.0" encoding="utf-8"?>
<!-- 应收按单结算查询 (IndustryTradeClient.CAManage.Report.ReAccountQueryForm / ReAccountQueryAction; opened by CtypeBillBalanceQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="CancelTotal" />
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
