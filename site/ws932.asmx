<%@ WebService Language="C#" Class="ws932" %>
