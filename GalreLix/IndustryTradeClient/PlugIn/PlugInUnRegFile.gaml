<?xml version="1.0" encoding="utf-8"?>
<!-- 未注册应用文件服务 (IndustryTradeClient.PlugIn.PlugInUnRegFileForm / PlugInUnRegFileAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="MainGrid" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
