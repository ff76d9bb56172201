//------------------------------------------------------------------------------
// The server controls of SettingPrepaid_Edit.aspx, as the designer declares them.
//------------------------------------------------------------------------------

public partial class Preferences_SettingPrepaid_Edit
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl headerHTML;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor lbLinkBackPage;
    protected global::System.Web.UI.WebControls.Label lbErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_ProductMaster;
    protected global::System.Web.UI.WebControls.DropDownList ddlProductMaster;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_ProductGroup;
    protected global::System.Web.UI.WebControls.DropDownList ddlProductGroup;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_ProductDept;
    protected global::System.Web.UI.WebControls.DropDownList ddlProductDept;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_Product;
    protected global::System.Web.UI.WebControls.DropDownList ddlProduct;
    protected global::System.Web.UI.WebControls.Button btnGetProduct;
    protected global::System.Web.UI.HtmlControls.HtmlTable tbDetail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_DetailProductCode;
    protected global::System.Web.UI.WebControls.Label lbDetailProductCode;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_DetailProductName;
    protected global::System.Web.UI.WebControls.Label lbDetailProductName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_DetailProductPrice;
    protected global::System.Web.UI.WebControls.Label lbDetailProductPrice;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_AddPrepaidAmount;
    protected global::System.Web.UI.WebControls.TextBox tbAddPrepaidAmount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_IsMember;
    protected global::System.Web.UI.WebControls.RadioButtonList rblIsMember;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_ExpireDate;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden alt_ExpireDate;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbHeader_ExpireDateAfterCreate;
    protected global::System.Web.UI.WebControls.TextBox tbExpireDateAfterCreate;
    protected global::System.Web.UI.WebControls.Button btnAddProductPrepaid;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbLastUpdate;
}
