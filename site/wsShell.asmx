<%@ WebService Language="C#" Class="wsShell" %>
