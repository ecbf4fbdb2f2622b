<%@ Page Language="C#" AutoEventWireup="true" Inherits="DownLoad_admin" %>
