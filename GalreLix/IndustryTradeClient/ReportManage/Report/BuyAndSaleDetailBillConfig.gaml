<?xml version="1.0" encoding="utf-8"?>
<!-- 进销存明细表配置 (IndustryTradeClient.ReportManage.Report.BuyAndSaleDetailBillConfigForm / BuyAndSaleDetailBillConfigAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
</Form>
