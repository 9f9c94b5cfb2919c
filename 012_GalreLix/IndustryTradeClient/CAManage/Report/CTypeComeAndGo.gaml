<?xml version="1.0" encoding="utf-8"?>
<!-- 客户往来查询 (IndustryTradeClient.CAManage.Report.CTypeComeAndGoForm / CTypeComeAndGoAction; opened by CtypeCSComeAndGoReportMenu; the service gives dataSource) -->
<Form>
  <CMReportAction Name="printAction" />
  <Label Name="title" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
