<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Analysis.AnalysebyProfitSetForm / AnalysebyProfitSetAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtAnPath" />
  <Button Name="btnAnFileDailog" />
  <SpinEdit Name="edtAnRowStart" />
  <SpinEdit Name="edtAnRowEnd" />
  <SpinEdit Name="edtAnColStart" />
  <SpinEdit Name="edtAnColEnd" />
  <SpinEdit Name="edtAnHurdle" />
  <SpinEdit Name="edtAnNumber" />
  <TextEdit Name="edtAnAssStartcell" />
  <TextEdit Name="edtAnAssEndcell" />
  <TextEdit Name="edtCnPath" />
  <Button Name="btnCnFileDailog" />
  <SpinEdit Name="edtCnRowStart" />
  <SpinEdit Name="edtCnRowEnd" />
  <SpinEdit Name="edtCnColStart" />
  <SpinEdit Name="edtCnColEnd" />
  <SpinEdit Name="edtCnHurdle" />
  <SpinEdit Name="edtCnNumber" />
  <TextEdit Name="edtCnAssStartcell" />
  <TextEdit Name="edtCnAssEndcell" />
  <OkButton Name="__okButton1" />
</Form>
