<?xml version="1.0" encoding="utf-8"?>
<!-- 报表导航 (IndustryTradeClient.SystemInfo.SubPage.SubReportForm / SubReportAction; the main window's repRun) -->
<Form>
  <Image Name="repImage1" />
  <Label Name="__label1" />
  <Image Name="repImage2" />
  <VPanel Name="mainPanel" />
</Form>
