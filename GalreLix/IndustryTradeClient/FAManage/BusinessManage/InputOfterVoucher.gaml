<?xml version="1.0" encoding="utf-8"?>
<!-- 常用摘要操作 (IndustryTradeClient.FAManage.BusinessManage.InputOfterVoucherForm / InputOfterVoucherAction; opened by its own page) -->
<Form>
  <TextEdit Name="txtNumber" />
  <TextEdit Name="txtExplain" />
</Form>
