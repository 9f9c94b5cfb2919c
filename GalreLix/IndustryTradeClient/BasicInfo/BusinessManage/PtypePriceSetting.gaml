<?xml version="1.0" encoding="utf-8"?>
<!-- 存货价格设置 (IndustryTradeClient.BasicInfo.BusinessManage.PtypePriceSettingForm / PtypePriceSettingAction; opened by PtypePriceSettingMenu) -->
<Form>
  <CMXWGrid Name="MainGrid">
    <CheckBoxColumn Name="checkBoxColumn1" />
  </CMXWGrid>
  <Button Name="btnModifyShow" />
  <CloseButton Name="btnExit" />
</Form>
