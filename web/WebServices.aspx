<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebServices" %>

