<%@ WebService Language="C#" Class="ws948" %>
