<?xml version="1.0" encoding="utf-8"?>
<!-- 单据多级审核设置Action (IndustryTradeClient.SysMaintainManage.BusinessManage.MultiLevelAuditForm / MultiLevelAuditAction; opened by its own page; the service gives dataSource) -->
<Form>
  <PageControl Name="pcAudit">
    <TabPage Name="tag1" Caption="采购类" />
    <TabPage Name="tag2" Caption="销售类" />
    <TabPage Name="tag3" Caption="库存类" />
    <TabPage Name="tag4" Caption="钱流类" />
    <TabPage Name="tag5" Caption="生产类" />
    <TabPage Name="tag6" Caption="委外类" />
    <TabPage Name="tag7" Caption="仓库管理" />
  </PageControl>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSet" />
  <Button Name="btnClose" />
</Form>
