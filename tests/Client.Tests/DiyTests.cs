// Issue 11, the DIY page: the scene list and its downloads, the planes and the camera, the tile list, paving, the
// texture quality switch, saving a case and opening it again, export; driven as a user does on accounts made here and
// read back through `show` and the objects (no renderer: materials, generated textures, what the server received).
// Then the rules the tiles rest on and the slips mended in them.
using System.Net.Http;
using Xunit;
using static Client.Tests.ConsoleText;

namespace Client.Tests;

/// <summary>
/// One ServerFixture serves every test in this class. Each test signs in on its own phone number,
/// so accounts, products and saved cases stay apart.
/// </summary>
public class DiyTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public DiyTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Returns the first screen line for that path, either ending with it or followed by ": ". When
    /// no line matches it returns an empty string, so EndsWith assertions fail instead of throwing.
    /// </summary>
    static string Shown(string shown, string path) => Lines(shown).FirstOrDefault(l => l.EndsWith(path) || l.Contains(path + ": ")) ?? "";

    /// <summary>An account on the server (industries 1 and 2) with copies of these catalogue products as its own.</summary>
    StandIn.User Account(string phone, params int[] products)
    {
        // The account gets industries 1 and 2 before any products are copied to it.
        var u = server.Account(phone, industries: "1,2", token: true);
        // Products are copied through the service's own PostMoveToMyProduct call, the one the
        // client uses.
        if (products.Length > 0) Post(u, "Product/PostMoveToMyProduct", "productIds", string.Join(",", products));
        return u;
    }

    /// <summary>A call to the web service as that user; the reply's data.</summary>
    System.Text.Json.JsonElement Post(StandIn.User u, string call, string field, string value)
    {
        // The form carries userId plus the one field given. The request goes to
        // /t{userId}/api/v1/{call} and blocks on the reply. GetProperty throws if the reply has no
        // data member.
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["userId"] = u.Id + "", [field] = value });
        string reply = new HttpClient().PostAsync(server.Url + "/t" + u.Id + "/api/v1/" + call, form).Result.Content.ReadAsStringAsync().Result;
        return System.Text.Json.JsonDocument.Parse(reply).RootElement.GetProperty("data");
    }

    /// <summary>Signed in (a new account unless made already), the living room downloaded from the list and opened.</summary>
    AppSession InLivingRoom(string phone, params int[] products)
    {
        // An account that already exists is left as it is, so a test can change it first. The tile
        // list test does this when it sets a level before signing in.
        if (server.Store.UserByAccount(phone) == null) Account(phone, products);
        var app = AppSession.SignIn(server, phone);
        // DownBtn#1 downloads the first scene on the list and its thumbnail opens it. The
        // one-second wait lets the scene load.
        app.Run("click DownBtn#1");
        app.Run("click SceneItem(Clone)/Thumb#1");
        app.Run("wait 1");
        return app;
    }

    /// <summary>
    /// Reads a static member of a client type inside the session, typed as dynamic.
    /// </summary>
    static dynamic Get(AppSession app, string type, string member) => app.Static(type, member);
    /// <summary>
    /// Looks the type up by name in the session's client assembly, for GetComponent calls.
    /// </summary>
    static Type T(AppSession app, string name) => app.Client.GetType(name);
    /// <summary>The material of the scene's i-th plane.</summary>
    static dynamic Plane(AppSession app, int i) => Get(app, "DiyParameter", "planeAttributes")[i].GetComponent(T(app, "UnityEngine.MeshRenderer")).material;

    [Fact]
    public void The_scene_list_filters_by_style_and_space_downloads_opens_and_the_last_scene_reopens_next_visit()
    {
        Account("13800110001");
        var app = AppSession.SignIn(server, "13800110001");
        var screen = app.Show();
        // The scene list is open right after sign-in, shows its two scenes in order and has no
        // close sprite.
        Assert.Contains("SceneMenuEx(Clone)/Top/Drop/Table/DropItem(Clone)/Header: label \"家装\"", screen);
        Assert.Equal(new[] { "客厅 Living Room", "厨房 Kitchen" }, Lines(screen).Where(l => l.Contains("SceneItem(Clone)/Name")).Select(l => l.Split('"')[1]));
        Assert.DoesNotContain("SceneMenuEx(Clone)/Close: sprite", screen);
        // Its menu button closes it, and the next press opens it again.
        app.Run("click SceneBtn");
        app.Run("wait 1");
        // Closing the list leaves it in place but hidden. Pressing the button again makes the
        // thumbnails clickable.
        Assert.Contains("SceneMenuEx(Clone)/List/SceneItem(Clone)/Thumb: texture 240x180 (hidden)", app.Show());
        app.Run("click SceneBtn");
        app.Run("wait 1");
        Assert.Contains("SceneMenuEx(Clone)/List/SceneItem(Clone)/Thumb: texture 240x180; clickable", app.Show());

        // The fifth style button lists a locked scene with no download button.
        app.Run("click ItemBtn(Clone)#5");
        screen = app.Show();
        Assert.Contains("SceneItem(Clone)/Name: label \"酒店大堂 Hotel Hall\"", screen);
        Assert.Contains("SceneItem(Clone)/Lock: sprite", screen);
        Assert.DoesNotContain("DownBtn", screen);

        // The third lists only the kitchen, which is not yet downloaded, so its thumbnail asks for
        // the download first.
        app.Run("click ItemBtn(Clone)#3");
        screen = app.Show();
        Assert.Equal(new[] { "厨房 Kitchen" }, Lines(screen).Where(l => l.Contains("SceneItem(Clone)/Name")).Select(l => l.Split('"')[1]));
        app.Run("click SceneItem(Clone)/Thumb");
        Assert.Contains(Popup("请先下载文件！"), app.Show());
        app.Run("click confirm");
        // After the popup the thumbnail shows a mask until the scene is downloaded.
        Assert.Contains("SceneItem(Clone)/Mask: sprite", app.Show());
        app.Run("click DownBtn");
        screen = app.Show();
        Assert.DoesNotContain("DownBtn", screen);
        Assert.DoesNotContain("SceneItem(Clone)/Mask", screen);
        // The bundle is written exactly once under the session's data folder.
        Assert.Single(Directory.GetFiles(app.DataFolder, "scene2_pc.unity3d", SearchOption.AllDirectories));

        app.Run("click SceneItem(Clone)/Thumb");
        screen = app.Show();
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"墙面\"", screen);
        // Once the scene opens, every line of the scene list is hidden.
        Assert.DoesNotContain(Lines(screen), l => l.Contains("SceneMenuEx(Clone)/List") && !l.EndsWith("(hidden)"));
        // The scene from the bundle: LandScapeMono on main, its camera, the Box's faces with the good and nice textures, the planes.
        dynamic scene = Get(app, "DiyParameter", "sceneObj");
        Assert.Equal("main(Clone)", scene.name);
        // minRotSide of -120 comes from the LandScapeMono in the bundle.
        Assert.Equal(-120f, (float)scene.GetComponent(T(app, "LandScapeMono")).minRotSide);
        Assert.NotNull(scene.transform.Find("camera").GetComponent(T(app, "UnityEngine.Camera")));
        dynamic box = scene.transform.Find("Box").GetComponent(T(app, "UnityEngine.Renderer")).materials;
        Assert.Equal(("goodUP", "niceUP", 64), ((string)box[0].GetTexture("_MainTex").name, (string)box[0].GetTexture("_BackTex").name, (int)box[0].GetTexture("_MainTex").width));
        dynamic planes = Get(app, "DiyParameter", "planeAttributes");
        // The second plane has id 2, and its material keeps the bundle's plane2 texture until it
        // is paved.
        Assert.Equal((2, 2, "Wall"), ((int)planes.Length, (int)planes[1].id, (string)planes[1].names[1]));
        Assert.Equal("plane2", (string)Plane(app, 1).mainTexture.name);
        Assert.Empty(app.Errors);

        // A new session over the same data folder opens the last scene on its own and goes
        // straight to the DIY menu.
        var again = new AppSession(server, app.DataFolder);
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"墙面\"", again.Show());
        Assert.Empty(again.Errors);
    }

    [Fact]
    public void Choosing_a_plane_eases_the_camera_to_it_a_drag_turns_it_within_its_limits_and_the_wheel_zooms()
    {
        var app = InLivingRoom("13800110002");
        dynamic view = Get(app, "DiyParameter", "sceneObj").GetComponent(T(app, "LandScapeMono"));
        dynamic camera = view.cameraTransform;
        // The floor's centre lies ahead and below: about 38.7 degrees down.
        Assert.Equal((38.7f, 0f), ((float)Math.Round(view.cameraRotUp, 1), (float)view.cameraRotSide));
        Assert.Equal(38.7f, (float)Math.Round(camera.localEulerAngles.x, 1));
        // Choosing the second plane sets AttributeIndex to 1 and eases the camera round to face
        // it.
        app.Run("click Wujian/Item(Clone)/Sprite#2");
        Assert.Equal(1, Get(app, "DiyParameter", "AttributeIndex"));
        Assert.Equal(-2.3f, (float)Math.Round(view.cameraRotUp, 1));
        // -2.3 degrees up reads as 357.7 in localEulerAngles, because Unity reports those between
        // 0 and 360.
        Assert.Equal(357.7f, (float)Math.Round(camera.localEulerAngles.x, 1));

        // A 200 px drag across turns the side angle by somewhere between 20 and 45 degrees.
        app.Run("drag camera 200 0");
        float side = view.cameraRotSide;
        Assert.InRange(side, 20f, 45f);
        // After a second the camera's y angle has eased onto the side angle, to one decimal.
        app.Run("wait 1");
        Assert.Equal(side, (float)Math.Round(camera.localEulerAngles.y, 1), 1);
        // A long drag down stops at the upper limit of 40 degrees.
        app.Run("drag camera 0 -2000");
        Assert.Equal(40f, (float)view.cameraRotUp);

        dynamic lens = camera.GetComponent(T(app, "UnityEngine.Camera"));
        Assert.Equal(60f, (float)lens.fieldOfView);
        // One wheel step narrows the field of view from 60 to between 53 and 56. Ten more steps
        // stop at 50, and ten steps back widen it to 72.
        app.Run("scroll 1");
        Assert.InRange((float)lens.fieldOfView, 53f, 56f);
        app.Run("scroll 10");
        Assert.Equal(50f, (float)lens.fieldOfView);
        app.Run("scroll -10");
        Assert.Equal(72f, (float)lens.fieldOfView);
        Assert.Empty(app.Errors);
    }

    /// <summary>The names on the tile list's tiles now shown, in order.</summary>
    static string[] Tiles(string shown) => Lines(shown).Where(l => l.Contains("Tiles/Tile(Clone)/Label") && !l.EndsWith("(hidden)")).Select(l => l.Split('"')[1]).ToArray();
    /// <summary>The console path of the tile of that product.</summary>
    static string Tile(AppSession app, string name) => "Tile(Clone)/Button#" + (Array.FindIndex(Lines(app.Show()).Where(l => l.Contains("Tiles/Tile(Clone)/Label")).ToArray(), l => l.Contains(name)) + 1);

    [Fact]
    public void The_tile_list_pages_searches_and_filters_the_users_products_and_a_picked_tile_goes_to_the_paving_menu()
    {
        var user = Account("13800110003");
        // The level is set on the server's record before sign-in, and InLivingRoom then leaves the
        // account as it is.
        user.Level = 1;
        var store = server.Store;
        Post(user, "Product/PostMoveToMyProduct", "productIds", "1,2,3,4,5,6,7,8");
        lock (store)
        {
            var first = store.Db.Products.First(p => p.OwnerId == user.Id);
            // A ninth product of the user's own, 300 by 300, is made from the first copy's image
            // and filters.
            store.Db.Products.Add(new StandIn.Prod { ID = store.NewId(), OwnerId = user.Id, Name = "新品 New", Width = 300, Height = 300, Img = first.Img, FilterInfo = first.FilterInfo });
        }
        var app = InLivingRoom("13800110003");
        app.Run("click TileBtn");
        var screen = app.Show();
        // A page holds eight tiles and the user has nine products, so there is a right button and
        // no left one. The product added last comes first.
        Assert.Equal(8, Tiles(screen).Length);
        Assert.Equal("新品 New(300*300)", Tiles(screen)[0]);
        Assert.Contains("StoneView(Clone)/List/RightBtn: sprite; button", screen);
        Assert.DoesNotContain("StoneView(Clone)/List/LeftBtn", screen);
        app.Run("click RightBtn");
        screen = app.Show();
        Assert.Contains("StoneView(Clone)/List/LeftBtn: sprite; button", screen);
        Assert.Contains("爵士白 Jazz White(800*800)", Tiles(screen));

        // Typing into the search box filters the tiles. "oak" finds two, and a word with no match
        // brings up a popup.
        app.Run("type Search/Input oak");
        Assert.Equal(new[] { "橡木实木地板 Oak Plank(910*125)", "橡木纹砖 Oak-look Tile(200*1000)" }, Tiles(app.Show()));
        app.Run("type Search/Input 大理石");
        Assert.Contains(Popup("没有找到关键字为“大理石”的产品！"), app.Show());
        app.Run("click confirm");
        app.Run("type Search/Input");
        Assert.Equal(8, Tiles(app.Show()).Length);  // an empty search after one without a match: the whole list again

        // The filter panel first offers industries. Choosing 瓷砖 narrows the list to its three
        // tiles and switches the panel to categories.
        app.Run("click SelectBtn");
        screen = app.Show();
        Assert.Contains("StoneView(Clone)/Screen/ClassAction(Clone)/Title: label \"行业：\"", screen);
        Assert.Contains("StoneView(Clone)/Screen/ClassAction(Clone)/2: label \"瓷砖\"; clickable", screen);
        app.Run("click ClassAction(Clone)/2");
        screen = app.Show();
        Assert.Contains("StoneView(Clone)/SelectBtn: label \"筛选（瓷砖）\"; button", screen);
        Assert.Equal(new[] { "橡木纹砖 Oak-look Tile(200*1000)", "陶红仿古砖 Terracotta Rustic(600*600)", "米黄抛光砖 Beige Polished(800*800)" }, Tiles(screen));
        Assert.Contains("StoneView(Clone)/Screen/ClassAction(Clone)/Title: label \"类别：\"", screen);
        // A search then keeps to the industry chosen; emptied, it shows that industry again.
        app.Run("type Search/Input oak");
        // The search runs inside the chosen industry.
        Assert.Equal(new[] { "橡木纹砖 Oak-look Tile(200*1000)" }, Tiles(app.Show()));
        app.Run("type Search/Input");
        Assert.Equal(3, Tiles(app.Show()).Length);
        app.Run("click ClassAction(Clone)/2#2");
        screen = app.Show();
        Assert.Equal(new[] { "陶红仿古砖 Terracotta Rustic(600*600)" }, Tiles(screen));
        // The button's label names the industry and the first option chosen, cut short with "...".
        Assert.Contains("StoneView(Clone)/SelectBtn: label \"筛选（瓷砖 仿古砖...）\"; button", screen);
        // A search text keeps to the option chosen next: no wood-look tile is called Terracotta.
        app.Run("type Search/Input terracotta");
        app.Run("click ClassAction(Clone)/3");
        // With both a text and the other option chosen, nothing matches. Going back to the rustic
        // option brings the match back.
        Assert.Empty(Tiles(app.Show()));
        app.Run("click ClassAction(Clone)/2#2");
        Assert.Equal(new[] { "陶红仿古砖 Terracotta Rustic(600*600)" }, Tiles(app.Show()));

        // Picking a tile opens the paving menu with that tile in the first slot and as product 0.
        app.Run("click Tile(Clone)/Button");
        screen = app.Show();
        Assert.Contains("putieMenu(Clone)/FirstImgBtn/Texture: texture 200x200", screen);
        Assert.Contains("putieMenu(Clone)/Zhengpu/Texture: texture 402x402", screen);
        Assert.Equal("陶红仿古砖 Terracotta Rustic", (string)Get(app, "DiyParameter", "products")[0].Name);
        Assert.Empty(app.Errors);

        // English with one industry: the label names the option, and nothing once the option is back on Any.
        app = AppSession.SignIn(server, server.Account("diy3@example.com", industries: "1", token: true));
        app.Run("click MainMenu(Clone)/DIYBtn");
        app.Run("click DownBtn#1");
        app.Run("click SceneItem(Clone)/Thumb#1");
        app.Run("wait 1");
        app.Run("click TileBtn");
        app.Run("click SelectBtn");
        app.Run("click ClassAction(Clone)/1");
        app.Run("click ClassAction(Clone)/1#2");
        // In English the label reads "Screen" followed by the chosen option, cut short.
        Assert.Contains("StoneView(Clone)/SelectBtn: label \"Screen（ Gran...）\"; button", app.Show());
        app.Run("click ClassAction(Clone)/0#2");
        Assert.Contains("StoneView(Clone)/SelectBtn: label \"Screen\"; button", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void Paving_regenerates_the_tile_on_each_change_and_apply_sets_the_planes_texture_repeat_and_recent_tiles()
    {
        var app = InLivingRoom("13800110004", 1, 6, 4);
        // Returns the console line of the paving preview.
        string Preview() => Shown(app.Show(), "putieMenu(Clone)/Zhengpu/Texture");
        dynamic Generated() => Get(app, "DiyParameter", "texture");
        app.Run("click TileBtn");
        // Tile finds the product's position among all tile labels, hidden ones included, and adds
        // one because the console's #n counts from 1. A name that is not found gives #0.
        app.Run("click " + Tile(app, "Jazz"));
        Assert.EndsWith("texture 402x402", Preview());  // 200 px image, 1 px grout, two by two
        app.Run("click Zhengpu/1");
        Assert.Equal(1, Get(app, "DiyParameter", "subPutieIndex"));  // the reversed whole-tile pattern: no cuts then
        // Cuts are disabled for that pattern.
        Assert.Contains("putieMenu(Clone)/Qiezhuang: sprite; button (disabled)", app.Show());
        app.Run("click Zhengpu/0");
        app.Run("click Qiezhuang");
        app.Run("click Qiezhuang/Plane/H/1");
        Assert.EndsWith("texture 404x402", Preview());  // cut in two across: four 101 px columns
        app.Run("click Goufeng");
        app.Run("click Goufeng/Plane/Width/3");
        app.Run("click Goufeng/Plane/Color/2");
        // Width option 3 is a 10 px grout, and colour option 2 has a red of 0.5.
        Assert.Equal((10, 0.5f), ((int)Get(app, "DiyParameter", "space"), (float)Get(app, "DiyParameter", "color").r));
        // With 10 px grout, the preview is 4 × (100 + 10) = 440 across and 2 × (200 + 10) = 420
        // down.
        Assert.EndsWith("texture 440x420", Preview());
        // The generated texture's corner pixel is grout, in the chosen colour.
        Assert.Equal(0.5f, (float)Generated().GetPixel(0, 0).r);

        // Double mode shows the swap button. The second slot takes Terracotta, and the swap moves
        // it to first place.
        app.Run("click DoubleBtn");
        Assert.Contains("putieMenu(Clone)/ChangeBtn: sprite; button", app.Show());
        app.Run("click SecondImgBtn");
        app.Run("click " + Tile(app, "Terracotta"));
        var screen = app.Show();
        Assert.Contains("putieMenu(Clone)/SecondImgBtn/Texture: texture 200x200", screen);
        app.Run("click ChangeBtn");
        Assert.Equal(("陶红仿古砖 Terracotta Rustic", "爵士白 Jazz White"), ((string)Get(app, "DiyParameter", "products")[0].Name, (string)Get(app, "DiyParameter", "products")[1].Name));
        app.Run("click Jiagong");
        app.Run("click Jiagong/Plane/9");
        // Basket layout: one tile across and two down, as its cut buttons show.
        Assert.Equal((9, 1, 2), ((int)Get(app, "DiyParameter", "putieIndex"), (int)Get(app, "DiyParameter", "horNum"), (int)Get(app, "DiyParameter", "verNum")));
        screen = app.Show();
        Assert.Contains("putieMenu(Clone)/Qiezhuang/Plane/V/0/Label: label \"2等分\"", screen);
        Assert.Contains("putieMenu(Clone)/Hunpu/Plane/9/1: sprite; button", screen);
        app.Run("click Hunpu");
        app.Run("click Hunpu/Plane/9/1");
        Assert.Equal(1, Get(app, "DiyParameter", "hunpuIndex"));
        Assert.EndsWith("texture 220x220", Preview());

        app.Run("click AplayBtn");
        dynamic floor = Plane(app, 0);
        // Applying puts the generated texture itself on the floor's material.
        Assert.Same(Generated(), floor.mainTexture);
        // The floor is inside: 600 mm over the tile's span, here 220/200 of a 600 mm tile.
        Assert.Equal(600f / (220f / 200f * 600f), (float)floor.mainTextureScale.x, 4);
        screen = app.Show();
        // Applying also adds both products to the row of recent tiles.
        Assert.Contains("putieMenu(Clone)/History/0/Texture: texture 200x200", screen);
        Assert.Contains("putieMenu(Clone)/History/1/Texture: texture 200x200", screen);
        app.Run("click Goufeng");
        app.Run("click Goufeng/Plane/Move/0");
        // Move option 0 shifts the floor's texture offset to 0.03.
        Assert.Equal(0.03f, (float)floor.mainTextureOffset.x, 4);

        app.Run("click FirstImgBtn");
        // A single slab product disables the layouts and double mode, and its preview is 100 by
        // 200.
        app.Run("click " + Tile(app, "Slab"));
        screen = app.Show();
        Assert.Contains("putieMenu(Clone)/Jiagong: sprite; button (disabled)", screen);
        Assert.Contains("putieMenu(Clone)/DoubleBtn: sprite; button (disabled)", screen);
        Assert.EndsWith("texture 100x200", Preview());
        app.Run("click AplayBtn");
        // For the slab the scale is 600 / 1600 = 0.375.
        Assert.Equal(600f / 1600f, (float)floor.mainTextureScale.x, 4);
        // Moving to the second plane empties the row of recent tiles shown.
        app.Run("click Wujian/Item(Clone)/Sprite#2");
        Assert.DoesNotContain("History/0", app.Show());
        Assert.Empty(app.Errors);
    }

    /// <summary>Opens the scene list, downloads the kitchen and opens it.</summary>
    static void ToKitchen(AppSession app)
    {
        // With the living room already downloaded, the kitchen's DownBtn is the only one left, and
        // its thumbnail is the second.
        app.Run("click SceneBtn");
        app.Run("click DownBtn");
        app.Run("click SceneItem(Clone)/Thumb#2");
        app.Run("wait 1");
    }

    [Fact]
    public void After_mixed_paving_a_scene_switch_empties_both_slots_and_the_next_picked_tile_goes_to_the_first_and_opens_the_paving_menu()
    {
        var app = InLivingRoom("13800110009", 1, 6);
        app.Run("click TileBtn");
        app.Run("click " + Tile(app, "Jazz"));
        app.Run("click DoubleBtn");
        app.Run("click SecondImgBtn");
        app.Run("click " + Tile(app, "Terracotta"));
        // Switching scenes empties both slots, so the next tile picked goes to the first slot.
        ToKitchen(app);
        app.Run("click TileBtn");
        app.Run("click " + Tile(app, "Terracotta"));
        Assert.Contains("putieMenu(Clone)/FirstImgBtn/Texture: texture 200x200", app.Show());
        Assert.Equal("陶红仿古砖 Terracotta Rustic", (string)Get(app, "DiyParameter", "products")[0].Name);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_scene_loaded_last_stays_when_My_cases_is_closed_and_a_case_opened_from_it_stays_in_its_own_scene()
    {
        var app = InLivingRoom("13800110010", 1);
        app.Run("click TileBtn");
        app.Run("click Tile(Clone)/Button");
        app.Run("click AplayBtn");
        // Saving brings up a dialog, and cancel stays in DIY.
        app.Run("click SaveCaseBtn");
        app.Run("click cancel");

        // Next start, in the living room: the kitchen opened and paved stays when My cases is closed.
        app = new AppSession(server, app.DataFolder);
        ToKitchen(app);
        app.Run("click TileBtn");
        app.Run("click Tile(Clone)/Button");
        app.Run("click AplayBtn");
        // The texture object is kept to check that closing My cases leaves the kitchen floor
        // untouched.
        dynamic paved = Plane(app, 0).mainTexture;
        app.Run("click Ground/CaseBtn");
        app.Run("wait 2");
        app.Run("click CaseViewEx(Clone)/BackBtn");
        app.Run("wait 2");
        Assert.Equal("厨房 Kitchen", (string)Get(app, "DiyParameter", "sceneInfo").Name);
        Assert.Same(paved, Plane(app, 0).mainTexture);

        // Next start, in the kitchen: the case opened from My cases stays in the living room it was saved in.
        var again = new AppSession(server, app.DataFolder);
        again.Run("click Ground/CaseBtn");
        again.Run("wait 2");
        again.Run("click Cards/0/bg");
        again.Run("wait 2");
        Assert.Equal("客厅 Living Room", (string)Get(again, "DiyParameter", "sceneInfo").Name);
        Assert.Contains("DIYMenu(Clone)/Wujian/Item(Clone)/Label: label \"背景墙\"", again.Show());
        Assert.Empty(again.Errors);
    }

    [Fact]
    public void A_saved_case_changed_and_saved_again_is_uploaded_again()
    {
        var app = InLivingRoom("13800110011", 1);
        // Counts the cases the server holds for this account.
        int Saved() => server.Store.Db.Samples.Count(c => c.UserId == server.Store.UserByAccount("13800110011").Id);
        app.Run("click TileBtn");
        app.Run("click Tile(Clone)/Button");
        app.Run("click AplayBtn");
        app.Run("click SaveCaseBtn");
        app.Run("click cancel");
        // A second save with nothing changed uploads no new case.
        app.Run("click SaveCaseBtn");
        app.Run("click cancel");
        Assert.Equal(1, Saved());
        app.Run("click Goufeng");
        app.Run("click Goufeng/Plane/Width/3");
        // Changing the grout width and applying again makes the next save upload a second case.
        app.Run("click AplayBtn");
        app.Run("click SaveCaseBtn");
        app.Run("click cancel");
        Assert.Equal(2, Saved());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void The_quality_switch_fades_the_rooms_faces_between_their_nice_and_good_textures()
    {
        var app = InLivingRoom("13800110005");
        dynamic faces = Get(app, "DiyParameter", "bgObj").GetComponent(T(app, "UnityEngine.Renderer")).materials;
        Assert.Contains("DIYMenu(Clone)/Ground/SwitchBtn: sprite; button", app.Show());
        // The room has six faces, all opaque at the start.
        Assert.Equal((6, 1f), ((int)faces.Length, (float)faces[5].color.a));
        // Each click flips every face's alpha between 0 and 1 at once, and it is read back with no
        // wait.
        app.Run("click SwitchBtn");
        Assert.Equal((0f, 0f), ((float)faces[0].color.a, (float)faces[5].color.a));
        app.Run("click SwitchBtn");
        Assert.Equal((1f, 1f), ((float)faces[0].color.a, (float)faces[5].color.a));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void A_new_user_paves_two_planes_with_two_products_saves_the_case_reopens_it_from_My_cases_restored_and_shares_it_by_e_mail()
    {
        var app = InLivingRoom("13800110006", 1, 6);
        var user = server.Store.UserByAccount("13800110006");
        app.Run("click TileBtn");
        app.Run("click " + Tile(app, "Jazz"));
        app.Run("click DoubleBtn");
        app.Run("click SecondImgBtn");
        app.Run("click " + Tile(app, "Terracotta"));
        app.Run("click Hunpu");
        // On the floor, Hunpu/Plane/0/1 picks mixed pattern 1 under layout 0. The saved case
        // records this as hunpuIndex 1 and jiagongIndex 0.
        app.Run("click Hunpu/Plane/0/1");
        app.Run("click AplayBtn");
        app.Run("click Wujian/Item(Clone)/Sprite#2");
        // The wall switches to single mode and takes Terracotta in layout 9.
        app.Run("click SingleBtn");
        app.Run("click FirstImgBtn");
        app.Run("click " + Tile(app, "Terracotta"));
        app.Run("click Jiagong");
        app.Run("click Jiagong/Plane/9");
        app.Run("click AplayBtn");
        dynamic floor = Plane(app, 0), wall = Plane(app, 1);
        // paved keeps the floor's width, the floor's x scale, the wall's width and the wall's y
        // scale, to compare after the case is reopened.
        var paved = ((int)floor.mainTexture.width, (float)floor.mainTextureScale.x, (int)wall.mainTexture.width, (float)wall.mainTextureScale.y);
        // The wall is outside: 1000 mm over the span of the 202 px tile made of 200 px images of a 600 mm tile.
        Assert.Equal((202, 1000f / (202f / 200f * 600f)), (paved.Item3, paved.Item4));

        app.Run("click SaveCaseBtn");
        // The first save uploads the case and asks whether to see the history.
        Assert.Contains(Popup("案例保存成功，查看历史记录？"), app.Show());
        app.Run("click cancel");
        var sample = server.Store.Db.Samples.Single(c => c.UserId == user.Id);
        // PostSampleInfo returns the case as a JSON string whose titlePlanes hold each plane's
        // settings.
        string json = Post(user, "Sample/PostSampleInfo", "sampleId", sample.ID + "").GetString();
        var planes = System.Text.Json.JsonDocument.Parse(json).RootElement.GetProperty("titlePlanes");
        Assert.Equal((1, 2), (sample.SceneId, planes.GetArrayLength()));
        Assert.Equal(("爵士白 Jazz White", "陶红仿古砖 Terracotta Rustic", 1, 0), (planes[0].GetProperty("products")[0].GetProperty("Name").GetString(),
            planes[0].GetProperty("products")[1].GetProperty("Name").GetString(), planes[0].GetProperty("hunpuIndex").GetInt32(), planes[0].GetProperty("jiagongIndex").GetInt32()));
        // The wall, in single mode, keeps layout 9 at one by two and has null as its second
        // product.
        Assert.Equal((9, 1, 2, System.Text.Json.JsonValueKind.Null), (planes[1].GetProperty("jiagongIndex").GetInt32(), planes[1].GetProperty("horNum").GetInt32(),
            planes[1].GetProperty("verNum").GetInt32(), planes[1].GetProperty("products")[1].ValueKind));
        // The case's picture is stored with the suffix S.
        Assert.True(File.Exists(server.Store.PathOf("Sample/" + sample.Img + "S.jpg")));
        app.Run("click SaveCaseBtn");
        app.Run("click confirm");  // saved already: the dialog alone, whose 确定 opens My cases
        app.Run("wait 2");
        Assert.Single(server.Store.Db.Samples, c => c.UserId == user.Id);
        Assert.Contains("CaseViewEx(Clone)/CaseBrowsing(Clone)/Cards/0: texture 200x150", app.Show());
        Assert.Empty(app.Errors);

        // Next visit: the last scene comes back bare; the case tapped in My cases brings back its planes.
        var again = new AppSession(server, app.DataFolder);
        // On the next start the floor shows the bundle's own plane1 texture.
        Assert.Equal("plane1", (string)Plane(again, 0).mainTexture.name);
        again.Run("click Ground/CaseBtn");
        again.Run("wait 2");
        again.Run("click Cards/0/bg");
        again.Run("wait 2");
        floor = Plane(again, 0);
        wall = Plane(again, 1);
        // Reopening the case brings both planes back to the same widths and scales.
        Assert.Equal(paved, ((int)floor.mainTexture.width, (float)floor.mainTextureScale.x, (int)wall.mainTexture.width, (float)wall.mainTextureScale.y));
        // reNew is false after the case is opened.
        Assert.False((bool)Get(again, "DiyParameter", "reNew"));
        Assert.DoesNotContain("CaseViewEx", again.Show());
        var screen = again.Show();
        Assert.Contains("putieMenu(Clone)/SecondImgBtn/Texture: texture 200x200", screen);
        again.Run("click Wujian/Item(Clone)/Sprite#2");
        // The wall has one tile: no second image is left over from the floor.
        Assert.Contains("putieMenu(Clone)/SecondImgBtn/Texture: texture none", again.Show());
        Assert.False((bool)Get(again, "DiyParameter", "mixed"));

        // Shared in 3D by e-mail: the service records it with the six views and mails the link.
        again.Run("click ExportBtn");
        again.Run("wait 1");
        // An e-mail share in 3D is recorded as SharedType 1 on platform 5.
        var share = Share(again, "Share3D", "Email", "amy@example.com");
        Assert.Equal((1, 5, "客厅 Living Room", "地面：爵士白 Jazz White、陶红仿古砖 Terracotta Rustic，背景墙：陶红仿古砖 Terracotta Rustic"),
            (share.SharedType, share.Platform, share.SceneName, share.Description));
        // The outbox holds the mail, with a link built from the server URL and the share's token.
        Assert.Contains("[Mail] to amy@example.com: 我的爵士白 Jazz White应用到客厅中，效果太赞了！: 测试通过石博士展示系统向你分享了石材应用场景，请点击链接查看" + server.Url + "/share/" + share.Token, server.Store.Outbox);
        // A 3D share stores its views in a folder named after its picture token.
        Assert.True(File.Exists(Path.Combine(server.Store.Files, "Share", share.PicToken, "UP.jpg")));
        Assert.Empty(again.Errors);
    }

    /// <summary>From the open export panel, a share of that kind through that channel to that target: the record the service made.</summary>
    StandIn.Share Share(AppSession app, string kind, string channel, string target)
    {
        // Opens the share kind, picks the channel, types the target into that channel's field and
        // submits. The last share record on the server is taken to be this one.
        app.Run("click " + kind);
        app.Run("wait 2");
        app.Run("click List/" + channel);
        app.Run("wait 1");
        app.Run("type " + channel + "/company/Label " + target);
        app.Run("click Base/Submit");
        app.Run("wait 2");
        Assert.Contains(Popup("分享成功！"), app.Show());
        app.Run("click confirm");
        return server.Store.Db.Shares.Last();
    }

    [Fact]
    public void Export_previews_the_scene_and_shares_it_in_3D_with_six_views_or_in_2D_with_its_picture_and_by_QQ_or_WeChat_only_on_a_mobile()
    {
        var app = InLivingRoom("13800110007", 1);
        app.Run("click TileBtn");
        app.Run("click Tile(Clone)/Button");
        app.Run("click AplayBtn");
        app.Run("click ExportBtn");
        var screen = app.Show();
        // Export shows a 2048 by 1536 preview with the 3D toggle on, and writes Sample.jpg exactly
        // once in the data folder.
        Assert.Contains("DIYMenu(Clone)/ExportSample(Clone)/Image: texture 2048x1536", screen);
        Assert.Contains("DIYMenu(Clone)/ExportSample(Clone)/Toggle: sprite; toggle on", screen);
        Assert.Contains("DIYMenu(Clone)/ExportSample(Clone)/Share3D/Label: label \"3D分享\"", screen);
        Assert.Single(Directory.GetFiles(app.DataFolder, "Sample.jpg", SearchOption.AllDirectories));

        var share = Share(app, "Share3D", "SMS", "13912345678");
        // All six face pictures must exist, and the face name is passed as the assertion's
        // message.
        foreach (var face in new[] { "BK", "RT", "FR", "LF", "DN", "UP" })
            Assert.True(File.Exists(Path.Combine(server.Store.Files, "Share", share.PicToken, face + ".jpg")), face);
        Assert.Contains("[SMS] to 13912345678: 测试通过石博士展示系统向你分享了石材应用场景，请点击链接查看" + server.Url + "/share/" + share.Token + " 退订回TD【velvoza】", server.Store.Outbox);
        // The first tile image still works after the 3D share: it is not destroyed and is still
        // shown in the paving menu.
        dynamic tile = Get(app, "DiyParameter", "images")[0];
        Assert.False((bool)AppSession.Member(tile, "destroyed"));
        Assert.Contains("putieMenu(Clone)/FirstImgBtn/Texture: texture 200x200", app.Show());
        share = Share(app, "Share2D", "SMS", "13912345678");
        // A 2D share by SMS is recorded as type 2 on platform 4 and keeps its picture with the
        // suffix B.
        Assert.Equal((2, 4), (share.SharedType, share.Platform));
        Assert.True(File.Exists(server.Store.PathOf(share.Img + "B.jpg")));
        Assert.Empty(app.Errors);
    }

    /// <summary>An image whose red channel tells its column, or its row.</summary>
    static UnityEngine.Texture2D Ramp(int w, int h, bool rows)
    {
        // Red is the index divided by 100, so column or row 3 reads 0.03. Images under 101 px keep
        // red within 0 to 1.
        var t = new UnityEngine.Texture2D(w, h);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++) t.SetPixel(x, y, new UnityEngine.Color((rows ? y : x) / 100f, 0, 0, 1));
        return t;
    }

    [Fact]
    public void Stair_layouts_continue_each_shifted_tile_from_its_own_shift_and_cut_rows_by_the_images_height()
    {
        var white = UnityEngine.Color.white;
        // Layout 10 with two images: row i moves a quarter tile per row; its first tile wraps, read from i quarters in.
        var t = TextureExExUtil.CuttingCrossHorStairs(new[] { Ramp(8, 2, false), Ramp(8, 2, false) }, 1, 1, 0, white, 0);
        Assert.Equal((16, 8), (t.width, t.height));
        // A quarter of the 8 px tile is 2 px, so row i starts 2i px into the image. The rows at y
        // 2, 4 and 6 begin with red 0.02, 0.04 and 0.06.
        Assert.Equal(new[] { 0.02f, 0.04f, 0.06f }, new[] { 1, 2, 3 }.Select(i => t.GetPixel(0, 2 * i).r));
        // Layout 11 likewise by columns.
        t = TextureExExUtil.CuttingCrossVerStairs(new[] { Ramp(2, 8, true), Ramp(2, 8, true) }, 1, 1, 0, white, 0);
        Assert.Equal(new[] { 0.02f, 0.04f, 0.06f }, new[] { 1, 2, 3 }.Select(i => t.GetPixel(2 * i, 0).r));
        // Cut into two rows, a wide image gives pieces of its lower and its upper half.
        var rows = new HashSet<float>();
        // The red values of three runs are pooled. Together they must cover rows 0 to 3 of the 4
        // px high image, so both halves appear.
        for (int n = 0; n < 3; n++)
            foreach (var c in TextureExExUtil.CuttingCrossVerStairs(new[] { Ramp(8, 4, true), Ramp(8, 4, true) }, 1, 2, 0, white, 0).GetPixels()) rows.Add(c.r);
        Assert.Equal(new[] { 0f, 0.01f, 0.02f, 0.03f }, rows.OrderBy(r => r));
    }

    [Fact]
    public void Basket_layout_takes_the_strips_of_a_wide_image_side_by_side()
    {
        var white = UnityEngine.Color.white;
        // Layout 9, two tiles a side from an image four tiles wide: the second strip is the image's next two tiles.
        var one = TextureExUtil.CuttingSquare(Ramp(8, 2, false), 2, 1, 0, white);
        var two = TextureExExUtil.CuttingSquare(new[] { Ramp(8, 2, false), Ramp(8, 2, false) }, 2, 1, 0, white, 0);
        Assert.Equal((0.04f, 0.04f), (one.GetPixel(4, 2).r, two.GetPixel(4, 2).r));
    }

    [Fact]
    public void Diamond_and_herringbone_tiles_are_rendered_through_the_tile_camera_at_their_turned_size()
    {
        SharedApp.Start();
        // The 200 px ramp is tiled with one tile each way and 1 px grout, set in the DiyParameter
        // statics that GenerateTexture reads.
        var image = Ramp(200, 200, false);
        DiyParameter.horNum = DiyParameter.verNum = 1;
        DiyParameter.space = 1;
        var sizes = new List<(int, int)>();
        foreach (int layout in new[] { 12, 13 })
        {
            DiyParameter.putieIndex = layout;
            // Each layout is generated both from one image and from two.
            foreach (var tex in new[] { GenerateTexture.Generate(image), GenerateTexture.Generate(new[] { image, image }) }) sizes.Add((tex.width, tex.height));
        }
        Assert.Equal(new[] { (563, 563), (563, 563), (280, 280), (280, 280) }, sizes);  // four 200 px tiles turned: 800 / 2 * √2, less 2
        // After one frame, no TileUtil is left in the scene.
        UnityEngine.PlayerLoop.RunFrame(UnityEngine.ConsoleHost.FrameTime);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TileUtil>());
    }
}
