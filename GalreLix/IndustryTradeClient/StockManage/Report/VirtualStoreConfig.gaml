<?xml version="1.0" encoding="utf-8"?>
<!-- 表单逻辑 (IndustryTradeClient.StockManage.Report.VirtualStoreConfigForm / VirtualStoreConfigAction; opened by its own page) -->
<Form>
  <HiddenField Name="hidlist" />
  <CheckBoxList Name="cblParams" />
  <Button Name="__button1" />
</Form>
