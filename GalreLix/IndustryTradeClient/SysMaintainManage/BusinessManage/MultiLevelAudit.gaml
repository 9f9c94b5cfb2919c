<?xml version="1.0" encoding="utf-8"?>
<!-- 单据多级审核设置Action (IndustryTradeClient.SysMaintainManage.BusinessManage.MultiLevelAuditForm / MultiLevelAuditAction; opened by its own page; the service gives dataSource) -->
<Form>
  <PageControl Name="pcAudit" />
  <TabPage Name="tag1" />
  <TabPage Name="tag2" />
  <TabPage Name="tag3" />
  <TabPage Name="tag4" />
  <TabPage Name="tag5" />
  <TabPage Name="tag6" />
  <TabPage Name="tag7" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSet" />
  <Button Name="btnClose" />
</Form>
