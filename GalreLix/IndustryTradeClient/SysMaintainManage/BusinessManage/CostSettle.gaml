<?xml version="1.0" encoding="utf-8"?>
<!-- 期间费用分摊 (IndustryTradeClient.SysMaintainManage.BusinessManage.CostSettleForm / CostSettleAction; opened by MonthFinalSettleAccountsAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="exp2" />
  </CMXWGrid>
</Form>
