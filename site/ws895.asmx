<%@ WebService Language="C#" Class="ws895" %>
