<?xml version="1.0" encoding="utf-8"?>
<!-- 表单窗口 (IndustryTradeClient.SysMaintainManage.BusinessManage.BillSearchResultForm / BillSearchResultAction; opened by its own page) -->
<Form>
  <VBlock Name="TopVB" />
  <SearchAll Name="re" />
  <HPanel Name="HP" />
  <SearchResultIndex Name="de" />
</Form>
