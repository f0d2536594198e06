<%@ WebService Language="C#" Class="ws922" %>
