<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.DrawBarForm / DrawBarAction; opened by GetDrawBarCWAction) -->
<Form>
  <VBlock Name="pnlChart" />
</Form>
