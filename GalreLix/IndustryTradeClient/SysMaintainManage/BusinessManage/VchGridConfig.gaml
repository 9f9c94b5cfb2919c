<?xml version="1.0" encoding="utf-8"?>
<!-- 单据格式配置 (IndustryTradeClient.SysMaintainManage.BusinessManage.VchGridConfigForm / VchGridConfigAction; opened by VchConfigMenu, BillParentAction) -->
<Form>
  <TreeView Name="tvVchList" />
  <PageControl Name="PageControl1" />
  <CMXWGrid Name="TabGrid1" />
  <CMXWGrid Name="TabGrid2" />
  <CMXWGrid Name="TabGrid3" />
  <CMXWGrid Name="TabGrid4" />
  <CMXWGrid Name="TabGrid5" />
  <Button Name="btnModifyShow" />
  <Button Name="btnSetFormula" />
  <Button Name="btnBasic" />
  <Button Name="btnRelationBasic" />
  <CloseButton Name="btnExit" />
</Form>
