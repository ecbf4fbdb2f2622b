<%@ Page Language="C#" AutoEventWireup="true" Inherits="Ajax" %>
