<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.ShowPtypeImageForm / ShowPtypeImageAction -->
<Form>
  <ImageButton Name="btnImage" />
  <Button Name="__button1" />
</Form>
