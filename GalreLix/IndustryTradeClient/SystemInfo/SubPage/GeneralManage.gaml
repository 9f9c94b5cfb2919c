<?xml version="1.0" encoding="utf-8"?>
<!-- 常规提醒 (IndustryTradeClient.SystemInfo.SubPage.GeneralManageForm / GeneralManageAction; opened by its own page) -->
<Form>
  <ImageButton Name="__imageButton1" />
  <ImageButton Name="__imageButton2" />
  <ImageButton Name="__imageButton3" />
  <ImageButton Name="__imageButton4" />
  <ImageButton Name="__imageButton5" />
</Form>
