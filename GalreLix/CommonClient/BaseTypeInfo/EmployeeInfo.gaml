<?xml version="1.0" encoding="utf-8"?>
<!-- 职员信息 (CommonClient.BaseTypeInfo.EmployeeInfoForm / EmployeeInfoAction) -->
<Form>
  <HiddenField Name="hidParid" />
  <HiddenField Name="hidTypeId" />
  <TextEdit Name="edtUserCode" />
  <DropDownEdit Name="ddeSex" />
  <TextEdit Name="edtFullName" />
  <XWSelectorEdit Name="edtDType" />
  <TextEdit Name="edtnamepy" />
  <DateEdit Name="edtBirthday" />
  <TextEdit Name="edtTel" />
  <DateEdit Name="edtDate" />
  <TextEdit Name="edtID" />
  <TextEdit Name="edtEducation" />
  <TextEdit Name="edtBirthPlace" />
  <TextEdit Name="edthome" />
  <TextEdit Name="edtbank" />
  <MemoEdit Name="edtComment" />
  <CheckBox Name="ckbCopy" />
  <CheckBox Name="ckbStop " />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
  <CloseButton Name="btnColse" />
</Form>
