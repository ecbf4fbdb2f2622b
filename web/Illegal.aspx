<%@ Page Language="C#" AutoEventWireup="true" Inherits="Illegal" %>
