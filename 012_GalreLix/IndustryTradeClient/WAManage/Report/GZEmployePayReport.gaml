<?xml version="1.0" encoding="utf-8"?>
<!-- 职员工资报表 (IndustryTradeClient.WAManage.Report.GZEmployePayReportForm / GZEmployePayReportAction; opened by GZEmployeePayReportMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="etypeid" />
  </CMXWGrid>
  <DropDownEdit Name="ddlselection" />
</Form>
