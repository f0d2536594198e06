<%@ WebService Language="C#" Class="wsModel" %>
