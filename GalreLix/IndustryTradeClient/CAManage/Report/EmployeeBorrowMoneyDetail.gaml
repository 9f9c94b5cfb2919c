<?xml version="1.0" encoding="utf-8"?>
<!-- 职员借款明细表 (IndustryTradeClient.CAManage.Report.EmployeeBorrowMoneyDetailForm / EmployeeBorrowMoneyDetailAction; opened by EmployeeBorrowMoneyDetailMenu, EmployeeBorrowMoneyGatherAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
