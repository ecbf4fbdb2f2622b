<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginByPost" %>
