<?xml version="1.0" encoding="utf-8"?>
<!-- 科目汇总表 (IndustryTradeClient.FAManage.Report.SubjectGatherCondForm / SubjectGatherCondAction; opened by SubjectGatherMenu) -->
<Form>
  <DropDownEdit Name="ddpPeriod" />
  <SelectorEdit Name="edtEmployee" />
  <DropDownEdit Name="ddpSubLevel" />
  <DropDownEdit Name="ddpCurrency" />
  <RadioButton Name="rdoVoucherType" />
  <DropDownEdit Name="ddpVoucherType" />
  <RadioButton Name="rdoAtypeLimit" />
  <RadioButtonList Name="rdoType" />
  <VPanel Name="pnlAtypeLimit" />
  <DropDownEdit Name="ddpDebitCondtion" />
  <XWSelectorEdit Name="edtDebitSubject" />
  <DropDownEdit Name="ddpLogic" />
  <DropDownEdit Name="ddpLendCondtion" />
  <XWSelectorEdit Name="edtLendSubject" />
  <RadioButton Name="rdoVoucherNoRange" />
  <NumberEdit Name="edtStartNo" />
  <NumberEdit Name="edtEndNo" />
  <RadioButton Name="rdoDateRange" />
  <DateEdit Name="edtStartDate" />
  <DateEdit Name="edtEndDate" />
  <Button Name="btnOK" />
  <CloseButton Name="btnClose" />
</Form>
