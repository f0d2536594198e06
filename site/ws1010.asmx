<%@ WebService Language="C#" Class="ws1010" %>
