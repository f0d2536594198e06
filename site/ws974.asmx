<%@ WebService Language="C#" Class="ws974" %>
