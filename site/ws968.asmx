<%@ WebService Language="C#" Class="ws968" %>
