<%@ WebService Language="C#" Class="wsGlobal" %>
