<%@ Application Language="C#" Inherits="GalreLix.Global" %>
