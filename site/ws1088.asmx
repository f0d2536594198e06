<%@ WebService Language="C#" Class="ws1088" %>
