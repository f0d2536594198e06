<%@ WebService Language="C#" Class="ws10" %>
