<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.IniAddAssistantForm / IniAddAssistantAction; opened by its own page) -->
<Form>
  <Label Name="lblFullname" />
  <Label Name="lblDirect" />
  <Label Name="lblForeign" />
  <VPanel Name="pnAssistant" />
  <XWSelectorEdit Name="dtype" />
  <VSpacer Name="vSelHeight1" />
  <XWSelectorEdit Name="etype" />
  <VSpacer Name="vSelHeight2" />
  <XWSelectorEdit Name="bstype" />
  <VSpacer Name="vSelHeight3" />
  <XWSelectorEdit Name="bctype" />
  <VSpacer Name="vSelHeight4" />
  <XWSelectorEdit Name="mtype" />
  <VSpacer Name="vSelHeight5" />
  <XWSelectorEdit Name="edtForeign" />
  <VSpacer Name="vSelHeight6" />
  <NumberEdit Name="edtYearTotal" />
  <NumberEdit Name="edtYearTotalForeign" />
  <Label Name="lblHL1" />
  <NumberEdit Name="edtDebitTotal" />
  <NumberEdit Name="edtDebitTotalForeign" />
  <Label Name="lblHL2" />
  <NumberEdit Name="edtLendTotal" />
  <NumberEdit Name="edtLendTotalForeign" />
  <Label Name="lblHL3" />
  <NumberEdit Name="edtLastTotal" />
  <NumberEdit Name="edtLastTotalForeign" />
  <Label Name="lblHL4" />
  <NumberEdit Name="edtLastQty" />
  <Button Name="btnOK" />
</Form>
