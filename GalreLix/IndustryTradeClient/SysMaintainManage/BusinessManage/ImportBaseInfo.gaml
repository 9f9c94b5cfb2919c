<?xml version="1.0" encoding="utf-8"?>
<!-- 基本信息导入 (IndustryTradeClient.SysMaintainManage.BusinessManage.ImportBaseInfoForm / ImportBaseInfoAction; opened by ImportBaseInfoMenu) -->
<Form>
  <CMToolButton Name="btnQuery" />
  <CMToolButton Name="btnExport" />
  <CMToolButton Name="btnOpen" />
  <CMToolButton Name="btnImport" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <HPanel Name="panl1" />
  <DropDownEdit Name="ddlBaseInfoName" />
  <CheckBox Name="chkCoverImport" />
  <XWSelectorEdit Name="edtGoodsProp" />
  <Label Name="lblFileName" />
  <CMXWGrid Name="grid">
    <TextColumn DataField="selectd" />
  </CMXWGrid>
</Form>
