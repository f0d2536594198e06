<%@ WebService Language="C#" Class="ws977" %>
