<?xml version="1.0" encoding="utf-8"?>
<!-- 库存盘点生成草稿预览窗体 (IndustryTradeClient.StockManage.Report.CheckGoodsMakeDraftPreviewForm / CheckGoodsMakeDraftPreviewAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMToolButton Name="btnBuildDraftAndLoad" />
  <PopupMenu Name="pmBuildDraftAndLoad">
    <MenuItem Name="meBuildDraftAndLoad" />
    <MenuItem Name="meBuildDraft" />
  </PopupMenu>
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
