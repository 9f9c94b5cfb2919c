<?xml version="1.0" encoding="utf-8"?>
<!-- 工资发放表 (IndustryTradeClient.WAManage.Report.GZEmployePayListForm / GZEmployePayListAction; opened by GZEmployeePayListMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="etypeid" />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
