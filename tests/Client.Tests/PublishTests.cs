// Issue 9, publishing a product from a photo: picked through the desktop dialog or the phone's picker (issue 7), sent in
// pieces and cropped, published with its filters, edited (as it is, cropped again, or with another photo), and a puzzle of
// several pictures joined by the server; then the crop frame's limits and the pieces of an upload.
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

public class PublishTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public PublishTests(ServerFixture server) { this.server = server; }

    const string Crop = "CropPicture(Clone)/", Publish = "publishProduct(Clone)/", Grid = "ProductManager(Clone)/MyProduct/Grid/";


    /// <summary>An account with industries Stone, Tile and Floor: a phone (Chinese) or an e-mail (English).</summary>
    StandIn.User Account(bool chinese = true) => server.Account(chinese, "1391234", "pub", "1,2,3");

    /// <summary>A photo made here: red and blue quarters on top, green and noise below (the noise makes it several pieces long).</summary>
    static string Photo(int w, int h, string ext = ".jpg")
    {
        var t = new UnityEngine.Texture2D(w, h);
        var r = new Random(w);
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                t.SetPixel(x, y, y >= h / 2 ? new UnityEngine.Color(x < w / 2 ? 1 : 0, 0, x < w / 2 ? 0 : 1, 1)
                    : x < w / 2 ? new UnityEngine.Color(0, 1, 0, 1) : new UnityEngine.Color((float)r.NextDouble(), (float)r.NextDouble(), (float)r.NextDouble(), 1));
        string path = Path.Combine(Temp.Folder("photos"), "photo" + w + "x" + h + ext);
        File.WriteAllBytes(path, ext == ".png" ? t.EncodeToPNG() : t.EncodeToJPG());
        return path;
    }

    /// <summary>A picture the server keeps, by its path under the server's files.</summary>
    StandIn.Img Stored(string rel) => StandIn.Img.Load(server.Store.PathOf(rel));

    /// <summary>The server's copy of a picture uploaded for cropping or joining (named by the file's MD5).</summary>
    byte[] Uploaded(string file, string folder = "Cropping") =>
        File.ReadAllBytes(server.Store.PathOf("Upload/" + folder + "/" + Convert.ToHexString(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant() + ".jpg"));

    /// <summary>A photo picked through the manager's upload menu, sent and on the crop page: what the album button printed.</summary>
    static string Upload(AppSession app, string photo)
    {
        app.Run("click MyProduct/UploadBtn");
        app.Run("pick " + photo);
        string said = app.Run("click Menu/album");
        app.Run("wait 3");
        return said;
    }

    /// <summary>The publish page's product published and the message it answered with (checked, where given) closed.</summary>
    static void Published(AppSession app, string message = null)
    {
        app.Run("click " + Publish + "PublishBtn");
        app.Run("wait 2");
        if (message != null) Assert.Contains(Popup(message), Lines(app.Show()));
        app.Run("click confirm");
    }

    /// <summary>A tap on an object and what `show` prints right after it, before the frames that follow (a request still going).</summary>
    static string Tap(AppSession app, string path)
    {
        Type host = app.Client.GetType("UnityEngine.ConsoleHost");
        host.GetMethod("Click", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .Invoke(null, new[] { host.GetMethod("Target").Invoke(null, new object[] { path }) });
        return app.Show();
    }

    /// <summary>Picks a row of the publish page's open list by its text.</summary>
    static void Choose(AppSession app, string text)
    {
        var rows = Lines(app.Show()).Where(l => l.StartsWith(Publish + "List/Row(Clone):")).ToList();
        app.Run("click " + Publish + "List/Row(Clone)#" + (rows.FindIndex(l => l.Contains("\"" + text + "\"")) + 1));
    }

    [Fact]
    public void A_photo_picked_through_the_PC_dialog_is_cropped_published_and_shown_in_the_manager_and_the_display_with_the_servers_crop()
    {
        var u = Account(chinese: false);
        var app = AppSession.SignInToProducts(server, u);
        app.Run("click ProductBtn");
        app.Run("wait 2");
        app.Run("click ProductDisplay(Clone)/ManagerBtn");
        app.Run("wait 2");
        string photo = Photo(800, 600);
        Assert.Contains("[Open Project] " + photo, Upload(app, photo));
        var screen = Lines(app.Show());
        Assert.Contains(Crop + "Panel/Image: texture 800x600", screen);
        Assert.Contains(Crop + "Panel/Width: input \"800\"", screen);
        Assert.Equal(File.ReadAllBytes(photo), Uploaded(photo));
        Assert.DoesNotContain(screen, l => l.StartsWith("ProductManager(Clone)/"));

        // The bottom-right corner to the middle: the frame is the top-left quarter (the picture shows at twice its size).
        app.Run("drag Panel/RightDown -800 600");
        screen = Lines(app.Show());
        Assert.Contains(Crop + "Panel/Width: input \"400\"", screen);
        Assert.Contains(Crop + "Panel/HeightShow: input \"300\"", screen);
        app.Run("click " + Crop + "OKBtn");
        app.Run("wait 2");
        screen = Lines(app.Show());
        Assert.Contains(Publish + "Title: label \"Complete Data\"", screen);
        Assert.Contains(Publish + "Size/Width: input \"400\"", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith(Crop));
        app.Run("type Size/Width -");
        Assert.Contains(Publish + "Size/Width: input \"1\"", Lines(app.Show()));
        app.Run("type Size/Width 400");
        app.Run("click " + Publish + "PublishBtn");
        Assert.Contains(Popup("Please enter the name of the material"), Lines(app.Show()));
        app.Run("click confirm");
        Assert.DoesNotContain(server.Store.Db.Products, p => p.OwnerId == u.Id);

        app.Run("type Name/Input Jazz White");
        app.Run("click " + Publish + "Industry");
        Choose(app, "Stone");
        app.Run("click " + Publish + "Category");
        Choose(app, "Marble");
        app.Run("click " + Publish + "Color");
        Choose(app, "White");
        Assert.Contains(Publish + "Color/Label: label \"White\"", Lines(app.Show()));
        app.Run("type Price/Input 320");
        app.Run("type Place/Input Yunfu");
        Published(app, "Product release success!");
        var p = Assert.Single(server.Store.Db.Products, p => p.OwnerId == u.Id);
        Assert.Equal(("Jazz White", 400, 300, 320, "Yunfu", "1,11,2,1,12,1"), (p.Name, p.Width, p.Height, p.Price, p.Place, p.FilterInfo));
        var crop = Stored("CropImage/" + p.Img + "B.jpg");
        Assert.Equal((400, 300), (crop.W, crop.H));
        Assert.True(crop.Px[0] > 200 && crop.Px[1] < 50 && crop.Px[2] < 50, "the top-left quarter is red");
        screen = Lines(app.Show());
        Assert.Contains(Grid + p.ID + "/Name: label \"Jazz White\"", screen);
        Assert.Contains(Grid + p.ID + "/Image: texture 200x150", screen);
        Assert.Empty(app.Errors);

        app = AppSession.SignInToProducts(server, u);
        app.Run("click ProductBtn");
        app.Run("wait 2");
        screen = Lines(app.Show());
        const string Card = "ProductDisplay(Clone)/ProductBrowsing(Clone)/Cards/0/Base/";
        Assert.Contains(Card + "Name: label \"Jazz White\"", screen);
        Assert.Contains(Card + "Image: texture 400x300", screen);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void On_the_iPhone_the_album_picker_hands_its_photo_to_the_crop_page_and_Back_returns_to_the_manager()
    {
        var app = AppSession.SignInToProducts(server, Account(), "IPhonePlayer");
        app.Run("click MyProduct/UploadBtn");
        app.Run("pick cancel");
        app.Run("click Menu/album");
        Assert.DoesNotContain("ProgressBar", app.Show());
        // Exactly two pieces of 50 KB: the last piece ends on the file's last byte.
        string photo = Photo(600, 600);
        using (var f = new FileStream(photo, FileMode.Open)) f.SetLength(102400);
        Assert.Contains("[photo picker] " + photo, Upload(app, photo));
        var screen = Lines(app.Show());
        Assert.Contains(Crop + "Panel/Image: texture 600x600", screen);
        Assert.Equal(File.ReadAllBytes(photo), Uploaded(photo));
        app.Run("click " + Crop + "BackBtn");
        Assert.Contains(Popup("确定取消当前操作！"), Lines(app.Show()));
        app.Run("click two/confirm");
        app.Run("wait 1");
        screen = Lines(app.Show());
        Assert.Contains("ProductManager(Clone)/MyProduct/UploadBtn: button", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith(Crop));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void An_existing_product_is_edited_as_it_is_cropped_again_and_given_another_photo()
    {
        var u = Account();
        var p = new StandIn.Prod { ID = server.Store.NewId(), OwnerId = u.Id, Name = "旧名", Width = 800, Height = 800, Price = 100, Place = "云浮",
            Img = "seed1", IsSdImage = 1, FilterInfo = "1,11,2,1,12,1" };
        server.Store.Db.Products.Add(p);
        var app = AppSession.SignInToProducts(server, u);
        void Edit()
        {
            app.Run("click " + Grid + p.ID);
            app.Run("wait 2");
            app.Run("click ProductBigPic(Clone)/EditBtn");
            app.Run("wait 2");
        }
        Edit();
        var screen = Lines(app.Show());
        Assert.Contains(Publish + "Title: label \"编辑产品\"", screen);
        Assert.Contains(Publish + "Image: texture 512x512", screen);
        Assert.Contains(Publish + "Name/Input: input \"旧名\"", screen);
        Assert.Contains(Publish + "Size/Width: input \"800\"", screen);
        Assert.Contains(Publish + "Category/Label: label \"大理石\"", screen);
        Assert.Contains(Publish + "Color/Label: label \"白色\"", screen);
        Assert.Contains(Publish + "Price/Input: input \"100\"", screen);
        app.Run("type Name/Input 新名");
        app.Run("type Price/Input 150");
        Published(app, "产品发布成功");
        Assert.Equal(("新名", 150, "seed1", "1,11,2,1,12,1,1,13,2"), (p.Name, p.Price, p.Img, p.FilterInfo));
        Assert.Contains(Grid + p.ID + "/Name: label \"新名\"", Lines(app.Show()));

        // Cropped again from the original picture (512 px square, shown 1200 high): its right half; a price that is no number is dropped.
        Edit();
        app.Run("type Price/Input -");
        app.Run("click " + Publish + "EditBtn");
        app.Run("wait 3");
        Assert.Contains(Crop + "Panel/Image: texture 512x512", Lines(app.Show()));
        app.Run("drag Panel/Left 600 0");
        app.Run("click " + Crop + "OKBtn");
        app.Run("wait 2");
        Assert.Contains(Publish + "Name/Input: input \"新名\"", Lines(app.Show()));
        Published(app);
        var crop = Stored("CropImage/" + p.Img + "B.jpg");
        Assert.Equal((256, 512, "新名"), (crop.W, crop.H, p.Name));

        // Another photo from the dialog, kept whole.
        Edit();
        string photo = Photo(800, 600);
        app.Run("click " + Publish + "ChangeBtn");
        app.Run("pick " + photo);
        app.Run("click ChangeMenu/album");
        app.Run("wait 3");
        Assert.Contains(Crop + "Panel/Image: texture 800x600", Lines(app.Show()));
        app.Run("click " + Crop + "OKBtn");
        app.Run("wait 2");
        Published(app);
        Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(server.Store.PathOf("RealImage/" + p.Img + ".jpg")));
        Assert.Equal((800, 600, "新名"), (p.Width, p.Height, p.Name));
        Assert.Contains(Grid + p.ID + "/Image: texture 200x150", Lines(app.Show()));

        // Filters that end short of a triple, or none: the page shows the whole triples' names, or offers every industry.
        void Refetch(string filters)
        {
            p.FilterInfo = filters;
            app.Run("click SystemTab");
            app.Run("click MyTab");
            app.Run("wait 1");
        }
        Refetch("1,11,2,1");
        Edit();
        Assert.Contains(Publish + "Category/Label: label \"大理石\"", Lines(app.Show()));
        app.Run("click " + Publish + "BackBtn");
        app.Run("wait 1");
        Refetch("");
        Edit();
        app.Run("click " + Publish + "Industry");
        Assert.Contains(Publish + "List/Row(Clone): label \"石材\"; clickable", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void A_puzzle_of_two_pictures_is_uploaded_in_pieces_reordered_joined_cropped_and_published()
    {
        var u = Account();
        var app = AppSession.SignInToProducts(server, u);
        string a = Photo(400, 300, ".png"), b = Photo(200, 100, ".png"), c = Photo(120, 100, ".png");
        app.Run("click MyProduct/UploadBtn");
        app.Run("click Menu/Puzzle");
        app.Run("pick " + a);
        app.Run("click Explain/OkBtn");
        app.Run("wait 3");
        var screen = Lines(app.Show());
        Assert.Contains(Crop + "Upload/0/Texture: texture 400x300", screen);
        Assert.Contains(Crop + "OKBtn: button (disabled)", screen);
        Assert.True(new FileInfo(a).Length > 51200, "two pieces");
        Assert.Equal(File.ReadAllBytes(a), Uploaded(a, "Patchwork"));

        // A failed upload offers a retry; a third picture is added and removed again.
        var tokens = server.Store.Db.Tokens.Where(t => t.Value == u.Id).ToList();
        foreach (var t in tokens) server.Store.Db.Tokens.Remove(t.Key);
        app.Run("pick " + b);
        app.Run("click " + Crop + "AddPicBtn");
        Assert.Contains(Crop + "Upload/1/State: label \"重新上传\"; button", Lines(app.Show()));
        app.Run("click confirm");
        foreach (var t in tokens) server.Store.Db.Tokens[t.Key] = t.Value;
        Assert.Contains(Crop + "Upload/1/State: label \"上传中...\"; button (disabled)", Tap(app, "Upload/1/State"));
        app.Run("pick " + c);
        app.Run("click " + Crop + "AddPicBtn");
        screen = Lines(app.Show());
        Assert.Contains(Crop + "Upload/1/Texture: texture 200x100", screen);
        Assert.Contains(Crop + "Upload/2/Texture: texture 120x100", screen);
        Assert.DoesNotContain(screen, l => l.Contains("/State"));
        app.Run("click Upload/2/Close");
        app.Run("click two/confirm");
        Assert.DoesNotContain(Crop + "Upload/2/", app.Show());

        // The first picture dragged behind the second: joined b + a, a scaled to b's height.
        app.Run("drag Upload/0 500 0");
        app.Run("click " + Crop + "JoinBtn");
        app.Run("wait 3");
        Assert.Contains(Crop + "Panel/Image: texture 333x100", Lines(app.Show()));
        app.Run("click " + Crop + "OKBtn");
        app.Run("wait 2");
        app.Run("type Name/Input 拼花");
        app.Run("type Size/Width 333");
        app.Run("type Size/Height 100");
        app.Run("click " + Publish + "Industry");
        Choose(app, "瓷砖");
        app.Run("click " + Publish + "PublishBtn");
        Assert.Contains(Popup("请选择所属类别！"), Lines(app.Show()));
        app.Run("click confirm");
        app.Run("click " + Publish + "Category");
        Choose(app, "仿古砖");
        Published(app, "产品发布成功");
        var p = Assert.Single(server.Store.Db.Products, p => p.OwnerId == u.Id);
        Assert.Equal(("拼花", "2,21,2"), (p.Name, p.FilterInfo));
        var joined = Stored("RealImage/" + p.Img + ".jpg");
        Assert.Equal((333, 100), (joined.W, joined.H));
        Assert.True(joined.Px[150 * 3] < 50 && joined.Px[150 * 3 + 2] > 200, "b's blue quarter at x 150, where a would be red");
        Assert.Contains(Grid + p.ID + "/Name: label \"拼花\"", Lines(app.Show()));
        Assert.Empty(app.Errors);
    }

    // ---- the rules underneath ----

    [Fact]
    public void The_crop_frame_stops_at_the_picture_and_its_least_size_typed_sizes_are_clamped_and_the_square_lock_holds()
    {
        var app = AppSession.SignInToProducts(server, Account());
        Upload(app, Photo(8, 8));
        var screen = Lines(app.Show());
        Assert.Contains(Popup("图片尺寸规格不符合！"), screen);
        Assert.Contains(Crop + "NoInfo: label \"暂无图片\"", screen);
        app.Run("click confirm");
        app.Run("click " + Crop + "BackBtn");
        app.Run("click two/confirm");
        app.Run("wait 1");

        Upload(app, Photo(800, 600));
        (string, string) Size()
        {
            var lines = Lines(app.Show());
            string Value(string input) => lines.First(l => l.StartsWith(Crop + "Panel/" + input + ": input")).Split('"')[1];
            return (Value("Width"), Value("Height"));
        }
        // A corner stops short of the opposite edges by the least size, 10 px.
        app.Run("drag Panel/LeftUp 5000 -5000");
        Assert.Equal(("10", "10"), Size());
        // The frame moves no further than the picture's corner.
        app.Run("drag Panel/Kuang -5000 5000");
        dynamic kuang = AppSession.Member(AppSession.Member(app.Static("PageManage", "instance"), "CropPicture"), "kuang");
        Assert.Equal((-790f, 590f), ((float)kuang.transform.localPosition.x, (float)kuang.transform.localPosition.y));
        app.Run("type Panel/Width 5000");
        app.Run("type Panel/Height 3");
        Assert.Equal(("800", "10"), Size());
        app.Run("type Panel/Height 480");
        app.Run("click Panel/Square");
        Assert.Equal(("480", "480"), Size());
        Assert.Contains("(disabled)", app.Run("drag Panel/Top 0 -100"));
        app.Run("drag Panel/RightDown -200 200");
        Assert.Equal(("380", "380"), Size());
        Assert.Empty(app.Errors);
    }
}
