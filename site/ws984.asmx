<%@ WebService Language="C#" Class="ws984" %>
