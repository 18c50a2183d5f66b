// Components and classes that no screen reaches yet (#12): each used as its prefab or caller would use it, inside the
// shared started program, and read back from the objects or the console.
using UnityEngine;
using Xunit;

namespace Client.Tests;

public class ComponentTests : IDisposable
{
    static ConsoleHost Host => SharedApp.Start();
    readonly List<GameObject> made = new();

    /// <summary>The test's objects leave the shared program's scene with the test.</summary>
    public void Dispose()
    {
        // DestroyImmediate removes the objects at once. Object.Destroy would wait for the end of a
        // frame, and no further frame may run for this test.
        foreach (GameObject go in made) UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>
    /// The object is activated or deactivated before its parent and components are set. When active
    /// is false, components added here get no Awake or OnEnable until the test calls
    /// SetActive(true). That lets a test fill in fields such as a target or a camera first, as the
    /// Backdrop, viewport and inventory tests do.
    /// </summary>
    GameObject Make(string name, Transform parent = null, bool active = true, params Type[] components)
    {
        SharedApp.Start();
        var go = new GameObject(name);
        // Only objects without a parent go into made. A child goes when Unity destroys its root.
        if (parent == null) made.Add(go);
        go.SetActive(active);
        // Parenting after SetActive keeps the child's own active flag. The child still counts as
        // inactive in the hierarchy while its parent is inactive.
        if (parent != null) go.transform.parent = parent;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Advances the player loop n frames of dt seconds each. The tweens, fades and animated helpers
    /// in these tests move only as these frames are run.
    /// </summary>
    static void Frames(int n, float dt = ConsoleHost.FrameTime)
    {
        SharedApp.Start();
        for (int i = 0; i < n; i++) PlayerLoop.RunFrame(dt);
    }

    /// <summary>
    /// Makes an account for the number with password "pw" and empty name and industries, then signs
    /// in through the client's Server class and waits for the login.
    /// </summary>
    static void LogIn(string mobile)
    {
        var store = SharedApp.Server.Store;
        SharedApp.Server.Account(mobile, "pw", name: "", industries: "");
        Server.Login(mobile, "pw", "device", r => Server.loginInfo = r.data, null, false);
        // The wait ends only when the stored login's token belongs to this number. A
        // Server.loginInfo left by an earlier sign-in in the shared program therefore cannot end
        // it early.
        SharedApp.Until(() => Server.loginInfo != null && store.UserByToken(Server.loginInfo.Token)?.Mobile == mobile);
    }

    [Fact]
    public void Wrappers_set_their_widgets()
    {
        // The wrapper is added after the sprite, the button and the child label exist, and it is
        // expected to hand back those same components.
        var button = Make("WrapButton", null, true, typeof(UISprite), typeof(UIButton));
        var buttonLabel = Make("Label", button.transform, true, typeof(UILabel)).GetComponent<UILabel>();
        var bt = button.AddComponent<NGUIButtonText>();
        bt.SetSprite("btn_ok");
        bt.SetDepth(5);
        bt.SetText(new Vector3(0, 10, 0), 30, "确定");
        Assert.Same(button.GetComponent<UIButton>(), bt.UIButton);
        Assert.Equal("btn_ok", button.GetComponent<UISprite>().spriteName);
        // SetDepth(5) puts the sprite at depth 5 and its child label one above, at 6, so the text
        // draws over the button.
        Assert.Equal((5, 6), (button.GetComponent<UISprite>().depth, buttonLabel.depth));
        // SetText gives the label its text, font size 30 and local y of 10. The label comes out 60
        // wide for the two characters at size 30.
        Assert.Equal(("确定", 30, 60, 10f), (buttonLabel.text, buttonLabel.fontSize, buttonLabel.width, buttonLabel.transform.localPosition.y));

        var input = Make("WrapInput", null, true, typeof(UISprite), typeof(UIInput));
        var inputLabel = Make("Label", input.transform, true, typeof(UILabel)).GetComponent<UILabel>();
        var it = input.AddComponent<NGUIInputText>();
        it.SetSprite("frame");
        // NGUIInputText takes the UIInput and the sprite from its own object and the UILabel from
        // the child named Label.
        Assert.Equal((input.GetComponent<UIInput>(), inputLabel, "frame"), (it.UIInput, it.UILabel, it.UISprite.spriteName));

        var label = Make("WrapLabel", null, true, typeof(UILabel)).AddComponent<NGUILabel>();
        label.SetFontSize(20);
        label.SetText("Hi");
        Assert.Equal(("Hi", 20), (label.UILabel.text, label.UILabel.fontSize));

        var sprite = Make("WrapSprite", null, true, typeof(UISprite)).AddComponent<NGUISprite>();
        sprite.SetSprite("icon");
        Assert.Equal("icon", sprite.UISprite.spriteName);

        var texture = Make("WrapTexture", null, true, typeof(UITexture)).AddComponent<NGUITexture>();
        // Setting a texture also sizes the widget to it, 4 by 3 here.
        texture.SetTexture(new Texture2D(4, 3));
        Assert.Equal((4, 3), (texture.UITexture.width, texture.UITexture.height));
        // SetSize truncates, so 100.7 becomes 100. AnimatedWidget below rounds instead, turning
        // 99.6 into 100.
        texture.SetSize(new Vector2(100.7f, 50));
        Assert.Equal((100, 50), (texture.UITexture.width, texture.UITexture.height));
    }

    [Fact]
    public void Checkbox_sizes_itself_around_its_text()
    {
        // The root carries a plain UIWidget and a BoxCollider for the checkbox to resize. The
        // toggle and the three child widgets are linked by hand, as a prefab would link them.
        var root = Make("WrapCheck", null, true, typeof(UIWidget), typeof(BoxCollider), typeof(UIToggle));
        var box = root.AddComponent<NGUICheckbox>();
        box.toggle = root.GetComponent<UIToggle>();
        box.uiLabel = Make("Label", root.transform, true, typeof(UILabel)).GetComponent<UILabel>();
        box.background = Make("Background", root.transform, true, typeof(UISprite)).GetComponent<UISprite>();
        box.checkMask = Make("Mask", root.transform, true, typeof(UISprite)).GetComponent<UISprite>();
        // Init takes the label text, the starting value of the toggle and its group number.
        box.Init("记住密码", true, 3);
        Frames(1);
        // These are read after one frame: the background, the check mask and the root widget are
        // each 214 wide, the background is 16 high, and the collider is 214 by 96.
        Assert.Equal((214, 16), (box.background.width, box.background.height));
        Assert.Equal((214, 214), (box.checkMask.width, root.GetComponent<UIWidget>().width));
        Assert.Equal(new Vector3(214, 96, 0), root.GetComponent<BoxCollider>().size);
        Assert.Equal((true, 3), (box.toggle.value, box.toggle.group));
    }

    [Fact]
    public void Panel_fades_and_destroys_its_children()
    {
        // The wrapper sits on an object with a UIPanel. AddChild keeps the child under the key
        // "item", and the indexer reads it back.
        var panel = Make("WrapPanel", null, true, typeof(UIPanel)).AddComponent<NGUIPanel>();
        var child = Make("Item", panel.transform);
        panel.AddChild("item", child);
        panel.SetDepth(4);
        bool hidden = false;
        // This is a 0.3 s linear fade to alpha 0 whose callback sets hidden. Five frames in, alpha
        // must lie strictly between 0 and 1. After fifteen frames in all it is 0 and the callback
        // has run.
        panel.HidePanel(0.3f, EaseType.Linear, () => hidden = true);
        Frames(5);
        Assert.True(panel.UIPanel.alpha > 0f && panel.UIPanel.alpha < 1f);
        Frames(10);
        // The depth set before the fade is still in place after it.
        Assert.Equal((0f, true, 4), (panel.UIPanel.alpha, hidden, panel.UIPanel.depth));
        panel.ShowPanel(0.3f, EaseType.EaseOutQuad);
        Frames(15);
        Assert.Equal(1f, panel.UIPanel.alpha);

        Assert.Same(child, panel["item"]);
        // ClearPanel destroys the children and empties the key table. The destruction shows only
        // after a frame has run.
        panel.ClearPanel();
        Frames(1);
        // Unity's overloaded == makes a destroyed object compare equal to null. Assert.Null would
        // test the C# reference, which is still set.
        Assert.True(child == null);
        Assert.Null(panel["item"]);
    }

    [Fact]
    public void Animated_helpers_copy_their_values_each_frame()
    {
        // AnimatedAlpha on an object with both a UISprite and a UIPanel sets the alpha of both.
        var faded = Make("AnimatedAlpha", null, true, typeof(UISprite), typeof(UIPanel));
        faded.AddComponent<AnimatedAlpha>().alpha = 0.25f;
        var go = Make("AnimatedWidget", null, true, typeof(UISprite));
        var color = go.AddComponent<AnimatedColor>();
        var size = go.AddComponent<AnimatedWidget>();
        // AnimatedColor and AnimatedWidget share one sprite. On each frame they copy their fields
        // onto it.
        color.color = Color.red;
        (size.width, size.height) = (99.6f, 20.2f);
        Frames(1);
        Assert.Equal((0.25f, 0.25f), (faded.GetComponent<UISprite>().alpha, faded.GetComponent<UIPanel>().alpha));
        var w = go.GetComponent<UISprite>();
        // Width and height are rounded to the nearest pixel, so 99.6 gives 100 and 20.2 gives 20.
        Assert.Equal((Color.red, 100, 20), (w.color, w.width, w.height));
    }

    [Fact]
    public void AdaptControl_fits_the_screen_width()
    {
        SharedApp.Start();
        // The expected sizes are worked out from the screen width of the shared program, as the
        // controls read it.
        int width = (int)Helper.GetScreenWidth();
        // The parent stays inactive while the three controls get their settings, so each one
        // adapts only once it is activated with all its fields set.
        var parent = Make("Adapt", null, false);
        AdaptControl Adapt(string name, AdaptControl.MenuType type, int startPos, int sub)
        {
            var go = Make(name, parent.transform, true, typeof(UISprite));
            // Each sprite starts 200 wide, so half its width is 100.
            go.GetComponent<UISprite>().width = 200;
            var a = go.AddComponent<AdaptControl>();
            (a.menuType, a.startPos, a.subLength) = (type, startPos, sub);
            return a;
        }
        // FixBackground stretches to the full screen width. FixSizeLeft keeps its width and stands
        // startPos in from the left edge. FixSubRight takes the screen width less subLength and
        // stands startPos in from the right edge.
        var bg = Adapt("Bg", AdaptControl.MenuType.FixBackground, 0, 0);
        var left = Adapt("Left", AdaptControl.MenuType.FixSizeLeft, 10, 0);
        var sub = Adapt("Sub", AdaptControl.MenuType.FixSubRight, 10, 300);
        parent.SetActive(true);
        Assert.Equal(width, bg.GetComponent<UISprite>().width);
        // With the screen centred on 0, the left edge lies at -width/2. The sprite's centre goes
        // half its 200 width, plus the 10 of startPos, inside that edge.
        Assert.Equal(-width / 2f + 100 + 10, left.transform.localPosition.x);
        Assert.Equal(width - 300, sub.GetComponent<UISprite>().width);
        // width/2 - (width - 300)/2 is 150 whatever the screen width, so the Sub sprite's centre
        // lands at 140.
        Assert.Equal(width / 2f - (width - 300) / 2f - 10, sub.transform.localPosition.x);
    }

    [Fact]
    public void Backdrop_puts_its_camera_behind_and_fits_the_background()
    {
        var bg = Make("BackdropBg");
        // The Backdrop goes on an inactive object so that bg is set before it starts. The Camera
        // read below is not one the test adds.
        var backdrop = Make("BackdropCam", null, false).AddComponent<Backdrop>();
        backdrop.bg = bg;
        backdrop.gameObject.SetActive(true);
        Frames(1);
        var cam = backdrop.GetComponent<Camera>();
        // The backdrop camera draws at depth -80, below other cameras, and clears only the depth
        // buffer.
        Assert.Equal((-80f, CameraClearFlags.Depth), (cam.depth, cam.clearFlags));
        // The background is scaled to the screen's aspect ratio times 0.768 across, 1 up and 0.768
        // deep. A 1024 by 768 screen gives an x of 1.024.
        Assert.Equal(new Vector3(Screen.width * 1f / Screen.height * 0.768f, 1, 0.768f), bg.transform.localScale);
    }

    [Fact]
    public void BarRotate_ticks_30_degrees_every_tenth_of_a_second()
    {
        var spinner = Make("Spinner", null, true, typeof(BarRotate));
        // Five frames of 0.06 s make 0.3 s. The angle is read from localEulerAngles, which Unity
        // reports between 0 and 360, and compared to two decimals.
        Frames(5, 0.06f);
        Assert.Equal(300f, spinner.transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void UIButtonActivate_shows_or_hides_its_target_on_click()
    {
        var target = Make("ActTarget");
        // state is the value a click gives the target's active flag.
        var button = Make("ActButton", null, false).AddComponent<UIButtonActivate>();
        (button.target, button.state) = (target, false);
        button.gameObject.SetActive(true);
        // The target starts active, so the first click, with state false, hides it.
        Host.Execute("click ActButton");
        Assert.False(target.activeSelf);
        button.state = true;
        Host.Execute("click ActButton");
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void UIViewport_fits_its_camera_between_the_markers()
    {
        var source = Make("ViewSource", null, true, typeof(Camera)).GetComponent<Camera>();
        var topLeft = Make("ViewTopLeft").transform;
        var bottomRight = Make("ViewBottomRight").transform;
        // The markers sit at 10% and 30% of the screen width and at 70% and 20% of its height, in
        // screen pixels.
        topLeft.position = new Vector3(0.1f * Screen.width, 0.7f * Screen.height, 0);
        bottomRight.position = new Vector3(0.3f * Screen.width, 0.2f * Screen.height, 0);
        var viewport = Make("Viewport", null, false).AddComponent<UIViewport>();
        (viewport.sourceCamera, viewport.topLeft, viewport.bottomRight, viewport.fullSize) = (source, topLeft, bottomRight, 2f);
        viewport.gameObject.SetActive(true);
        Frames(1);
        var cam = viewport.GetComponent<Camera>();
        // Rounding to four places absorbs float error in the fractions.
        static double R(float f) => Math.Round(f, 4);
        // rect x is the left marker's 0.1 and y the bottom marker's 0.2. The width is 0.3 - 0.1 =
        // 0.2 and the height is 0.7 - 0.2 = 0.5.
        Assert.Equal((0.1, 0.2, 0.2, 0.5), (R(cam.rect.x), R(cam.rect.y), R(cam.rect.width), R(cam.rect.height)));
        // orthographicSize comes out as 1.0, which is fullSize 2 times the 0.5 height fraction.
        Assert.Equal((1.0, true), (R(cam.orthographicSize), cam.enabled));
        // Once a marker is inactive, the viewport camera is turned off on the next frame.
        topLeft.gameObject.SetActive(false);
        Frames(1);
        Assert.False(cam.enabled);
    }

    [Fact]
    public void Language_components_pick_the_text_and_picture_of_the_language()
    {
        (string, string, string, string) Made(string name)
        {
            // The root starts inactive, so all the language components under it start together
            // once the whole tree is built.
            var go = Make(name, null, false, typeof(UITexture));
            // Each component fills in its widget for the current language: LoadUITexture on the
            // root, DefaultLoadPic on NoData, SetLanguageText from its two strings, and
            // SetLanguageLabel from a key.
            go.AddComponent<LoadUITexture>().textureName = "Logo";
            var pic = Make("NoData", go.transform, true, typeof(UITexture), typeof(DefaultLoadPic));
            var text = Make("Text", go.transform, true, typeof(UILabel)).AddComponent<SetLanguageText>();
            (text.chinese, text.english) = ("确定", "OK");
            var key = Make("Key", go.transform, true, typeof(UILabel)).AddComponent<SetLanguageLabel>();
            key.key = "loding";
            go.SetActive(true);
            Frames(1);
            return (go.GetComponent<UITexture>().mainTexture.name, pic.GetComponent<UITexture>().mainTexture.name,
                text.GetComponent<UILabel>().text, key.GetComponent<UILabel>().text);
        }
        // In Chinese the texture keeps its plain name and the default picture carries the suffix
        // C. In English both take the suffix E.
        Assert.Equal(("Logo", "NoDataC", "确定", "加载中"), Made("LangCn"));
        try
        {
            // Language.instance is shared by every test in the program, so finally sets the
            // language back to Chinese even when an assertion fails.
            Language.instance.language = LanguageType.English;
            Assert.Equal(("LogoE", "NoDataE", "OK", "Loading"), Made("LangEn"));
        }
        finally { Language.instance.language = LanguageType.Chinese; }
    }

    [Fact]
    public void LanguageSelection_lists_the_languages_and_sets_the_chosen_one()
    {
        // When LanguageSelection is added to an active object, it fills the UIPopupList beside it
        // with the language names and selects Chinese.
        var selection = Make("LangList", null, true, typeof(LanguageSelection));
        var list = selection.GetComponent<UIPopupList>();
        Assert.Equal(new[] { "Chinese", "English" }, list.items);
        Assert.Equal("Chinese", list.value);
        Frames(1);
        // Typing a value into the list selects it, and that selection sets Localization.language.
        Host.Execute("type LangList English");
        Assert.Equal("English", Localization.language);
    }

    [Fact]
    public void Inventory_example_equips_shows_and_swaps_items()
    {
        // The database starts active with no items. Its id and its Sword entry are filled in
        // afterwards.
        var db = Make("ItemDb", null, true, typeof(InvDatabase)).GetComponent<InvDatabase>();
        db.databaseID = 1;
        db.items.Add(new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 2, maxItemLevel = 5 });
        var hero = Make("Hero", null, false);
        // Each id holds the database id above the low 16 bits and the item's index below them. (1
        // << 16) | 0 is 65536, meaning database 1, index 0, the Sword. Index 9 has no entry in
        // this one-item list.
        hero.AddComponent<EquipItems>().itemIDs = new[] { (1 << 16) | 0, (1 << 16) | 9 };
        var slotLabel = Make("WeaponLabel", null, true, typeof(UILabel)).GetComponent<UILabel>();
        slotLabel.text = "Weapon";
        // Activating the hero runs EquipItems. It equips the Sword into an InvEquipment on the
        // hero and then removes itself.
        hero.SetActive(true);
        Frames(1);
        var equipment = hero.GetComponent<InvEquipment>();
        var slot = Make("WeaponSlot", null, false).AddComponent<UIEquipmentSlot>();
        (slot.equipment, slot.slot, slot.label) = (equipment, InvBaseItem.Slot.Weapon, slotLabel);
        // The slot is linked to that equipment, the weapon slot and the label before it starts.
        slot.gameObject.SetActive(true);
        Frames(1);
        InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.baseItem.name);
        // The new item's level is drawn from the base item's range of 2 to 5.
        Assert.InRange(sword.itemLevel, 2, 5);
        Assert.Null(hero.GetComponent<EquipItems>());
        Assert.Equal(sword.name, slotLabel.text);

        // The first click lifts the equipped item: it becomes UIItemSlot.draggedItem, the slot
        // empties and the label goes back to "Weapon". The second click puts the item back.
        Host.Execute("click WeaponSlot");
        Assert.Equal((sword, (InvGameItem)null, "Weapon"), (UIItemSlot.draggedItem, equipment.GetItem(InvBaseItem.Slot.Weapon), slotLabel.text));
        Host.Execute("click WeaponSlot");
        Assert.Equal(((InvGameItem)null, sword, sword.name), (UIItemSlot.draggedItem, equipment.GetItem(InvBaseItem.Slot.Weapon), slotLabel.text));

        var random = Make("RandomItem", null, false).AddComponent<EquipRandomItem>();
        random.equipment = equipment;
        random.gameObject.SetActive(true);
        // EquipRandomItem makes a new item from the database and equips it. The Sword is the only
        // entry, so the weapon becomes a different Sword, and the slot label takes its name.
        Host.Execute("click RandomItem");
        InvGameItem other = equipment.GetItem(InvBaseItem.Slot.Weapon);
        Assert.NotSame(sword, other);
        Assert.Equal("Sword", other.baseItem.name);
        Assert.Equal(other.name, slotLabel.text);
    }

    [Fact]
    public void Debug_panel_buttons_call_the_server()
    {
        LogIn("13900000012");
        // global:: names the Test type in the global namespace. Its debug buttons are pressed by
        // label through the gui command.
        Make("DebugPanel", null, true, typeof(global::Test));
        Host.Execute("gui EditUserInfo");
        Host.Execute("gui MoveToMyProduct");
        var store = SharedApp.Server.Store;
        var user = store.UserByToken(Server.loginInfo.Token);
        // The two buttons set the signed-in user's name and company, and copy catalogue product 1
        // into the user's own products on the server.
        Assert.Equal(("测试用户", "testuser"), (user.Name, user.CompanyName));
        Assert.Contains(store.Db.Products, p => p.OwnerId == user.Id && p.SourceId == 1);
    }

    [Fact]
    public void Breakpoint_upload_sends_a_picture_in_1MiB_pieces_and_sets_aside_a_failed_file()
    {
        LogIn("13900000013");
        string dir = Temp.Folder("breakpoint");
        var picture = new Texture2D(640, 640);
        // A fixed seed makes the same noise picture on every run, and noise barely compresses. The
        // 640 × 640 × 3 colour bytes alone come to 1,228,800, so the PNG passes 1 MiB (1,048,576
        // bytes).
        var random = new System.Random(1);
        for (int y = 0; y < 640; y++)
            for (int x = 0; x < 640; x++) picture.SetPixel(x, y, new Color(random.Next(256) / 255f, random.Next(256) / 255f, random.Next(256) / 255f, 1));
        byte[] png = picture.EncodeToPNG();
        Assert.True(png.Length > 1048576);
        File.WriteAllBytes(Path.Combine(dir, "note.txt"), new byte[] { 1, 2, 3 });
        File.WriteAllBytes(Path.Combine(dir, "tile.png"), png);

        // Both files are queued before the upload starts. Each file is cut into sections as it is
        // added.
        BreakPointUtil.AddUploadFile(Path.Combine(dir, "note.txt"));
        BreakPointUtil.AddUploadFile(Path.Combine(dir, "tile.png"));
        // The PNG is over 1 MiB, so it gives two sections.
        Assert.Equal(2, BreakPointUtil.loadingfileList[1].sections.Count);
        BreakPointUtil.InitUploadFile();
        // The wait ends once no file is left loading, whether it was sent or set aside.
        SharedApp.Until(() => BreakPointUtil.loadingfileList.Count == 0);

        var broken = Assert.Single(BreakPointUtil.breakFileList);
        // The three-byte text file is the only one set aside, with the state "breaked".
        Assert.Equal((Path.Combine(dir, "note.txt"), "breaked"), (broken.url, broken.state));
        var store = SharedApp.Server.Store;
        // The server keeps the upload under the MD5 of its bytes with a .jpg name. The stored
        // bytes equal the PNG exactly, so the two pieces arrived whole and in order.
        Assert.Equal(png, File.ReadAllBytes(store.PathOf("Upload/Cropping/" + Md5Hash.GetMd5Hash(png) + ".jpg")));
    }

    [Fact]
    public void Native_popups_answer_their_caller_once()
    {
        SharedApp.Start();
        var results = new List<MNDialogResult>();
        MNAndroidMessage.Create("提示", "已保存").OnComplete += results.Add;
        MNIOSMessage.Create("Notice", "Saved", "OK").OnComplete += results.Add;
        MNWP8Dialog.Create("Delete", "Sure?").OnComplete += results.Add;
        MNWP8Message.Create("Notice", "Saved").OnComplete += results.Add;
        Frames(2);
        Assert.Null(GameObject.Find("AndroidPopUp"));
        Assert.Null(GameObject.Find("IOSPopUp"));
        GameObject.Find("WP8Dialog").SendMessage("OnCancelDel");
        GameObject.Find("WP8Message").SendMessage("onPopUpCallBack");
        Frames(1);
        Assert.Equal(new[] { MNDialogResult.YES, MNDialogResult.YES, MNDialogResult.NO, MNDialogResult.YES }, results);
        Assert.Null(GameObject.Find("WP8Dialog"));
    }

    [Fact]
    public void Share_menu_slides_in_shares_the_scene_and_slides_out()
    {
        SharedApp.Start();
        (SceneInfo scene, RuntimePlatform platform) = (DiyParameter.sceneInfo, Application.platform);
        try
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            DiyParameter.sceneInfo = new SceneInfo { Name = "客厅" };
            ShareView.LoadShareMenu();
            made.Add(ShareView.shareView.gameObject);
            ShareView.shareView.Init(new List<string> { "a.jpg", "b.jpg", "c.jpg" }, new ShareScene { Url = "http://s/share/1" });
            Host.RunFor(0.5f);
            Transform menu = ShareView.shareView.transform;
            Assert.Equal(("Share(Clone)", 0f), (menu.name, menu.localPosition.y));
            Assert.Contains("Share(Clone)/Wechat/Label: label \"微信\"", Host.Execute("show"));
            Assert.Contains("[share sdk] channel 1: rallelor3D展示系统 | 客厅 | image c.jpg | http://s/share/1", Host.Execute("click Share(Clone)/Wechat"));
            Host.Execute("click Share(Clone)/Close");
            Assert.Equal(-1536f, menu.localPosition.y);
        }
        finally
        {
            (DiyParameter.sceneInfo, Application.platform) = (scene, platform);
        }
    }

    [Fact]
    public void Text_table_is_read_by_row_column_and_column_list()
    {
        // The table "Table" has three rows and three columns.
        Assert.Equal((3, 3), (EDReadSTable.RowCount("Table"), EDReadSTable.ColumnCount("Table")));
        // Given a row and a column, ReadTableStrings and ReadTableFloat return one cell; here that
        // is row 2, column 1.
        Assert.Equal("黑金花", EDReadSTable.ReadTableStrings("Table", 2, 1));
        Assert.Equal(0.8f, EDReadSTable.ReadTableFloat("Table", 1, 2));
        // Given a single index, they return a whole column, top row included. Column 0 holds the
        // header "ID" and then the ids.
        Assert.Equal(new[] { "ID", "1", "2" }, EDReadSTable.ReadTableStrings("Table", 0));
        // Read as floats, column 2 gives 0 for its header cell.
        Assert.Equal(new[] { 0f, 0.8f, 0.6f }, EDReadSTable.ReadTableFloat("Table", 2));
    }

    [Fact]
    public void Pixel_and_byte_helpers_read_back_what_they_hold()
    {
        var texture = new Texture2D(3, 2);
        texture.SetPixel(2, 1, Color.red);
        texture.SetPixel(0, 0, Color.black);
        // BitmapData takes the texture's size and pixels for reading.
        var bitmap = new BitmapData(texture);
        Assert.Equal((3, 2), (bitmap.width, bitmap.height));
        Assert.Equal(Color.red, bitmap.getPixelColor(2, 1));
        // Coordinates out of range are clamped to the edge: (9, 9) reads (2, 1), and (-1, -4)
        // reads (0, 0).
        Assert.Equal(Color.red, bitmap.getPixelColor(9, 9));
        Assert.Equal(Color.black, bitmap.getPixelColor(-1, -4));

        var bytes = new ByteArrayTool();
        // writeByte appends, and GetAllBytes returns the bytes in the order they were written.
        foreach (byte b in new byte[] { 0xFF, 0xD8, 0x00 }) bytes.writeByte(b);
        Assert.Equal(new byte[] { 0xFF, 0xD8, 0x00 }, bytes.GetAllBytes());
    }

    /// <summary>A new file the server serves (by default holding its own path); its URL.</summary>
    static string Served(string name, byte[] bytes = null)
    {
        var store = SharedApp.Server.Store;
        // Eight hex digits of a new GUID in front of the name make a fresh file on each call, so
        // no earlier run can have left it in the client's cache. The file holds its own relative
        // path unless bytes are given.
        string rel = "dl/" + Guid.NewGuid().ToString("N")[..8] + name;
        File.WriteAllBytes(store.PathOf(rel), bytes ?? System.Text.Encoding.UTF8.GetBytes(rel));
        return store.Url(SharedApp.Server.Url, rel);
    }

    /// <summary>
    /// Reads back the cached copy, which the textures cache folder names after the last segment of
    /// the URL.
    /// </summary>
    static string Cached(string url) => File.ReadAllText(CachePath.TexturesCacheFile + url.Substring(url.LastIndexOf('/') + 1));

    [Fact]
    public void Downloaders_answer_for_cached_files_keep_their_queues_and_save_each_file_whole()
    {
        // The number of errors logged by the host must be the same at the end of the test as it is
        // here.
        var errors = Host.Errors;
        int seen = errors.Count;
        var util = new DownFileUtil();
        string single = Served("a.bin"), result = null;
        util.DownSingleFile(single, () => result = "ok", e => result = e);
        SharedApp.Until(() => result != null);
        // A second request for a file already cached answers before any frame runs, and it needs
        // no error callback.
        util.DownSingleFile(single, () => result = "cached", null);
        Assert.Equal("cached", result);

        // A single file asked for while a batch downloads: each file is saved whole under its own name.
        var batch = new List<string> { Served("b.bin"), Served("c.bin") };
        bool complete = false;
        util.CompleteEvent = () => complete = true;
        util.BeginDownloading(batch);
        string other = Served("d.bin");
        result = null;
        util.DownSingleFile(other, () => result = "ok", e => result = e);
        SharedApp.Until(() => complete && result != null);
        // Each cached file must hold exactly its own path from "dl/" on, so no file was cut short
        // or written under another's name.
        foreach (string url in batch.Append(other).Append(single)) Assert.Equal(url.Substring(url.IndexOf("dl/")), Cached(url));
        Assert.Equal(seen, errors.Count);

        var loader = new FileLoader(CachePath.TexturesCacheFile);
        // InitFile makes the WebFile record for the URL, so its successEvent can be set before the
        // download is asked for.
        WebFile file = loader.InitFile(single);
        bool loaded = false;
        file.successEvent = () => loaded = true;
        loader.DownFile(single);
        // The file cached above is answered at once: its state is "Down" and successEvent is
        // raised without waiting.
        Assert.Equal(("Down", true), (file.state, loaded));
        string running = Served("g.bin"), queued = Served("h.bin");
        loader.DownFile(running);
        loader.DownFile(queued);
        // A file stopped while still waiting in the queue is left with the state "None".
        loader.StopLoadFile(queued);
        Assert.Equal("None", loader.IsLoaded(queued));

        // A texture taken out of the queue before its turn hands back the default one, and loads when asked again.
        var textures = new TextureLoader(CachePath.TexturesCacheFile);
        byte[] png = new Texture2D(3, 2).EncodeToPNG();
        string first = Served("e.png", png), second = Served("f.png", png);
        Texture2D got = null;
        // The first texture takes the loader's turn, so the second is still queued when it is
        // stopped.
        textures.DownTexture(first, t => { });
        textures.DownTexture(second, t => got = t);
        textures.StopLoadTexture(second);
        SharedApp.Until(() => got != null);
        Assert.Same(textures.defaultTex, got);
        got = null;
        textures.DownTexture(second, t => got = t);
        SharedApp.Until(() => got != null);
        Assert.Equal((3, 2), (got.width, got.height));
    }

    [Fact]
    public void A_menu_bundle_loads_with_its_main_object_and_a_scene_that_failed_loads_when_asked_again()
    {
        string url = SharedApp.Server.Url + "/files/scenes/scene1_pc.unity3d";
        var bundles = new AssetsManager();
        IsDoneEventArgs done = null;
        bundles.isDoneEvent += e => done = e;
        // DownLoadAsset runs as a coroutine on the client's shared MonoBehave object, and
        // isDoneEvent hands over the bundle when it is done.
        MonoBehave.Instance.StartCoroutine(bundles.DownLoadAsset(url, "Menu"));
        SharedApp.Until(() => done != null);
        // The menu bundle's main object is named "main". The bundle is also saved in the textures
        // cache under its file name.
        Assert.Equal("main", new ResourceWeb(done.assetBundle).Load<GameObject>().name);
        Assert.True(File.Exists(CachePath.TexturesCacheFile + "scene1_pc.unity3d"));

        // A new name on each run keeps the scene out of the cache before the first request.
        string name = Guid.NewGuid().ToString("N")[..8] + "_pc.unity3d";
        var scene = new SceneInfo { UrlPc = "http://s/scenes/" + name };
        var manager = WebLoadManage.Instance;
        // WebLoadManage.Instance is shared, so its handler is kept here and put back in finally.
        var handler = manager.LoadResEvent;
        SceneInfo loaded = null;
        try
        {
            manager.LoadResEvent = (res, s) => loaded = s;
            manager.ReceiveMessage(scene);
            Host.RunFor(0.5f);
            // Half a second after the first request, the scene has not loaded.
            Assert.Null(loaded);
            // Copying the served bundle into the cache under the scene's file name lets the second
            // request load it from there.
            File.Copy(SharedApp.Server.Store.PathOf("scenes/scene1_pc.unity3d"), CachePath.TexturesCacheFile + name);
            manager.ReceiveMessage(scene);
            SharedApp.Until(() => loaded != null);
            // LoadResEvent is raised with the same SceneInfo that was asked for.
            Assert.Same(scene, loaded);
        }
        finally { manager.LoadResEvent = handler; }
    }

    [Fact]
    public void A_tween_started_when_one_of_its_kind_finishes_plays_and_the_pointer_of_a_phone_with_no_finger_down_stays()
    {
        var tweener = Make("Chained").AddComponent<NGUITweener>();
        bool second = false;
        // The second tween starts from inside the first one's finish callback, on the same
        // tweener.
        tweener.StartTweenerPosition(UITweener.Style.Once, Vector3.zero, new Vector3(10, 0, 0), 0.2f, 0f, () =>
            tweener.StartTweenerPosition(UITweener.Style.Once, new Vector3(10, 0, 0), new Vector3(10, 20, 0), 0.2f, 0f, () => second = true));
        Frames(30);
        // Thirty frames cover both 0.2 s tweens, which end at the second tween's target.
        Assert.Equal((true, new Vector3(10, 20, 0)), (second, tweener.transform.localPosition));

        RuntimePlatform platform = Application.platform;
        try
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            // On an iPhone platform with no finger down, EDInput still reports the last pointer
            // position, 120 by 80.
            Input.SetPointer(false, new Vector3(120, 80, 0));
            Assert.Equal(new Vector2(120, 80), EDInput.MousePosition);
        }
        finally { Application.platform = platform; }
    }
}
