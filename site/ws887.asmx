<%@ WebService Language="C#" Class="ws887" %>
