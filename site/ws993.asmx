<%@ WebService Language="C#" Class="ws993" %>
