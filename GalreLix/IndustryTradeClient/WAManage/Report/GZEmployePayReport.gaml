<?xml version="1.0" encoding="utf-8"?>
<!-- 职员工资报表 (IndustryTradeClient.WAManage.Report.GZEmployePayReportForm / GZEmployePayReportAction; opened by GZEmployeePayReportMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="etypeid" />
    <TextColumn DataField="etypeid_eusercode" />
    <TextColumn DataField="etypeid_efullname" />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
