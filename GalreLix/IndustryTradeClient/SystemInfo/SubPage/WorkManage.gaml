<?xml version="1.0" encoding="utf-8"?>
<!-- 工作管理 (IndustryTradeClient.SystemInfo.SubPage.WorkManageForm / WorkManageAction; opened by its own page) -->
<Form>
  <ImageButton Name="__imageButton1" />
  <ImageButton Name="__imageButton2" />
  <ImageButton Name="__imageButton3" />
  <ImageButton Name="__imageButton4" />
</Form>
