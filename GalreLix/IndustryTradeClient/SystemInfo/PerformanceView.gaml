<?xml version="1.0" encoding="utf-8"?>
<!-- 性能检测报告 (IndustryTradeClient.SystemInfo.PerformanceViewForm / PerformanceViewAction; opened by PerformanceViewMenu) -->
<Form>
  <GridBlock Name="gridBlock" />
  <Image Name="backImage" />
</Form>
