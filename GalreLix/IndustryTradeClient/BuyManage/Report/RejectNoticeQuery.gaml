<?xml version="1.0" encoding="utf-8"?>
<!-- 拒收通知 (IndustryTradeClient.BuyManage.Report.RejectNoticeQueryForm / RejectNoticeQueryAction; opened by RejectNoticeMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
</Form>
