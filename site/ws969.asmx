<%@ WebService Language="C#" Class="ws969" %>
