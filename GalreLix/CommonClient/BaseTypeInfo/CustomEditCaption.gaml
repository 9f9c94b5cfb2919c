<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.CustomEditCaptionForm / CustomEditCaptionAction -->
<Form>
  <CMTitleLable Name="lblTitle" />
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
  <CloseButton Name="bClose" />
</Form>
