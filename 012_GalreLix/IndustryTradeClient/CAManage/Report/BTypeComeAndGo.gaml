<?xml version="1.0" encoding="utf-8"?>
<!-- 供应商往来查询 (IndustryTradeClient.CAManage.Report.BTypeComeAndGoForm / BTypeComeAndGoAction; opened by StypeCSComeAndGoReportMenu; the service gives dataSource) -->
<Form>
  <CMReportAction Name="printAction" />
  <Label Name="title" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <DropDownEdit Name="ddlselection" />
</Form>
