<%@ Page Language="C#" MasterPageFile="~/Pages/Site.master" Inherits="MELRANEX.Common.Caching.PublicPage" %>
<%@ Import Namespace="System.Collections" %>
<%@ Import Namespace="MELRANEX.Dashboard.BusinessLayer" %>
<asp:Content ContentPlaceHolderID="Main" runat="server">
    <h1>Dashboard</h1>
    <ul>
<%  MELRANEX.Dashboard.BusinessLayer.Dashboard dashboard = new MELRANEX.Dashboard.BusinessLayer.Dashboard(CurrentUser.UserID);
    if (dashboard.Kpis != null)
        foreach (DictionaryEntry entry in dashboard.Kpis) { Kpi kpi = (Kpi)entry.Value; %>
        <li><%= Server.HtmlEncode(kpi.KpiName) %> (<%= Server.HtmlEncode(kpi.KpiType.KpiTypeName) %>)</li>
<%      } %>
    </ul>
</asp:Content>
