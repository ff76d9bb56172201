<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SettingPrepaid_Edit.aspx.cs" Inherits="Preferences_SettingPrepaid_Edit" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Product Prepaid</title>
    <link rel="stylesheet" href="node_modules/jquery-ui/dist/themes/base/jquery-ui.min.css" />
    <script src="node_modules/jquery/dist/jquery.min.js"></script>
    <script src="node_modules/jquery-ui/dist/jquery-ui.min.js"></script>
    <script>
        // The picker shows the date; the hidden field posts it as year-month-day.
        $(function () {
            $("#tbExpireDate").datepicker({ altField: "[id$=alt_ExpireDate]", altFormat: "yy-mm-dd" });
        });
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h2 id="headerHTML" runat="server"></h2>
        <a id="lbLinkBackPage" runat="server" href="SettingPrepaid.aspx"></a>
        <p><asp:Label ID="lbErrorMessage" runat="server" ForeColor="Red" /></p>
        <table>
            <tr>
                <td><span id="lbHeader_ProductMaster" runat="server"></span></td>
                <td><asp:DropDownList ID="ddlProductMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProductMaster_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_ProductGroup" runat="server"></span></td>
                <td><asp:DropDownList ID="ddlProductGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProductGroup_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_ProductDept" runat="server"></span></td>
                <td><asp:DropDownList ID="ddlProductDept" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProductDept_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_Product" runat="server"></span></td>
                <td><asp:DropDownList ID="ddlProduct" runat="server" />
                    <asp:Button ID="btnGetProduct" runat="server" OnClick="btnGetProduct_Click" /></td>
            </tr>
        </table>
        <table id="tbDetail" runat="server" style="display:none">
            <tr>
                <td><span id="lbHeader_DetailProductCode" runat="server"></span></td>
                <td><asp:Label ID="lbDetailProductCode" runat="server" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_DetailProductName" runat="server"></span></td>
                <td><asp:Label ID="lbDetailProductName" runat="server" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_DetailProductPrice" runat="server"></span></td>
                <td><asp:Label ID="lbDetailProductPrice" runat="server" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_AddPrepaidAmount" runat="server"></span></td>
                <td><asp:TextBox ID="tbAddPrepaidAmount" runat="server" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_IsMember" runat="server"></span></td>
                <td><asp:RadioButtonList ID="rblIsMember" runat="server" RepeatDirection="Horizontal" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_ExpireDate" runat="server"></span></td>
                <td><input type="text" id="tbExpireDate" /><input type="hidden" id="alt_ExpireDate" runat="server" /></td>
            </tr>
            <tr>
                <td><span id="lbHeader_ExpireDateAfterCreate" runat="server"></span></td>
                <td><asp:TextBox ID="tbExpireDateAfterCreate" runat="server" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="btnAddProductPrepaid" runat="server" OnClick="btnAddProductPrepaid_Click" /></td>
            </tr>
        </table>
        <p><small id="lbLastUpdate" runat="server"></small></p>
    </form>
</body>
</html>
