// Issue 8, the product library: the carousel and big picture, the manager's two tabs with counts, search and filters,
// adding built-in products, deleting and sharing several, and the share panel per platform; driven as a user does on
// accounts and products made here, then the paging, filter and search rules the pages rest on.
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// One ServerFixture is shared across these tests, so each makes its own account through Account
/// and seeds its products straight into the store.
/// </summary>
public class ProductTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public ProductTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Path prefix of the product manager page, used for its tabs, grids and buttons.
    /// </summary>
    const string Manager = "ProductManager(Clone)/";

    /// <summary>The names the tiles of a grid show, in the order listed.</summary>
    static string[] Names(string shown, string grid) => Lines(shown).Where(l => l.StartsWith(grid) && l.Contains("/Name: label"))
        .Select(l => l.Substring(l.IndexOf('"')).Trim('"')).ToArray();

    /// <summary>The path of the tile of a grid that shows a product's name (tiles are named by product IDs).</summary>
    static string TileOf(AppSession app, string grid, string name)
    {
        // First throws when no tile under the grid shows that name, so a wrong name fails the test
        // right here.
        string line = Lines(app.Show()).First(l => l.StartsWith(grid) && l.EndsWith("/Name: label \"" + name + "\""));
        // The result is the path up to the tile, which ends in the product's ID; callers click it
        // as it is or add /DeleteBtn.
        return line.Substring(0, line.IndexOf("/Name: label"));
    }

    /// <summary>An account with industries Stone, Tile and Floor: a phone (Chinese) or an e-mail (English).</summary>
    StandIn.User Account(bool chinese = true) => server.Account(chinese, "1381234", "p", "1,2,3");

    /// <summary>One of the account's own products: a copy of built-in product `seed` (its picture), with its filter triples.</summary>
    StandIn.Prod Own(StandIn.User u, string name, string filter = "1,0,0", int seed = 1)
    {
        // Every product gets size 600×600, price 100 and place 云浮, which the carousel and
        // big-picture labels repeat; SourceId ties it to a built-in product, so the default seed 1
        // makes built-in 1 show as added.
        var p = new StandIn.Prod { ID = server.Store.NewId(), OwnerId = u.Id, SourceId = seed, Name = name, Width = 600, Height = 600, Price = 100,
            Place = "云浮", Img = "seed" + seed, IsSdImage = 1, FilterInfo = filter };
        // Added to the server's products before sign-in, so the client loads it like any stored
        // product; the lists show later Own calls first.
        server.Store.Db.Products.Add(p);
        return p;
    }

    /// <summary>The pay panel (issue 6's view) was offered: its load ran, shown or failing for want of the view.</summary>
    static bool PayOffered(AppSession app, int errorsBefore) =>
        app.Errors.Skip(errorsBefore).Any(e => e.Contains("PopPayView.LoadPayMenu")) || app.Show().Contains("PopPay");

    /// <summary>A PageManage page call, e.g. Page(app, "LoadAddProduct", "Show").</summary>
    static void Page(AppSession app, string method, string type)
    {
        // The PageManage singleton is read by reflection.
        object pm = app.Static("PageManage", "instance");
        // The type string names a PanelDisplayType member, such as Show or Hide, parsed with the
        // enum type taken from the client's assembly.
        pm.GetType().GetMethod(method).Invoke(pm, new[] { Enum.Parse(app.Client.GetType("PanelDisplayType"), type) });
    }

    [Fact]
    public void The_display_pages_the_carousel_by_click_and_drag_and_its_big_picture_zooms_and_closes()
    {
        // An English account with four products, all copied from built-in 2.
        var u = Account(chinese: false);
        string[] names = { "Alpha", "Bravo", "Charlie", "Delta" };
        foreach (var n in names) Own(u, n, seed: 2);
        var app = AppSession.SignInToProducts(server, u);
        app.Run("click ProductBtn");
        app.Run("wait 2");
        // Prefix of the carousel's cards, which are named by their index.
        const string Cards = "ProductDisplay(Clone)/ProductBrowsing(Clone)/Cards/";
        var screen = Lines(app.Show());
        // Newest first; three cards are made, centred on the second.
        Assert.Equal(new[] { "Delta", "Charlie", "Bravo" }, Names(app.Show(), Cards));
        // Card 0 shows the size and price that Own gave every product.
        Assert.Contains(Cards + "0/Base/Size: label \"Size: 600*600 mm\"", screen);
        Assert.Contains(Cards + "0/Base/Price: label \"Price: 100 Yuan\"", screen);
        // Clicking card 2 moves the carousel, after which all four names are found among the
        // cards.
        app.Run("click Cards/2/Base/Background");
        app.Run("wait 1");
        Assert.Equal(names.Reverse(), Names(app.Show(), Cards));
        // A second click on that card opens its big picture, here Bravo's.
        app.Run("click Cards/2/Base/Background");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Contains("ProductBigPic(Clone)/Title/Label: label \"Name：Bravo Size：600*600 mm Unit：100 Yuan Origin：云浮\"", screen);
        Assert.Contains("ProductBigPic(Clone)/Texture: texture 512x512; clickable", screen);
        // This big picture shows no button at all.
        Assert.DoesNotContain(screen, l => l.StartsWith("ProductBigPic(Clone)/") && l.Contains("Btn"));
        // The texture's transform is reached through PageManage.bigPic and its ProductBigPic
        // component so the zoom can be read.
        object bigPic = AppSession.Member(app.Static("PageManage", "instance"), "bigPic");
        object texture = AppSession.Member(AppSession.Member(((dynamic)bigPic).GetComponent(app.Client.GetType("ProductBigPic")), "texture"), "transform");
        // Scrolling up by 0.5 zooms to between 1.2 and 1.4; scrolling down by 2 then leaves the
        // scale at 0.8.
        app.Run("scroll 0.5");
        Assert.InRange((float)((dynamic)texture).localScale.x, 1.2f, 1.4f);
        app.Run("scroll -2");
        Assert.Equal(0.8f, ((dynamic)texture).localScale.x, 3);
        // Clicking the picture closes it.
        app.Run("click ProductBigPic(Clone)/Texture");
        app.Run("wait 1");
        Assert.DoesNotContain("ProductBigPic", app.Show());

        // A horizontal drag of 200 on the background pages the carousel, and card 1 is then
        // Charlie.
        app.Run("drag DragBg 200 0");
        app.Run("wait 1");
        app.Run("click Cards/1/Base/Background");
        app.Run("wait 1");
        Assert.Contains("Name：Charlie", app.Show());
        app.Run("click ProductBigPic(Clone)/Background");
        app.Run("wait 1");
        app.Run("click ProductDisplay(Clone)/ManagerBtn");
        app.Run("wait 2");
        // The manager counts all four in its My tab and replaces the display page.
        Assert.Contains(Manager + "MyTab: label \"My Products(4)\"", app.Show());
        Assert.DoesNotContain("ProductDisplay(Clone)", app.Show());
        Assert.Empty(app.Errors);

        // A sub-account of an account without products: no Manage button.
        var sub = Account(chinese: false);
        // MainId is set on the store's user before sign-in, so the client signs in as a
        // sub-account.
        sub.MainId = Account(chinese: false).Id;
        app = AppSession.SignInToProducts(server, sub);
        app.Run("click ProductBtn");
        app.Run("wait 2");
        // With nothing to show, the display says so; Back returns to the main menu.
        Assert.Contains("ProductDisplay(Clone)/NoInfo: label \"No products\"", app.Show());
        Assert.DoesNotContain("ManagerBtn", app.Show());
        app.Run("click ProductDisplay(Clone)/BackBtn");
        app.Run("wait 1");
        Assert.Contains("MainMenu(Clone)/ProductBtn", app.Show());
        Assert.DoesNotContain("ProductDisplay(Clone)", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_manager_counts_both_tabs_searches_by_name_and_filters_by_industry_and_options()
    {
        var u = Account();
        // Filters are flat lists read in threes, industry,group,option: 爵士白 holds 1,11,2 then
        // 1,12,1 then 1,13,2.
        Own(u, "爵士白", "1,11,2,1,12,1,1,13,2");
        Own(u, "黑金花", "1,11,2,1,12,2,1,13,1");
        Own(u, "芝麻灰", "1,11,1,1,12,3");
        Own(u, "橡木地板", "3,31,1", 8);
        Own(u, "仿古砖", "2,21,2,2,22,1", 6);
        Own(u, "黑砖", "1,12,2");
        var app = AppSession.SignInToProducts(server, u);
        const string Mine = Manager + "MyProduct/Grid/", Search = Manager + "Search/Input ";
        var screen = Lines(app.Show());
        Assert.Contains(Manager + "MyTab: label \"我的产品库(6)\"; clickable", screen);
        // Lists are newest first, the reverse of the Own calls.
        Assert.Equal(new[] { "黑砖", "仿古砖", "橡木地板", "芝麻灰", "黑金花", "爵士白" }, Names(app.Show(), Mine));

        // Search keeps the names that contain the text.
        app.Run("type " + Search + "黑");
        app.Run("wait 1");
        Assert.Equal(new[] { "黑砖", "黑金花" }, Names(app.Show(), Mine));
        // A search with no hit shows a popup naming the keyword.
        app.Run("type " + Search + "xyz");
        app.Run("wait 1");
        Assert.Contains(Popup("没有找到关键字为“xyz”的产品！"), Lines(app.Show()));
        app.Run("click confirm");
        // An empty search brings back the whole list.
        app.Run("type " + Search);
        app.Run("wait 1");
        Assert.Equal(6, Names(app.Show(), Mine).Length);

        app.Run("click " + Manager + "SelectBtn");
        // In ClassAction the number before '#' is the choice and the one after it the row, 0 being
        // Any as 0#3 shows below; 1#1 picks industry 1, 石材, keeping the four with an industry-1
        // triple and dropping 橡木地板 and 仿古砖.
        app.Run("click ClassAction(Clone)/1#1");
        Assert.Contains(Manager + "SelectBtn: label \"筛选（石材）\"; button", Lines(app.Show()));
        Assert.Equal(new[] { "黑砖", "芝麻灰", "黑金花", "爵士白" }, Names(app.Show(), Mine));
        // A name search keeps to the chosen industry, also after an empty one.
        app.Run("click Screen/Close");
        app.Run("type " + Search + "芝");
        app.Run("wait 1");
        Assert.Equal(new[] { "芝麻灰" }, Names(app.Show(), Mine));
        app.Run("type " + Search);
        app.Run("wait 1");
        Assert.Equal(4, Names(app.Show(), Mine).Length);
        // 木 matches only 橡木地板, which the industry excludes, so the popup shows and the grid keeps
        // its four.
        app.Run("type " + Search + "木");
        app.Run("wait 1");
        Assert.Contains(Popup("没有找到关键字为“木”的产品！"), Lines(app.Show()));
        Assert.Equal(new[] { "黑砖", "芝麻灰", "黑金花", "爵士白" }, Names(app.Show(), Mine));
        app.Run("click confirm");
        app.Run("type " + Search);
        app.Run("click " + Manager + "SelectBtn");
        // Options must all be among a product's "industry,group,option" triples, the group included.
        app.Run("click ClassAction(Clone)/2#2");
        // Both kept products hold 1,11,2; 黑砖 holds option 2 only in group 12, so it is dropped.
        Assert.Equal(new[] { "黑金花", "爵士白" }, Names(app.Show(), Mine));
        // The choice in another row must hold as well: of the two, only 爵士白 also has it, and the
        // label adds the first option's name and an ellipsis.
        app.Run("click ClassAction(Clone)/1#3");
        Assert.Contains(Manager + "SelectBtn: label \"筛选（石材 大理石...）\"; button", Lines(app.Show()));
        Assert.Equal(new[] { "爵士白" }, Names(app.Show(), Mine));
        // Option 3 in row 3 leaves no product matching every choice, so the grid shows the
        // no-match label.
        app.Run("click ClassAction(Clone)/3#3");
        Assert.Empty(Names(app.Show(), Mine));
        Assert.Contains(Manager + "MyProduct/NoInfoData: label \"没有符合条件的产品\"", Lines(app.Show()));

        // Switching to the built-in tab shows the filter label without any choice.
        app.Run("click SystemTab");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Contains(Manager + "SelectBtn: label \"筛选\"; button", screen);
        Assert.Contains(Manager + "SystemTab: label \"系统产品库(8)\"; clickable", screen);
        Assert.Equal(8, Names(app.Show(), Manager + "SystemProduct/Grid/").Length);
        // Tiles are named by built-in IDs: 3 is locked with a Buy button for this account, 2 can
        // be added, and 1 shows as added because Own copied it.
        Assert.Contains(Manager + "SystemProduct/Grid/3/Lock: sprite lock", screen);
        Assert.Contains(Manager + "SystemProduct/Grid/3/BuyBtn/Label: label \"购买\"", screen);
        Assert.Contains(Manager + "SystemProduct/Grid/2/AddBtn/Label: label \"添加\"", screen);
        Assert.Contains(Manager + "SystemProduct/Grid/1/Added: label \"已添加\"", screen);
        // This account also sees the upgrade strip under the built-ins.
        Assert.Contains(Manager + "SystemProduct/Upgrade/UpgradeBtn: button", screen);
        // Search also matches the English half of built-in names.
        app.Run("type " + Search + "oak");
        app.Run("wait 1");
        Assert.Equal(new[] { "橡木纹砖 Oak-look Tile", "橡木实木地板 Oak Plank" }, Names(app.Show(), Manager + "SystemProduct/Grid/"));
        Assert.Empty(app.Errors);

        // English: the label names the first option chosen, and nothing once the options are back on Any. An industry
        // keeps the products with a whole triple of it: none for no filters, the first for filters that end short of a triple.
        var e = Account(chinese: false);
        // Odd has one whole Stone triple and a trailing 1; Plain has no filters, so under industry
        // 1 only Odd stays.
        Own(e, "Odd", "1,12,2,1");
        Own(e, "Plain", "");
        app = AppSession.SignInToProducts(server, e);
        app.Run("click ProductBtn");
        app.Run("wait 2");
        app.Run("click ManagerBtn");
        app.Run("wait 2");
        app.Run("click SelectBtn");
        app.Run("click ClassAction(Clone)/1#1");
        Assert.Contains(Manager + "SelectBtn: label \"Screen（Stone）\"; button", Lines(app.Show()));
        Assert.Equal(new[] { "Odd" }, Names(app.Show(), Mine));
        app.Run("click ClassAction(Clone)/1#3");
        Assert.Contains(Manager + "SelectBtn: label \"Screen（ White...）\"; button", Lines(app.Show()));
        app.Run("click ClassAction(Clone)/0#3");
        Assert.Contains(Manager + "SelectBtn: label \"Screen\"; button", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Built_in_products_are_added_from_their_tile_and_the_add_page_and_locked_ones_or_a_free_account_offer_to_pay()
    {
        var u = Account();
        var app = AppSession.SignInToProducts(server, u);
        const string Sys = Manager + "SystemProduct/Grid/";
        app.Run("click SystemTab");
        app.Run("wait 1");
        // Adding from a tile copies built-in 2 into the account: the tile turns to Added, the My
        // tab counts one and the store holds exactly one copy.
        app.Run("click Grid/2/AddBtn");
        app.Run("wait 1");
        var screen = Lines(app.Show());
        Assert.Contains(Sys + "2/Added: label \"已添加\"", screen);
        Assert.DoesNotContain(Sys + "2/AddBtn: button", screen);
        Assert.Contains(Manager + "MyTab: label \"我的产品库(1)\"; clickable", screen);
        Assert.Single(server.Store.Db.Products, p => p.OwnerId == u.Id && p.SourceId == 2);

        // Errors are counted first so PayOffered looks only at what the next click raises.
        int errors = app.Errors.Count;
        app.Run("click Grid/3/BuyBtn");
        Assert.True(PayOffered(app, errors));
        errors = app.Errors.Count;
        app.Run("click SystemProduct/Upgrade/UpgradeBtn");
        Assert.True(PayOffered(app, errors));
        // Clicking the locked tile opens its big picture, watermarked and with no delete button.
        app.Run("click " + Sys + "3");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Contains("ProductBigPic(Clone)/Water: sprite watermark", screen);
        Assert.DoesNotContain("ProductBigPic(Clone)/DeleteBtn: button", screen);
        errors = app.Errors.Count;
        app.Run("click ProductBigPic(Clone)/UpgradeBtn");
        Assert.True(PayOffered(app, errors));
        // Clicking the picture closes it.
        app.Run("click ProductBigPic(Clone)/Texture");

        // The add page: nothing in the code shows it, so it runs through its public call as the manager would call it.
        Page(app, "LoadProductManager", "Hide");
        Page(app, "LoadAddProduct", "Show");
        app.Run("wait 2");
        const string Add = "AddProduct(Clone)/";
        // The add page lists five of the eight built-ins, the tiles named 1, 4, 5, 6 and 8 that
        // the clicks below use; built-in 2, already added, is not among them.
        Assert.Equal(new[] { "爵士白 Jazz White", "卡拉卡塔大板 Calacatta Slab", "米黄抛光砖 Beige Polished", "陶红仿古砖 Terracotta Rustic", "橡木实木地板 Oak Plank" },
            Names(app.Show(), Add + "Grid/"));
        // Add stays disabled until a product is picked.
        Assert.Contains(Add + "AddBtn: button (disabled)", Lines(app.Show()));
        // Picking 1 and 4 updates the title's count and puts a check on each.
        app.Run("click " + Add + "Grid/1");
        app.Run("click " + Add + "Grid/4");
        screen = Lines(app.Show());
        Assert.Contains(Add + "Title: label \"已选择 2 个产品\"", screen);
        Assert.Contains(Add + "Grid/4/check: sprite check", screen);
        app.Run("click " + Add + "AddBtn");
        Assert.Contains(Popup("确定要添加这些产品？"), Lines(app.Show()));
        app.Run("click two/confirm");
        app.Run("wait 1");
        // Confirmed products leave the add page and join the account next to the 2 added before.
        Assert.Equal(new[] { "米黄抛光砖 Beige Polished", "陶红仿古砖 Terracotta Rustic", "橡木实木地板 Oak Plank" }, Names(app.Show(), Add + "Grid/"));
        Assert.Equal(new[] { 1, 2, 4 }, server.Store.Db.Products.Where(p => p.OwnerId == u.Id).Select(p => p.SourceId).OrderBy(i => i));
        // Picking the last three and adding them empties the page, which then says nothing is left
        // to add and offers to pay, while the My tab counts six.
        foreach (var id in new[] { 5, 6, 8 }) app.Run("click " + Add + "Grid/" + id);
        errors = app.Errors.Count;
        app.Run("click " + Add + "AddBtn");
        app.Run("click two/confirm");
        app.Run("wait 1");
        Assert.Contains(Add + "PayTips: label \"没有可添加的产品\"", Lines(app.Show()));
        Assert.True(PayOffered(app, errors));
        app.Run("click " + Add + "BackBtn");
        app.Run("wait 2");
        app.Run("click MyTab");
        app.Run("wait 1");
        Assert.Contains(Manager + "MyTab: label \"我的产品库(6)\"; clickable", app.Show());
        Assert.Equal(6, Names(app.Show(), Manager + "MyProduct/Grid/").Length);
        // The only errors since then are the pay view failing to load.
        Assert.DoesNotContain(app.Errors.Skip(errors), e => !e.Contains("PopPayView.LoadPayMenu"));

        // A paid account has no locked products and no upgrade strip.
        var paid = Account();
        // Level is changed on the store's user before sign-in.
        paid.Level = 1;
        app = AppSession.SignInToProducts(server, paid);
        app.Run("click SystemTab");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Contains(Sys + "3/AddBtn: button", screen);
        // No Lock or Upgrade object appears anywhere on screen.
        Assert.DoesNotContain(screen, l => l.Contains("Lock") || l.Contains("Upgrade"));
        app.Run("click Grid/3/AddBtn");
        app.Run("wait 1");
        Assert.Contains(Manager + "MyTab: label \"我的产品库(1)\"; clickable", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Products_are_deleted_one_from_a_tile_or_the_big_picture_and_several_at_once_and_several_are_shared()
    {
        var u = Account();
        var a = Own(u, "甲"); var b = Own(u, "乙"); var c = Own(u, "丙"); Own(u, "丁"); Own(u, "戊");
        var app = AppSession.SignInToProducts(server, u);
        const string Mine = Manager + "MyProduct/Grid/";
        // Deleting from a tile asks first; 戊, the newest, goes and the tab counts four.
        app.Run("click " + TileOf(app, Mine, "戊") + "/DeleteBtn");
        Assert.Contains(Popup("确定要删除该产品?"), Lines(app.Show()));
        app.Run("click two/confirm");
        app.Run("wait 1");
        Assert.Equal(new[] { "丁", "丙", "乙", "甲" }, Names(app.Show(), Mine));
        Assert.Contains(Manager + "MyTab: label \"我的产品库(4)\"; clickable", Lines(app.Show()));
        // Clicking a tile opens its big picture, whose Chinese title lists name, size, price and
        // place.
        app.Run("click " + TileOf(app, Mine, "丁"));
        app.Run("wait 1");
        Assert.Contains("ProductBigPic(Clone)/Title/Label: label \"产品名称：丁 规格：600*600 mm 单价：100 元 产地：云浮\"", Lines(app.Show()));
        // Deleting from the big picture also closes it.
        app.Run("click ProductBigPic(Clone)/DeleteBtn");
        app.Run("click two/confirm");
        app.Run("wait 1");
        Assert.Equal(new[] { "丙", "乙", "甲" }, Names(app.Show(), Mine));
        Assert.DoesNotContain("ProductBigPic", app.Show());
        // The store keeps the other three, in the order Own added them.
        Assert.Equal(new[] { a.ID, b.ID, c.ID }, server.Store.Db.Products.Where(p => p.OwnerId == u.Id).Select(p => p.ID));

        // The share button opens a selection page that both shares and deletes; with nothing
        // picked, sharing is disabled.
        app.Run("click MyProduct/ShareBtn");
        app.Run("wait 2");
        const string Del = "DeleteProductLibrary(Clone)/";
        var screen = Lines(app.Show());
        Assert.Contains(Del + "Title: label \"未选中任何产品！\"", screen);
        Assert.Contains(Del + "ShareBtn: button (disabled)", screen);
        Assert.Equal(new[] { "丙", "乙", "甲" }, Names(app.Show(), Del + "Grid/"));
        app.Run("click " + TileOf(app, Del + "Grid/", "丙"));
        app.Run("click " + TileOf(app, Del + "Grid/", "甲"));
        Assert.Contains(Del + "Title: label \"已选择 2 个产品\"", Lines(app.Show()));
        // Sharing creates a product share whose IDs follow the picking order, 丙 then 甲.
        app.Run("click " + Del + "ShareBtn");
        app.Run("wait 1");
        Assert.Contains("Share(Clone)/Ground/List/SMS/Label: label \"短信\"", Lines(app.Show()));
        var share = server.Store.Db.Shares.Last(sh => sh.UserId == u.Id);
        Assert.Equal(("product", c.ID + "," + a.ID), (share.Kind, share.ProductIds));
        app.Run("click Share(Clone)/Ground/Close");
        app.Run("wait 1");
        Assert.DoesNotContain("Share(Clone)", app.Show());

        // Delete removes the two still picked, leaves 乙 and clears the choice, so Delete is
        // disabled again.
        app.Run("click " + Del + "DeleteBtn");
        Assert.Contains(Popup("确定要删除这些产品?"), Lines(app.Show()));
        app.Run("click two/confirm");
        app.Run("wait 1");
        Assert.Equal(new[] { "乙" }, Names(app.Show(), Del + "Grid/"));
        Assert.Contains(Del + "DeleteBtn: button (disabled)", Lines(app.Show()));
        Assert.Equal(new[] { b.ID }, server.Store.Db.Products.Where(p => p.OwnerId == u.Id).Select(p => p.ID));
        // Back returns to the manager with its list and count updated.
        app.Run("click " + Del + "BackBtn");
        app.Run("wait 2");
        Assert.Equal(new[] { "乙" }, Names(app.Show(), Mine));
        Assert.Contains(Manager + "MyTab: label \"我的产品库(1)\"; clickable", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    /// <summary>A Chinese main account with two products that has chosen both to share: the share panel is open.</summary>
    AppSession SharePanel(string platform)
    {
        // The account gets 甲 from built-in 1 and 乙 from built-in 2.
        var u = Account();
        Own(u, "甲"); Own(u, "乙", seed: 2);
        // The platform given here is what the QQ, WeChat and Moments branches below turn on.
        var app = AppSession.SignInToProducts(server, u, platform);
        app.Run("click MyProduct/ShareBtn");
        app.Run("wait 2");
        app.Run("click " + TileOf(app, "DeleteProductLibrary(Clone)/Grid/", "甲"));
        app.Run("click " + TileOf(app, "DeleteProductLibrary(Clone)/Grid/", "乙"));
        app.Run("click DeleteProductLibrary(Clone)/ShareBtn");
        app.Run("wait 1");
        return app;
    }

    [Fact]
    public void The_share_panel_sends_SMS_and_e_mail_through_the_service_and_QQ_WeChat_and_Moments_only_on_a_mobile_platform()
    {
        // On WindowsPlayer, QQ is refused with a popup and opens no form.
        var app = SharePanel("WindowsPlayer");
        // The share link is the server URL, /share/ and the newest share's token.
        string link = server.Url + "/share/" + server.Store.Db.Shares.Last().Token;
        app.Run("click List/QQ");
        Assert.Contains(Popup("非移动平台 暂时不提供分享功能"), Lines(app.Show()));
        app.Run("click confirm");
        Assert.DoesNotContain("Share(Clone)/Ground/Base/Submit", app.Show());
        app.Run("click List/SMS");
        app.Run("wait 1");
        // SMS opens a phone field with its prompt.
        Assert.Contains("Share(Clone)/Ground/Base/SMS/company/Label: label \"请输入被分享人的手机号码\"; input \"\"", Lines(app.Show()));
        // An empty number, then 12345, are each refused before anything is sent.
        app.Run("click Base/Submit");
        Assert.Contains(Popup("请输入手机号"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type SMS/company/Label 12345");
        app.Run("click Base/Submit");
        Assert.Contains(Popup("请输入正确的手机号码！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type SMS/company/Label 13912345678");
        app.Run("click Base/Submit");
        app.Run("wait 1");
        // A valid phone sends: a success popup shows, the panel closes and the outbox holds the
        // SMS with the link.
        Assert.Contains(Popup("分享成功！"), Lines(app.Show()));
        Assert.DoesNotContain("Share(Clone)", app.Show());
        Assert.Contains("[SMS] to 13912345678: 石博士的产品库新增了2个产品，请点击链接查看" + link + " 退订回TD【velvoza】", server.Store.Outbox);
        app.Run("click confirm");

        // Sharing again from the still open selection makes a new share, so the link is read
        // again.
        app.Run("click DeleteProductLibrary(Clone)/ShareBtn");
        app.Run("wait 1");
        link = server.Url + "/share/" + server.Store.Db.Shares.Last().Token;
        app.Run("click List/Email");
        app.Run("wait 1");
        // An address whose domain has no dot is refused.
        app.Run("type Email/company/Label bob@example");
        app.Run("click Base/Submit");
        Assert.Contains(Popup("邮箱格式有误，请重新输入"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("type Email/company/Label bob@example.com");
        app.Run("click Base/Submit");
        app.Run("wait 1");
        // Mail lines give the subject, then the body, after the address.
        Assert.Contains("[Mail] to bob@example.com: 石博士的产品库新增了2个产品，赶紧来看看！: 石博士的产品库新增了2个产品，请点击链接查看" + link, server.Store.Outbox);
        // A 166 number and a mail domain with a hyphen are valid too.
        foreach (var (channel, target) in new[] { ("SMS", "16612345678"), ("Email", "amy@mail-box.example.com") })
        {
            // Each pass first dismisses the previous success popup.
            app.Run("click confirm");
            CaseTests.Share(app, "DeleteProductLibrary(Clone)/ShareBtn", channel, target);
            Assert.Contains(server.Store.Outbox, l => l.Contains("] to " + target + ": 石博士的产品库新增了2个产品"));
        }
        Assert.Empty(app.Errors);

        // On IPhonePlayer, WeChat fills in the title, the product names and a picture for editing.
        app = SharePanel("IPhonePlayer");
        link = server.Url + "/share/" + server.Store.Db.Shares.Last().Token;
        app.Run("click List/WeChat");
        app.Run("wait 1");
        var screen = Lines(app.Show());
        Assert.Contains("Share(Clone)/Ground/Base/WeChat/company/Label: label \"\"; input \"石博士的产品库新增了2个产品，赶紧来看看！\"", screen);
        Assert.Contains("Share(Clone)/Ground/Base/WeChat/describe/Label: label \"\"; input \"甲,乙\"", screen);
        Assert.Contains("Share(Clone)/Ground/Base/WeChat/lowsource/Texture: texture 512x512", screen);
        app.Run("type WeChat/company/Label 新品");
        // The edited title, the names, a saved ShareImage.jpg and the link go to the share SDK in
        // one call.
        string shared = app.Run("click Base/Submit");
        Assert.Matches(@"\[share sdk\] channel 1: 新品 \| 甲,乙 \| image .*ShareImage\.jpg \| " + link, shared);
        Assert.DoesNotContain("Share(Clone)", app.Show());
        Assert.Empty(app.Errors);

        app = SharePanel("Android");
        // On Android, Moments sends the default title with an empty description.
        app.Run("click List/Moments");
        app.Run("wait 1");
        Assert.Contains("[share sdk] channel 2: 石博士的产品库新增了2个产品，赶紧来看看！ |  | image", app.Run("click Base/Submit"));
        Assert.Empty(app.Errors);
    }

    // ---- the rules underneath ----

    [Fact]
    public void A_grid_adds_sixteen_tiles_a_drag_past_its_end_keeps_at_most_three_pages_and_its_top_button_starts_over()
    {
        var u = Account();
        // Fifty products, P01 to P50; P50 is the newest and comes first.
        for (int i = 1; i <= 50; i++) Own(u, "P" + i.ToString("00"));
        var app = AppSession.SignInToProducts(server, u);
        const string Grid = Manager + "MyProduct/Grid";
        // Range(from, to) lists names downward: Range(50, 35) gives P50 to P35, sixteen names.
        string[] Range(int from, int to) => Enumerable.Range(to, from - to + 1).Reverse().Select(i => "P" + i.ToString("00")).ToArray();
        // A positive dy drags past the grid's end and loads the next page; a large negative one
        // drags back toward the start.
        void Drag(int dy) { app.Run("drag " + Grid + " 0 " + dy); app.Run("wait 1"); }
        // Tiles made for a page above come last in the grid's children: compare by name.
        string[] Shown() => Names(app.Show(), Grid).OrderByDescending(n => n).ToArray();
        // The first page is sixteen tiles.
        Assert.Equal(Range(50, 35), Shown());
        Drag(3000);
        // Each drag adds sixteen more, 32 and then 48 tiles.
        Assert.Equal(Range(50, 19), Shown());
        Drag(3000);
        Assert.Equal(Range(50, 3), Shown());
        Drag(3000);
        // The fourth page holds only P02 and P01; keeping three pages drops the first, leaving P34
        // to P01, 16+16+2 tiles, and the top button appears.
        Assert.Equal(Range(34, 1), Shown());
        Assert.Contains(Manager + "MyProduct/UpBtn: button", app.Show());
        // Dragging far back up brings the first page back and drops the fourth, P50 to P03, and
        // the top button goes.
        Drag(-10000);
        Assert.Equal(Range(50, 3), Shown());
        Assert.DoesNotContain(Manager + "MyProduct/UpBtn: button", app.Show());
        // Dragging down again drops the first page once more.
        Drag(10000);
        Assert.Equal(Range(34, 1), Shown());
        // The top button starts over with the first page alone.
        app.Run("click MyProduct/UpBtn");
        Assert.Equal(Range(50, 35), Shown());
        Assert.Empty(app.Errors);
    }
}
