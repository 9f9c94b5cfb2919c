<?xml version="1.0" encoding="utf-8"?>
<!-- 计件工资模板 (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPieceWorkTemplateForm / GZPieceWorkTemplateAction; menu 计件工资模板) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnTemplateAdd" />
  <CMToolButton Name="btnTemplateUpdate" />
  <CMToolButton Name="btnTemplateDelete" />
  <CMToolButton Name="btnAdd" />
  <CMToolButton Name="btnUpdate" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="__cMToolButton1" />
  <CMXWGrid Name="gridTemplate" />
  <CMXWGrid Name="gridDetail" />
</Form>
