<?xml version="1.0" encoding="utf-8"?>
<!-- 工资数据录入 (IndustryTradeClient.WAManage.BusinessManage.Data.GZInputPayDetailForm / GZInputPayDetailAction) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnsalarydetail" />
  <CMToolButton Name="btnSave" />
  <CMToolButton Name="btnAddEmployee" />
  <CMToolButton Name="btnDeleteEmployee" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="__cMToolButton1" />
  <TextLabel Name="txtPeriod" />
  <CMXWGrid Name="grid" />
</Form>
