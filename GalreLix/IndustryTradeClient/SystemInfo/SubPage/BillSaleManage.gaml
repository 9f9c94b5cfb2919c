<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.BillSaleManageForm / BillSaleManageAction; opened by its own page) -->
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
