<%@ WebService Language="C#" Class="ws1047" %>
