<?xml version="1.0" encoding="utf-8"?>
<!-- 采购管理导航 (IndustryTradeClient.SystemInfo.SubPage.BillBuyManageForm / BillBuyManageAction; the main window's first section) -->
<Form>
  <ImageButton Name="__imageButton1" />
  <ImageButton Name="__imageButton2" />
  <ImageButton Name="__imageButton3" />
  <ImageButton Name="__imageButton4" />
  <ImageButton Name="__imageButton5" />
  <ImageButton Name="__imageButton6" />
  <ImageButton Name="__imageButton7" />
  <ImageButton Name="__imageButton8" />
</Form>
