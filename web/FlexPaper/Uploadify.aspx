<%@ Page Language="C#" AutoEventWireup="true" Inherits="FlexPaper_Uploadify" %>
