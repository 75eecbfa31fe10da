<%@ Application Inherits="StartToBike.MvcApplication" Language="C#" %>
