<?xml version="1.0" encoding="utf-8"?>
<!-- 应收按存货结算查询 (IndustryTradeClient.CAManage.Report.ReAccountQueryPtypeForm / ReAccountQueryPtypeAction; opened by CtypeBillBalanceQueryPtypeMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
