<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.BaseTypeInfo.SetRightGroupForm / SetRightGroupAction; opened by its own page) -->
<Form />
