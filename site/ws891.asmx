<%@ WebService Language="C#" Class="ws891" %>
