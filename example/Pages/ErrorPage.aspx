<%@ Page Language="C#" MasterPageFile="~/Pages/Site.master" Inherits="MELRANEX.Common.Caching.PublicPage" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <p>This page is not allowed.</p>
</asp:Content>
