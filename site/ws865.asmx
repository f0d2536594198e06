<%@ WebService Language="C#" Class="ws865" %>
