<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.ShowExportErrorForm / ShowExportErrorAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid" />
  <Label Name="lblHint" />
  <Button Name="btnSure" />
  <Button Name="btnClose" />
</Form>
