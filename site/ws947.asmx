<%@ WebService Language="C#" Class="ws947" %>
