<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Bills.Subject.MultiSubjectAsstAcntForm / MultiSubjectAsstAcntAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="LbTitle" />
  <Label Name="lbVchType" />
  <Label Name="lbBillNumber" />
  <CMXWGrid Name="grid" />
  <Button Name="btnOk" />
  <CloseButton Name="btnCancel" />
</Form>
