<%@ WebService Language="C#" Class="ws893" %>
