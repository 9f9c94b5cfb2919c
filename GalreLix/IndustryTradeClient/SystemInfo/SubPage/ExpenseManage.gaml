<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.SubPage.ExpenseManageForm / ExpenseManageAction; opened by its own page) -->
<Form>
  <ImageButton Name="__imageButton1" />
  <ImageButton Name="__imageButton2" />
</Form>
