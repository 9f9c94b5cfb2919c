<?xml version="1.0" encoding="utf-8"?>
<!-- 单据自由项选择设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.FreeDomBasicSelectSetForm / FreeDomBasicSelectSetAction; opened by FreeDomBasicSelectSetMenu; the service gives dataSource) -->
<Form>
  <CMToolButton Name="btnSetBasic" />
  <CMToolButton Name="btnClearBasic" />
  <CMToolButton Name="btnOtherVchtype" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblSelectVch" />
  <TreeView Name="tvList" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
