<?xml version="1.0" encoding="utf-8"?>
<!-- 支付管理Action (IndustryTradeClient.SystemInfo.SubPage.PayManageForm / PayManageAction; opened by its own page) -->
<Form>
  <ImageButton Name="__imageButton1" />
  <ImageButton Name="__imageButton2" />
  <ImageButton Name="__imageButton3" />
  <ImageButton Name="__imageButton4" />
  <ImageButton Name="__imageButton5" />
</Form>
