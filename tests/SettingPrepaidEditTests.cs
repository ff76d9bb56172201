/*
 * Tests the prepaid-setting page end to end through a headless AngleSharp browser, against the
 * page served at Page and a local MariaDB database named pos. Each test starts from the rows in
 * Rows, which the constructor loads through the mariadb command-line client. The helpers mimic a
 * browser: Choose reproduces a dropdown's auto-postback, Click submits with a chosen button, and
 * FillSetting types the setting fields. After acting on the page, tests check the returned HTML
 * and also read the stored row back through Setting. Tests that use the product lists must choose
 * master, group and dept in that order, because each list is filled only after the one before it
 * is picked.
 */
using System.Diagnostics;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Xunit;

// Drives SettingPrepaid_Edit.aspx as ./run.sh starts it, posting the form as a browser would,
// on a database that each test fills with the rows below.
public class SettingPrepaidEditTests
{
    const string Page = "http://127.0.0.1:8080/SettingPrepaid_Edit.aspx";
    /// <summary>
    /// Opens edit mode for Mocha (31) under Main Shop, Drinks and Coffee; Mocha is the only product
    /// seeded with a prepaid setting.
    /// </summary>
    const string Edit = "?Action=Edit&ProductLevelID=1&ProductGroupID=10&ProductDeptID=20&ProductID=31";
    /// <summary>
    /// Six tables are emptied, then seeded. The tests expect Old Shop and Kiosk to be missing from
    /// the master list and Closed to be missing from the group list. Mocha's existing setting row
    /// is why add mode hides it.
    /// </summary>
    const string Rows = @"
        DELETE FROM productlevel; DELETE FROM productgroup; DELETE FROM productdept;
        DELETE FROM products; DELETE FROM productprice; DELETE FROM productprepaidsetting;
        INSERT INTO productlevel VALUES (1, 'Main Shop', 2, 1, 0), (2, 'Old Shop', 1, 1, 1), (3, 'Kiosk', 3, 0, 0), (4, 'Branch', 1, 1, 0);
        INSERT INTO productgroup VALUES (10, 'Drinks', 1, 1, 1, 0), (11, 'Closed', 1, 2, 0, 0);
        INSERT INTO productdept VALUES (20, 'Coffee', 10, 1, 1, 0);
        INSERT INTO products VALUES (30, 'C-01', 'Latte', 20, 1, 1, 0), (31, 'C-02', 'Mocha', 20, 2, 1, 0);
        INSERT INTO productprice VALUES (30, 1234.5), (31, 80);
        INSERT INTO productprepaidsetting VALUES (31, 500, '2027-03-31', 30, 1, NOW());";

    /// <summary>
    /// The default loader fetches pages and form posts, and the cookie store keeps session cookies
    /// across the steps of one test.
    /// </summary>
    readonly IBrowsingContext browser = BrowsingContext.New(Configuration.Default.WithDefaultLoader().WithDefaultCookies());

    /// <summary>
    /// xUnit creates a new instance for each test, so every test reseeds the tables and rows
    /// inserted by an earlier test never carry over.
    /// </summary>
    public SettingPrepaidEditTests() => Run("mariadb", "pos", Rows);

    static string Run(string command, string arguments, string input = "")
    {
        // Stdin is closed after the script is written so the client reaches end of input and
        // exits. Stdout is read to the end before WaitForExit so a full pipe cannot stall the
        // child process.
        var process = Process.Start(new ProcessStartInfo(command, arguments) { RedirectStandardInput = true, RedirectStandardOutput = true });
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Trim();
    }

    /// <summary>
    /// With -N the client prints no header line. The result is the row's columns joined by tabs,
    /// for example "500.0000\t2027-03-31\t30\t1" for the seeded Mocha row, or "" when the product
    /// has no row.
    /// </summary>
    static string Setting(int productId) => Run("mariadb", "-N pos",
        "SELECT AddPrepaidAmount, ExpireDate, ExpireDateAfterCreate, ForMemberOnly FROM productprepaidsetting WHERE ProductPrepaidID = " + productId);

    static string[] Options(IDocument doc, string list) =>
        ((IHtmlSelectElement)doc.GetElementById(list)).Options.Select(o => o.Text).ToArray();

    static string Text(IDocument doc, string id) => doc.GetElementById(id).TextContent;

    static IHtmlInputElement Input(IDocument doc, string id) => (IHtmlInputElement)doc.GetElementById(id);

    static void Fill(IDocument doc, string id, string value) => Input(doc, id).Value = value;

    // Fills the setting fields as staff would; member is the radio item's index (0 "Yes", 1 "No").
    static void FillSetting(IDocument doc, string amount, string days, string expireDate, int member)
    {
        Fill(doc, "tbAddPrepaidAmount", amount);
        Fill(doc, "tbExpireDateAfterCreate", days);
        Fill(doc, "alt_ExpireDate", expireDate);
        // The radio list renders one input per item, and each input's id ends in that item's
        // index.
        Input(doc, "rblIsMember_" + member).IsChecked = true;
    }

    // What the list's onchange script does: pick the item and post back with the list as event target.
    static Task<IDocument> Choose(IDocument doc, string list, string value)
    {
        ((IHtmlSelectElement)doc.GetElementById(list)).Value = value;
        // ASP.NET reads __EVENTTARGET to decide which control raised the postback. Setting it
        // makes the server run the list's change handler, which refills the next list.
        Fill(doc, "__EVENTTARGET", list);
        return doc.Forms[0].SubmitAsync();
    }

    /// <summary>
    /// Passing the button as submitter adds its name and value to the post, so the server raises
    /// that button's click.
    /// </summary>
    static Task<IDocument> Click(IDocument doc, string button) => doc.Forms[0].SubmitAsync((IHtmlElement)doc.GetElementById(button));

    async Task<IDocument> SelectLatte()
    {
        var doc = await browser.OpenAsync(Page + "?Action=Add");
        doc = await Choose(doc, "ddlProductMaster", "1");
        doc = await Choose(doc, "ddlProductGroup", "10");
        doc = await Choose(doc, "ddlProductDept", "20");
        return await Click(doc, "btnGetProduct");
    }

    [Fact]
    public async Task AddPageShowsEnglishLabelsAndOnlyValidMasterShops()
    {
        var doc = await browser.OpenAsync(Page + "?Action=Add");

        Assert.Equal("Product Master Shop", Text(doc, "lbHeader_ProductMaster"));
        Assert.Equal("Add Product Prepaid", Input(doc, "btnAddProductPrepaid").Value);
        // Only the placeholder and the expected shops appear. Old Shop and Kiosk are excluded by
        // the seeded data.
        Assert.Equal(new[] { "Select Product Master", "Branch", "Main Shop" }, Options(doc, "ddlProductMaster"));
        Assert.Equal(new[] { "Select Product Group" }, Options(doc, "ddlProductGroup"));
        Assert.True(Input(doc, "rblIsMember_1").IsChecked);
    }

    [Fact]
    public async Task ListsCascadeAndAddModeLeavesOutProductsAlreadySet()
    {
        var doc = await Choose(await browser.OpenAsync(Page + "?Action=Add"), "ddlProductMaster", "1");
        Assert.Equal(new[] { "Select Product Group", "Drinks" }, Options(doc, "ddlProductGroup"));
        doc = await Choose(doc, "ddlProductGroup", "10");
        Assert.Equal(new[] { "Select Product Dept", "Coffee" }, Options(doc, "ddlProductDept"));
        doc = await Choose(doc, "ddlProductDept", "20");
        // The product list has no placeholder. Mocha is left out because add mode hides products
        // that already have a setting.
        Assert.Equal(new[] { "Latte" }, Options(doc, "ddlProduct"));

        var edit = await browser.OpenAsync(Page + Edit);
        // Edit mode lists both products, including the one being edited.
        Assert.Equal(new[] { "Latte", "Mocha" }, Options(edit, "ddlProduct"));
    }

    [Fact]
    public async Task SelectProductShowsDetailsAndLocksPickers()
    {
        var doc = await SelectLatte();

        Assert.Equal("display:normal;", doc.GetElementById("tbDetail").GetAttribute("style"));
        // The stored price 1234.5 is shown with a thousands separator and two decimals as
        // "1,234.50".
        Assert.Equal(new[] { "C-01", "Latte", "1,234.50" },
            new[] { Text(doc, "lbDetailProductCode"), Text(doc, "lbDetailProductName"), Text(doc, "lbDetailProductPrice") });
        foreach (var id in new[] { "ddlProductMaster", "ddlProductGroup", "ddlProductDept", "ddlProduct", "btnGetProduct" })
            Assert.True(doc.GetElementById(id).HasAttribute("disabled"), id);
    }

    [Fact]
    public async Task AddNeedsAnExpireDateThenInsertsTheSetting()
    {
        var doc = await SelectLatte();
        // The expire date is left blank, so the first click must be rejected without writing a
        // row.
        FillSetting(doc, "250", "15", "", 0);

        doc = await Click(doc, "btnAddProductPrepaid");
        Assert.Contains("alert('Please Select expire date.')", doc.Source.Text);
        Assert.Equal("", Setting(30));

        Fill(doc, "alt_ExpireDate", "2027-06-30");
        doc = await Click(doc, "btnAddProductPrepaid");
        Assert.Contains("alert('Add product prepaid success.')", doc.Source.Text);
        // Radio index 0 ("Yes") is stored as ForMemberOnly 1, and the amount is stored with four
        // decimals.
        Assert.Equal("250.0000\t2027-06-30\t15\t1", Setting(30));
    }

    [Fact]
    public async Task EditPageFillsTheStoredSetting()
    {
        var doc = await browser.OpenAsync(Page + Edit);

        Assert.Equal("Mocha", Text(doc, "lbDetailProductName"));
        Assert.Equal("500.00", Input(doc, "tbAddPrepaidAmount").Value);
        Assert.Equal("30", Input(doc, "tbExpireDateAfterCreate").Value);
        Assert.True(Input(doc, "rblIsMember_0").IsChecked);
        Assert.Equal("2027-03-31", Input(doc, "alt_ExpireDate").Value);
        Assert.Contains("$(\"#tbExpireDate\").datepicker(\"setDate\"", doc.Source.Text);
    }

    [Fact]
    public async Task UpdateSavesTheNewValues()
    {
        var doc = await browser.OpenAsync(Page + Edit);
        // An empty amount fails parsing. The page shows the error and keeps the seeded row
        // unchanged.
        FillSetting(doc, "", "45", "2028-01-15", 1);
        doc = await Click(doc, "btnAddProductPrepaid");
        Assert.Contains("Parse Prepaid Amount Error", Text(doc, "lbErrorMessage"));
        Assert.Equal("500.0000\t2027-03-31\t30\t1", Setting(31));

        // The amount "1,750.00" contains a thousands separator, and the page still parses it to
        // 1750.
        FillSetting(doc, "1,750.00", "45", "2028-01-15", 1);

        doc = await Click(doc, "btnAddProductPrepaid");

        Assert.Contains("alert('Update product prepaid success.')", doc.Source.Text);
        // Radio index 1 ("No") is stored as ForMemberOnly 0.
        Assert.Equal("1750.0000\t2028-01-15\t45\t0", Setting(31));
    }

    [Fact]
    public async Task WithTheDatabaseStoppedThePageShowsTheConnectionError()
    {
        // The finally block restarts the service even if an assertion fails, so the next test's
        // constructor can seed the database again.
        Run("service", "mariadb stop");
        try
        {
            var doc = await browser.OpenAsync(Page + "?Action=Add");
            Assert.Contains("DataBase Connection Error", Text(doc, "lbErrorMessage"));
            // Without a connection, only the placeholder option is rendered.
            Assert.Equal(new[] { "Select Product Master" }, Options(doc, "ddlProductMaster"));
        }
        finally
        {
            Run("service", "mariadb start");
        }
    }
}
