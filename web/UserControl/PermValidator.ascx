<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_PermValidator" %>
