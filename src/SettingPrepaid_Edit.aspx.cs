/*
 * Backs a page that adds or edits one product's prepaid settings (amount, member-only flag, expire
 * date and after-create expire value) stored in productprepaidsetting. The user narrows the choice
 * through four cascading drop-down lists (master shop, group, dept, product), and rebuilding any
 * list resets every list below it to a lone placeholder. On the first request the Action query
 * value picks the mode: Edit replays the chain from query-string IDs and loads the stored row,
 * while Add only sets captions. One connection is opened in Page_Load, used by every query and
 * closed in Page_Unload, and errors are appended to a label instead of thrown.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Common;
using MySql.Data.MySqlClient;
using System.Globalization;

using POSMySQL.POSControl;

public partial class Preferences_SettingPrepaid_Edit : System.Web.UI.Page
{
    /// <summary>
    /// Replaced by the connection from EstablishConnection on each request; every query and command
    /// below runs on it, and Page_Unload closes it.
    /// </summary>
    MySqlConnection objCon = new MySqlConnection();
    /// <summary>
    /// Every SQL statement in the page goes through its List (returns a DataTable) or sqlExecute
    /// calls.
    /// </summary>
    CDBUtil objDB = new CDBUtil();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so messages from an earlier postback don't stay; every handler
        // below appends with += and ends its entry with a break tag.
        lbErrorMessage.Text = "";

        // Defaults to language 1, the English branch of InitialWidget.
        if (Session["LangID"] == null)
            Session["LangID"] = "1";

        // On failure the page keeps loading; each later query then adds its own error to the
        // label.
        try
        {
            // Establish Connection.
            objCon = objDB.EstablishConnection();
        }
        catch (Exception ex)
        {
            // Failed Connect DataBase.
            lbErrorMessage.Text += " - DataBase Connection Error : " + ex.ToString() + "<br>";
        }

        // Lists, captions and radio items are built only on the first request; postbacks keep them
        // through view state and the SelectedIndexChanged handlers.
        if (!IsPostBack)
        {
            //Generate Master Shop.
            GenerateProductMaster();

            if (Request.QueryString["Action"] != null)
            {
                // Page Edit Product Prepaid
                if (Convert.ToString(Request.QueryString["Action"]).Equals("Edit"))
                {
                    // to show tb Detail.
                    tbDetail.Attributes.Add("style", "display:normal;");

                    // Initial Widget before load the page.
                    InitialWidget(Convert.ToInt32(Session["LangID"]), Convert.ToString(Request.QueryString["Action"]));

                    // IDs stay 0 or empty when the matching query value is missing, and the empty
                    // product ID is still passed to the detail lookup at the end.
                    int LangID = Convert.ToInt32(Session["LangID"]);
                    int productPageGroupId = 0;
                    int productPageDeptId = 0;
                    int productPageLevelId = 0;
                    string productPageId = "";

                    // The order matters: each Generate call with true clears every list beneath
                    // it, so a level is selected and its children loaded before the next lower
                    // value is set. For example, level 3 is selected and its groups loaded, then
                    // the group is selected and its depts loaded, and so on down.
                    if (Request.QueryString["ProductLevelID"] != null)
                    {
                        productPageLevelId = Convert.ToInt32(Request.QueryString["ProductLevelID"]);
                        // Rebuilds the master list (resetting the lower lists again) before
                        // selecting the level from the query string.
                        GenerateProductMaster();
                        ddlProductMaster.SelectedValue = productPageLevelId.ToString();
                        GenerateProductGroup(true, productPageLevelId);
                    }

                    if (Request.QueryString["ProductGroupID"] != null)
                    {
                        productPageGroupId = Convert.ToInt32(Request.QueryString["ProductGroupID"]);
                        ddlProductGroup.SelectedValue = Convert.ToString(productPageGroupId);
                        GenerateProductDept(true, productPageGroupId);
                    }

                    if (Request.QueryString["ProductDeptID"] != null)
                    {
                        productPageDeptId = Convert.ToInt32(Request.QueryString["ProductDeptID"]);
                        ddlProductDept.SelectedValue = Convert.ToString(productPageDeptId);
                        // Passing the Action keeps products that already have a prepaid setting;
                        // in Add mode GenerateProduct filters them out.
                        GenerateProduct(true, productPageDeptId, Convert.ToString(Request.QueryString["Action"]));
                    }

                    if (Request.QueryString["ProductID"] != null)
                    {
                        productPageId = Convert.ToString(Request.QueryString["ProductID"]);
                        ddlProduct.SelectedValue = productPageId;
                    }

                    // Loads the stored values into the detail fields and locks the four lists and
                    // the select button.
                    RequestProductPrepaidByProductID(Convert.ToString(Request.QueryString["Action"]), productPageId, LangID);
                }
                // Page Add Product Show
                else if (Convert.ToString(Request.QueryString["Action"]).Equals("Add"))
                {
                    // Add mode only sets captions; product details appear after btnGetProduct is
                    // clicked.
                    InitialWidget(Convert.ToInt32(Session["LangID"]), Convert.ToString(Request.QueryString["Action"]));
                }
            }

        }
    }

    #region Generate On Page Load

    /// <summary>
    /// Sets every caption for language 1 or 2 and fills rblIsMember with Yes = "1" at index 0 and
    /// No = "0" at index 1. Each call inserts two more radio items, and Page_Load makes it only on
    /// the first request.
    /// </summary>
    private void InitialWidget(int langID, string action)
    {
        // Fixed text, not read from the database.
        lbLastUpdate.InnerText = "Last Update : " + "2016/02/08 GMT+7";

        switch (langID)
        {
            case 1:
                //Eng
                headerHTML.InnerText = "Add/Edit Product Prepaid Page";
                lbLinkBackPage.InnerText = "Back to product prepaid setting page.";
                lbHeader_ProductMaster.InnerText = "Product Master Shop";
                lbHeader_ProductGroup.InnerText = "Product Group";
                lbHeader_ProductDept.InnerText = "Product Dept";
                lbHeader_Product.InnerText = "Product";
                btnGetProduct.Text = "Select Product";
                lbHeader_DetailProductCode.InnerText = "Product Code : ";
                lbHeader_DetailProductName.InnerText = "Product Name : ";
                lbHeader_DetailProductPrice.InnerText = "Product Price : ";
                lbHeader_AddPrepaidAmount.InnerText = "Prepaid Amount : ";
                lbHeader_IsMember.InnerText = "Is Member : ";
                lbHeader_ExpireDate.InnerText = "Expire Date : ";
                lbHeader_ExpireDateAfterCreate.InnerText = "Expire Date After Create : ";

                // Only the caption depends on the mode; the save handler reads Action again to
                // choose between UPDATE and INSERT.
                if (action.Equals("Edit")){ btnAddProductPrepaid.Text = "Update Product Prepaid";}
                else{ btnAddProductPrepaid.Text = "Add Product Prepaid";}

                // Index 0 carries "1": the save handler tests Items[0].Selected for member-only,
                // and RequestProductPrepaidByProductID selects index 0 when the stored flag is 1.
                rblIsMember.Items.Insert(0, "Yes");
                rblIsMember.Items[0].Value = "1";
                rblIsMember.Items.Insert(1, "No");
                rblIsMember.Items[1].Value = "0";

                break;
            // Second language set: the same controls, and the radio list gets the same values "1"
            // and "0" in the same positions.
            case 2:
                //TH
                headerHTML.InnerText = "หน้าเพิ่่ม/แก้ไขสินค้า Prepaid";
                lbLinkBackPage.InnerText = "กลับไปยังหน้ากำหนดสินค้า Prepaid";
                lbHeader_ProductMaster.InnerText = "Master Shop ของสินค้า";
                lbHeader_ProductGroup.InnerText = "กลุ่มสินค้า";
                lbHeader_ProductDept.InnerText = "หมวดสินค้า";
                lbHeader_Product.InnerText = "สินค้า";
                btnGetProduct.Text = "เลือกสินค้า";
                lbHeader_DetailProductCode.InnerText = "รหัสสินค้า : ";
                lbHeader_DetailProductName.InnerText = "ชื่อสินค้า : ";
                lbHeader_DetailProductPrice.InnerText = "ราคาสินค้า : ";
                lbHeader_AddPrepaidAmount.InnerText = "จำนวนเงินในการเติมเงิน : ";
                lbHeader_IsMember.InnerText = "ต้องเป็นสมาชิกหรือไม่ : ";
                lbHeader_ExpireDate.InnerText = "วันหมดอายุ : ";
                lbHeader_ExpireDateAfterCreate.InnerText = "วันหมดอายุหลังจากสร้าง : ";

                if (action.Equals("Edit")) { btnAddProductPrepaid.Text = "ปรับปรุงสินค้า Preaid"; }
                else { btnAddProductPrepaid.Text = "เพิ่มสินค้า Preaid"; }

                rblIsMember.Items.Insert(0, "ใช่");
                rblIsMember.Items[0].Value = "1";
                rblIsMember.Items.Insert(1, "ไม่ใช่");
                rblIsMember.Items[1].Value = "0";

                break;
        }

        // Defaults the member flag to No; this relies on one of the two cases having filled the
        // list.
        rblIsMember.Items[1].Selected = true;
    }

    /// <summary>
    /// Lists rows with Deleted = 0 and MasterShop &gt; 0 in ProductLevelOrder, with a "0"
    /// placeholder on top, then resets the three lower lists. On empty results or a query error the
    /// list still ends with the placeholder, so setting SelectedValue "0" stays valid.
    /// </summary>
    private void GenerateProductMaster()
    {
        ddlProductMaster.Items.Clear();

        DataTable dt = new DataTable();
        string SqlCommand = "SELECT  ProductLevelID" +
                            ", ProductLevelName" +
                            " FROM productlevel" +
                            " WHERE Deleted = 0 AND MasterShop > 0 ORDER BY ProductLevelOrder ASC;";

        try
        {
            dt = objDB.List(SqlCommand, objCon);

            if (dt.Rows.Count > 0)
            {
                ddlProductMaster.DataTextField = "ProductLevelName";
                ddlProductMaster.DataValueField = "ProductLevelID";
                ddlProductMaster.DataSource = dt;
                ddlProductMaster.DataBind();
                // Inserted after DataBind so the placeholder sits at index 0 above the bound rows;
                // its value "0" is what the change handler passes on as ID 0 when nothing is
                // chosen.
                ddlProductMaster.Items.Insert(0, "Select Product Master");
                ddlProductMaster.Items[0].Value = "0";
            }
            else
            {
                ddlProductMaster.Items.Insert(0, "Select Product Master");
                ddlProductMaster.Items[0].Value = "0";
            }
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Bind Product Master Error : " + ex.ToString() + "<br>";
            ddlProductMaster.Items.Insert(0, "Select Product Master");
            ddlProductMaster.Items[0].Value = "0";

        }

        // Any rebuild of the master list leaves group, dept and product holding only their
        // placeholders.
        GenerateProductGroup(false, 0);
        GenerateProductDept(false, 0);
        GenerateProduct(false, 0, "");
    }

    /// <summary>
    /// With false the list gets only its placeholder; with true it lists the active, undeleted
    /// groups of the given level, ordered by ProductGroupOrdering then ID. Choosing the master
    /// placeholder runs the query with ProductLevelID = 0.
    /// </summary>
    private void GenerateProductGroup(Boolean isPostBackFromPage, int productMasterLink)
    {
        // Clear all product group items
        ddlProductGroup.Items.Clear();

        DataTable dt = new DataTable();

        // if call post back from page process to product group drop down
        if (isPostBackFromPage) {

            string SqlCommand = "SELECT productGroupID" +
                                ", ProductGroupName" +
                                " FROM productgroup" +
                                " WHERE ProductGroupActivate = 1 AND Deleted = 0" +
                                " AND ProductLevelID = " + productMasterLink.ToString() +
                                " ORDER BY ProductGroupOrdering ASC, ProductGroupID ASC;";

            try
            {
                dt = objDB.List(SqlCommand, objCon);

                if (dt.Rows.Count > 0)
                {
                    ddlProductGroup.DataTextField = "ProductGroupName";
                    ddlProductGroup.DataValueField = "productGroupID";
                    ddlProductGroup.DataSource = dt;
                    ddlProductGroup.DataBind();
                    ddlProductGroup.Items.Insert(0, "Select Product Group");
                    ddlProductGroup.Items[0].Value = "0";
                }
                else
                {
                    ddlProductGroup.Items.Insert(0, "Select Product Group");
                    ddlProductGroup.Items[0].Value = "0";
                }
            }
            catch (Exception ex)
            {
                lbErrorMessage.Text += " - Bind Product Group Error : " + ex.ToString() + "<br>";
                ddlProductGroup.Items.Insert(0, "Select Product Group");
                ddlProductGroup.Items[0].Value = "0";

            }
        }
        else
        {
            ddlProductGroup.Items.Insert(0, "Select Product Group");
            ddlProductGroup.Items[0].Value = "0";
        }

        // A new group list makes the old dept and product choices meaningless, so both are reset
        // to placeholders.
        GenerateProductDept(false, 0);
        GenerateProduct(false, 0, "");
    }

    /// <summary>
    /// Same pattern one level down: false gives only the placeholder, and true lists the active,
    /// undeleted depts of the group, ordered by ProductDeptOrdering then ID, before resetting the
    /// product list.
    /// </summary>
    private void GenerateProductDept(Boolean isPostBackFromPage, int productGroupId)
    {
        // Clear all product dept items
        ddlProductDept.Items.Clear();

        DataTable dt = new DataTable();

        // if call post back from page process to product dept drop down
        if (isPostBackFromPage)
        {

            string SqlCommand =  "SELECT ProductDeptID, ProductDeptName FROM productdept WHERE Deleted = 0" +
                                 " AND ProductDeptActivate = 1 AND ProductGroupID = " + productGroupId.ToString() +
                                 " ORDER BY ProductDeptOrdering ASC, ProductDeptID ASC;";

            try
            {
                dt = objDB.List(SqlCommand, objCon);

                if (dt.Rows.Count > 0)
                {
                    ddlProductDept.DataTextField = "ProductDeptName";
                    ddlProductDept.DataValueField = "ProductDeptID";
                    ddlProductDept.DataSource = dt;
                    ddlProductDept.DataBind();

                    ddlProductDept.Items.Insert(0, "Select Product Dept");
                    ddlProductDept.Items[0].Value = "0";
                }
                else
                {
                    ddlProductDept.Items.Insert(0, "Select Product Dept");
                    ddlProductDept.Items[0].Value = "0";
                }
            }
            catch (Exception ex)
            {
                lbErrorMessage.Text += " - Bind Product Dept Error : " + ex.ToString() + "<br>";
                ddlProductDept.Items.Insert(0, "Select Product Dept");
                ddlProductDept.Items[0].Value = "0";

            }
        }
        else
        {
            ddlProductDept.Items.Insert(0, "Select Product Dept");
            ddlProductDept.Items[0].Value = "0";
        }

        // Resets the product list, which depends on the dept chosen from this list.
        GenerateProduct(false, 0, "");
    }

    /// <summary>
    /// Lists the active, undeleted products of a dept. The left join to productprepaidsetting lets
    /// Add mode keep only rows whose AddPrepaidAmount is null, so products with no setting row are
    /// offered and existing ones are hidden; any other Action lists every product in the dept.
    /// </summary>
    private void GenerateProduct(Boolean isPostBackFromPage, int productDeptId, string action)
    {
        // Clear all product items
        ddlProduct.Items.Clear();

        DataTable dt = new DataTable();

        // if call post back from page process to product drop down
        if (isPostBackFromPage)
        {
            string SqlCommand = "SELECT p.ProductID, p.ProductName FROM products p" +
                                " LEFT OUTER JOIN productprepaidsetting pp ON p.ProductID=pp.ProductPrepaidID" +
                                 " WHERE p.Deleted = 0 AND p.ProductActivate = 1" +
                                 " AND p.ProductDeptID = " + productDeptId.ToString();

            if (action.Equals("Add"))
            {
                SqlCommand += " AND ISNULL(pp.AddPrepaidAmount)";
            }

            SqlCommand += " ORDER BY ProductOrdering ASC, ProductID ASC;";

            try
            {
                dt = objDB.List(SqlCommand, objCon);

                // Unlike the other lists there is no placeholder when rows exist, so the first
                // product is selected at once and btnGetProduct can use it; "0" appears only for
                // an empty dept, which the save handler refuses.
                if (dt.Rows.Count > 0)
                {
                    ddlProduct.DataTextField = "ProductName";
                    ddlProduct.DataValueField = "ProductID";
                    ddlProduct.DataSource = dt;
                    ddlProduct.DataBind();
                }
                else
                {
                    ddlProduct.Items.Insert(0, "Select Product");
                    ddlProduct.Items[0].Value = "0";
                }
            }
            catch (Exception ex)
            {
                lbErrorMessage.Text += " - Bind Product Error : " + ex.ToString() + "<br>";
                ddlProduct.Items.Insert(0, "Select Product");
                ddlProduct.Items[0].Value = "0";

            }
        }
        else
        {
            ddlProduct.Items.Insert(0, "Select Product");
            ddlProduct.Items[0].Value = "0";
        }
    }

    /// <summary>
    /// The left join keeps the product row even without a prepaid setting (those columns come back
    /// null), while the inner join on productprice returns no row at all for a product with no
    /// price row. The ID is escaped and quoted into the WHERE clause.
    /// </summary>
    private string SqlCommand_RequestProductPrepaidDetailByProductID(string productid)
    {
        string sqlCommand = "SELECT p.ProductCode, pp.ProductPrice, pps.AddPrepaidAmount, pps.ForMemberOnly, pps.ExpireDate" +
                            ", pps.ExpireDateAfterCreate, pps.Updatedate" +
                            " FROM products p" +
                            " LEFT JOIN productprepaidsetting pps ON pps.ProductPrepaidID = p.ProductID" +
                            " INNER JOIN productprice pp ON pp.ProductID = p.ProductID" +
                            " WHERE p.ProductID = '" + MySqlHelper.EscapeString(productid ?? "") + "'";
        return sqlCommand;
    }

    /// <summary>
    /// Runs the detail query, copies each non-null column of the first row into a local that
    /// otherwise keeps its default (empty, 0 or false), then shows the product and, in Edit mode,
    /// the stored setting.
    /// </summary>
    private void RequestProductPrepaidByProductID(string action, string productId, int langId)
    {
        DataTable dt = new DataTable();
        string productCode = "";
        string productExDate = "";
        string productAfterCreateExDay = "";
        double productPrice = 0;
        double productPrepaidAmountAdd = 0;
        Boolean productSetMemberOnly = false;

        try
        {
            // If the query fails, dt stays an empty table, so the block below finds no row and
            // changes nothing on the page.
            dt = objDB.List(SqlCommand_RequestProductPrepaidDetailByProductID(productId), objCon);
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Request Product Prepaid Error : " + ex.ToString() + "<br>";
        }

        try
        {
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["ProductCode"] != DBNull.Value)
                {
                    productCode = Convert.ToString(dt.Rows[0]["ProductCode"]);
                }

                if (dt.Rows[0]["ProductPrice"] != DBNull.Value)
                {
                    productPrice = Convert.ToDouble(dt.Rows[0]["ProductPrice"]);
                }

                if (dt.Rows[0]["AddPrepaidAmount"] != DBNull.Value)
                {
                    productPrepaidAmountAdd = Convert.ToDouble(dt.Rows[0]["AddPrepaidAmount"]);
                }

                // Member-only is set only when the column holds exactly 1; any other value leaves
                // the default No.
                if (dt.Rows[0]["ForMemberOnly"] != DBNull.Value && (Convert.ToInt32(dt.Rows[0]["ForMemberOnly"]) == 1))
                {
                    productSetMemberOnly = true;
                }

                if (dt.Rows[0]["ExpireDate"] != DBNull.Value)
                {
                    try
                    {
                        // Written as yyyy-MM-dd into the hidden field, which the startup script
                        // below reads back through new Date.
                        productExDate = Convert.ToDateTime(dt.Rows[0]["ExpireDate"]).ToString("yyyy-MM-dd", new CultureInfo("en-US"));
                    }
                    catch (Exception ex)
                    {
                        lbErrorMessage.Text += " - Parse Expire Date Error : " + ex.ToString() + "<br>";
                    }
                }

                if (dt.Rows[0]["ExpireDateAfterCreate"] != DBNull.Value)
                {
                    productAfterCreateExDay = Convert.ToString(dt.Rows[0]["ExpireDateAfterCreate"]);
                }

                // Setup info on page
                ddlProductMaster.Enabled = false;
                ddlProductGroup.Enabled = false;
                ddlProductDept.Enabled = false;
                ddlProduct.Enabled = false;
                btnGetProduct.Enabled = false;
                lbDetailProductCode.Text = productCode;
                // The name comes from the list's selected item, not from the query, so it depends
                // on ddlProduct having been selected first.
                lbDetailProductName.Text = ddlProduct.SelectedItem.ToString();
                // For example a price of 1234.5 is shown as "1,234.50".
                lbDetailProductPrice.Text = productPrice.ToString("#,##0.00");

                // In Add mode only code, name and price are shown and the input fields are left
                // for the user.
                if (action.Equals("Edit"))
                {
                    tbAddPrepaidAmount.Text = productPrepaidAmountAdd.ToString("#,##0.00");

                    if (productSetMemberOnly)
                    {
                        // No need to select index 1 otherwise, since InitialWidget already
                        // selected No.
                        rblIsMember.SelectedIndex = 0;
                    }

                    alt_ExpireDate.Value = productExDate;
                    tbExpireDateAfterCreate.Text = productAfterCreateExDay;

                    // Runs when the page is ready and copies the hidden field's date into the
                    // visible datepicker.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "SetExpireDateInDatePicker", "<script type='text/javascript'>$(function () { $(\"#tbExpireDate\").datepicker(\"setDate\", new Date($(\"[id$= alt_ExpireDate]\").attr(\"Value\"))); });</script>", false);
                }
            }
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Bind Product Prepaid Error : " + ex.ToString() + "<br>";
        }
    }
    #endregion

    #region Event Processing

    /// <summary>
    /// Closes the shared connection at the end of every request, postbacks included.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        objCon.Close();
    }

    /// <summary>
    /// Each change handler rebuilds only the next list down from the chosen value, and that rebuild
    /// resets the lists further below; choosing the placeholder queries with ID 0.
    /// </summary>
    protected void ddlProductMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = (DropDownList)sender;

        // if call post back from page process to product group drop down
        GenerateProductGroup(true, Convert.ToInt32(d.SelectedValue));
    }

    protected void ddlProductGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = (DropDownList)sender;

        // if call post back from page process to product dept drop down
        GenerateProductDept(true, Convert.ToInt32(d.SelectedValue));
    }

    protected void ddlProductDept_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = (DropDownList)sender;

        // if call post back from page process to product drop down
        GenerateProduct(true, Convert.ToInt32(d.SelectedValue), Convert.ToString(Request.QueryString["Action"]));
    }

    /// <summary>
    /// Shows the detail panel and loads the currently selected product; in Add mode the input
    /// fields stay blank.
    /// </summary>
    protected void btnGetProduct_Click(object sender, EventArgs e)
    {
        tbDetail.Attributes.Add("style", "display:normal;");
        RequestProductPrepaidByProductID(Convert.ToString(Request.QueryString["Action"]), ddlProduct.SelectedValue, Convert.ToInt32(Session["LangID"]));
    }

    /// <summary>
    /// Saves the form: the amount must parse or the handler stops, an expire date is required, and
    /// then Edit runs an UPDATE keyed by the query-string ProductID while Add runs an INSERT for
    /// the selected product. On success the browser shows an alert and goes to SettingPrepaid.aspx.
    /// </summary>
    protected void btnAddProductPrepaid_Click(object sender, EventArgs e)
    {
        string SqlCommand = "";
        string productID = "";
        string exDate = "";
        string afterCreateExDate = "";
        int memberOnly = 0;
        double pricePrepaidAdd = 0;

        try
        {
            // Parsed with the server's current culture; on failure the error is logged and nothing
            // is saved.
            pricePrepaidAdd = Convert.ToDouble(tbAddPrepaidAmount.Text);
        }
        catch (Exception ex)
        {
            lbErrorMessage.Text += " - Parse Prepaid Amount Error : " + ex.ToString() + "<br>";
            return;
        }
        afterCreateExDate = tbExpireDateAfterCreate.Text;


        // alt_ExpireDate is the hidden field behind the datepicker; when it is empty only the
        // "select expire date" alert is written.
        if (!string.IsNullOrEmpty(alt_ExpireDate.Value))
        {
            try
            {
                string[] pattern = null;
                pattern = alt_ExpireDate.Value.Split('-');
                // The parts are read as year, month and day in that order; reformatting through
                // DateTime pads a single-digit month or day with a leading zero.
                DateTime dt = new DateTime(Convert.ToInt32(pattern[0]),
                                           Convert.ToInt32(pattern[1]),
                                           Convert.ToInt32(pattern[2]));

                exDate = dt.ToString("yyyy-MM-dd", new CultureInfo("en-US"));
            }
            catch (Exception ex)
            {
                lbErrorMessage.Text += " - Parse Expire Date Error : " + ex.ToString() + "<br>";
            }

            // Items[0] is the "1" (Yes) entry added by InitialWidget.
            if (rblIsMember.Items[0].Selected)
            {
                memberOnly = 1;
            }

            // Edit targets the ProductID from the query string, not the locked drop-down.
            if (Convert.ToString(Request.QueryString["Action"]).Equals("Edit"))
            {
                productID = Convert.ToString(Request.QueryString["ProductID"]);
                // Updatedate is set by the database's now(), not by the page.
                SqlCommand = "UPDATE productprepaidsetting SET AddPrepaidAmount = " + pricePrepaidAdd +
                             ", ForMemberOnly = " + memberOnly + ", ExpireDate = '" + exDate +
                             "', ExpireDateAfterCreate = '" + MySqlHelper.EscapeString(afterCreateExDate ?? "") +
                             "', Updatedate = now() WHERE ProductPrepaidID = '" + MySqlHelper.EscapeString(productID ?? "") + "';";
                try
                {
                    objDB.sqlExecute(SqlCommand, objCon);
                    // location.replace swaps the current history entry for the list page after the
                    // alert is closed.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "reference_Update_script", "alert('Update product prepaid success.');location.replace('SettingPrepaid.aspx');", true);
                }
                catch (Exception ex)
                {
                    lbErrorMessage.Text += " - Update Product Prepaid Error : " + ex.ToString() + "<br>";
                }
            }
            else
            {
                // In Add mode the product is whatever is selected in the product list.
                productID = ddlProduct.SelectedValue;
                // "0" is the list's placeholder, not a product: nothing is saved for it.
                if (productID.Equals("0"))
                {
                    Response.Write("<SCRIPT LANGUAGE=\"JAVASCRIPT\">alert('Please Select product.');</SCRIPT>");
                    return;
                }
                // VALUES has no column list, so the order must match the table's columns: product
                // ID, amount, expire date, after-create value, member flag, update time.
                SqlCommand = "INSERT INTO productprepaidsetting VALUES('" + MySqlHelper.EscapeString(productID ?? "") + "', " +
                             Convert.ToString(pricePrepaidAdd) + ",'" + exDate + "', '" +
                             MySqlHelper.EscapeString(afterCreateExDate ?? "") + "', " + memberOnly + ",now());";

                try
                {
                    objDB.sqlExecute(SqlCommand, objCon);
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "reference_Update_script", "alert('Add product prepaid success.');location.replace('SettingPrepaid.aspx');", true);
                }
                catch (Exception ex)
                {
                    lbErrorMessage.Text += " - Insert Product Prepaid Error : " + ex.ToString() + "<br>";
                }
            }

        }
        else
        {
            // Written straight into the response, so the alert runs as the page loads.
            Response.Write("<SCRIPT LANGUAGE=\"JAVASCRIPT\">alert('Please Select expire date.');</SCRIPT>");
        }
    }

    #endregion
}
