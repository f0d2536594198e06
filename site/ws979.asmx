<%@ WebService Language="C#" Class="ws979" %>
