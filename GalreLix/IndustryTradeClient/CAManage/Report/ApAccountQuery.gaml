<?xml version="1.0" encoding="utf-8"?>
<!-- 应付按单结算查询 (IndustryTradeClient.CAManage.Report.ApAccountQueryForm / ApAccountQueryAction; opened by StypeBillBalanceQueryMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="CancelTotal" />
    <TextColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
