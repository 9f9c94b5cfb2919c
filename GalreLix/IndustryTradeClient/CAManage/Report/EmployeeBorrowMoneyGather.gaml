<?xml version="1.0" encoding="utf-8"?>
<!-- 职员借款汇总表 (IndustryTradeClient.CAManage.Report.EmployeeBorrowMoneyGatherForm / EmployeeBorrowMoneyGatherAction; opened by EmployeeBorrowMoneyGatherMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
