<?xml version="1.0" encoding="utf-8"?>
<!-- 费用报销明细表 (IndustryTradeClient.CAManage.Report.ExpenseBaoXiaoDetailForm / ExpenseBaoXiaoDetailAction; opened by ExpenseBaoXiaoDetailMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
