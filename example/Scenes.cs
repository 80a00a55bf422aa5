using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scenes, built in code from what the scripts Find by name or path and the fields they use,
    /// wired as the scene files would wire them.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These keys are the names that Host.LoadScene and the scene buttons use.
            Host.Scenes["Splash"] = Splash;
            Host.Scenes["Select"] = Select;
            Host.Scenes["Play"] = Play;
            Host.Scenes["Uma"] = Uma;
            Host.Scenes["Tweens"] = Tweens;
        }

        /// <summary>
        /// Shared by Play and Uma. Select builds only the save manager.
        /// </summary>
        static void Managers()
        {
            World("SaveDataManager").Add<SaveDataManager>();
            World("AudioManager").Add<AudioManager>();
            World("SpritesManager").Add<SpritesManager>();
        }

        public static void Splash()
        {
            World("Splash").Add<Splash>();
            MainCamera();
        }

        public static void Select()
        {
            World("SaveDataManager").Add<SaveDataManager>();
            MainCamera();
            // The camera exists so lookups by name succeed. It is disabled so it renders nothing
            // on its own.
            World("DialogCamera").Add<Camera>().enabled = false;
            var canvas = Ui("DialogCanvas", null, 640, 1136);
            canvas.Add<GraphicRaycaster>();
            // Zero alpha leaves the background fully see-through.
            Picture("Background", canvas.transform).color = new Color(0, 0, 0, 0);
            var dialog = Ui("Dialog", canvas.transform, 560, 800);
            Label("Title", dialog.transform, "利用規約");
            Label("Terms", dialog.transform, "本アプリをご利用いただく前に利用規約をお読みください。");
            var terms = World("TermsOfService").Add<TermsOfService>();
            var buttons = Ui("Buttons", dialog.transform);
            // The same button both calls Ok on click and is handed to the component as okButton.
            terms.Set("okButton", Button("OkButton", buttons.transform, terms.Ok));
        }

        /// <summary>The dialog that MyDialog finds by name (and MyAD shares its camera and background).</summary>
        static MyDialog Dialog()
        {
            World("DialogCamera").Add<Camera>().enabled = false;
            var canvas = Ui("DialogCanvas", null, 640, 1136);
            canvas.Add<GraphicRaycaster>();
            Picture("Background", canvas.transform);
            // The Select dialog is 560 by 800; this one is 560 by 400.
            var dialog = Ui("Dialog", canvas.transform, 560, 400);
            Label("MessageText", Ui("MessageField", dialog.transform).transform);
            var myDialog = World("MyDialog").Add<MyDialog>();
            var buttons = Ui("Buttons", dialog.transform);
            // The layout group places OK and Cancel side by side.
            buttons.Add<HorizontalLayoutGroup>();
            Button("OkButton", buttons.transform, myDialog.Ok);
            Button("CancelButton", buttons.transform, myDialog.Cancel);
            return myDialog;
        }

        /// <summary>The settings panel; its parent's parent gives the height it hides above.</summary>
        static SettingMenu Settings(Transform canvas)
        {
            // The frame sits between the menu and the canvas, so the canvas is the menu's parent's
            // parent.
            var frame = Ui("SettingFrame", canvas, 640, 1136);
            var menu = Ui("SettingMenu", frame.transform, 600, 900).Add<SettingMenu>();
            Button("CloseSettingButton", menu.transform, menu.Close);
            return menu;
        }

        static void ButtonAnimation(GameObject button)
        {
            var anim = button.Add<ButtonAnimation>().Set("playOnStart", true);
            button.Trigger(down: anim.PointerDown, up: anim.PointerUp);
        }

        public static void Play()
        {
            Managers();
            var prefabs = Prefabs();
            var camera = MainCamera();
            camera.Add<CameraAspect>();
            var capture = camera.Add<ScreenCapture>();

            var canvas = Ui("Canvas", null, 640, 1136).transform;
            var myDialog = Dialog();
            var bgm = World("MyBgmManager").Add<MyBgmManager>();
            // There are three slots, one for each BGM setting value from 0 to 2. The slot that
            // goes with OFF holds no clip.
            bgm.Set("bgmSound", new[] { new AudioClip { name = "bgm_1" }, new AudioClip { name = "bgm_2" }, null });

            var gm = World("GameManager").Add<GameManager>();
            gm.gameObject.Add<AdfurikunMastor>();
            Ui("LvSlider", canvas).Add<Slider>();
            Label("LvText", canvas);
            Label("HasQtyText", canvas);
            var smoke = Picture("Smoke", canvas, null, 640, 1136);
            // Full-screen and fully transparent at start.
            smoke.color = new Color(0, 0, 0, 0);

            var rarity = Ui("RarityMessage", canvas).Add<RarityMessage>();
            rarity.Set("rarityImage", rarity.gameObject.Add<Image>());
            // This fills message_CRare to message_SRare. The same four rarity names give
            // base_CRare to base_SRare below.
            foreach (var r in new[] { "CRare", "BRare", "ARare", "SRare" }) rarity.Set("message_" + r, Art("message_" + r));
            World("ConfettiParticle", canvas).Add<ParticleSystem>();
            Picture("NewPop", canvas, Art("new_pop")).gameObject.Add<ZoomAnimation>();

            // Prefabs of the capsule, its info view and its "New!" effect.
            var info = InfoView(Ui("InfoView", prefabs, 500, 300));
            var newEffect = Picture("NewEffect", prefabs, Art("new_effect")).gameObject;
            // At time 0, an event calls SetLifeTime with 1.5.
            newEffect.Add<Animator>().Set("events", new[] { new AnimationEvent { time = 0f, functionName = "SetLifeTime", floatParameter = 1.5f } });
            newEffect.Add<MyAnimation>();
            newEffect.Add<MyDestroyOnActionEnd>();
            var capsule = Capsule(prefabs, info, newEffect);

            // The collection, its grid and its zoom view.
            var collection = Ui("Collection", canvas, 640, 1136).Add<CollectionManager>();
            var collectionCamera = World("CollectionCamera").Add<Camera>();
            collectionCamera.enabled = false;
            var grid = Ui("Grid", collection.transform, 600, 900).Add<AddCollectionItem>();
            // The item is built under the prefab root; the grid clones it once per entry.
            grid.Set("collectionItem", CollectionItem(Ui("CollectionItem", prefabs, 180, 180)));
            Button("CloseCollectionButton", collection.transform, collection.Close);
            var zoom = ZoomView(collection.transform, myDialog);
            collection.Set("collectionCamera", collectionCamera).Set("addCollectionItem", grid).Set("zoomView", zoom);

            // Six device pages in a scroll that snaps to a page.
            var scroll = Ui("ScrollView", canvas, 640, 800).Add<ScrollRectSnap>();
            // Six pages of 640 each make the content 3840 wide.
            var content = Ui("Content", scroll.transform, 640 * 6, 800);
            content.Add<HorizontalLayoutGroup>();
            scroll.Set("content", content.transform);
            for (int i = 0; i < 6; i++)
            {
                var device = Device(i, content.transform, capsule, grid);
                // Only the first device carries ForbiddenOne.
                if (i == 0) device.gameObject.Add<ForbiddenOne>().Set("device", device).Set("myDialog", myDialog);
                // Page i starts at x 640·i, so page 5 is at 3200.
                device.transform.localPosition = new Vector3(640 * i, 0, 0);
            }

            var settings = Settings(canvas);
            var jaan = Ui("JaanSeButton", settings.transform, 200, 60);
            var jaanButton = jaan.Add<OnOffButton>().Set("image", jaan.Add<Image>()).Set("text", UiText("JaanSeText", jaan.transform)).Set("saveKey", "useJaanSe");
            ((OnOffButton.OnClick)Get(jaanButton, "onClickMethod")).AddListener(Call<bool>(gm, "set_UseJaanSe"));
            jaan.Add<Button>().onClick.AddListener(jaanButton.ChangeValue);
            var bgmButtonObject = Ui("BgmButton", settings.transform, 200, 60);
            var bgmButton = bgmButtonObject.Add<IntButton>().Set("text", UiText("BgmText", bgmButtonObject.transform)).Set("saveKey", "bgmIndex")
                .Set("items", new[] { new SettingItem { text = "BGM 1", value = 0 }, new SettingItem { text = "BGM 2", value = 1 }, new SettingItem { text = "OFF", value = 2 } });
            ((IntButton.OnClick)Get(bgmButton, "onClickMethod")).AddListener(Call<int>(bgm, "PlayBgmSound"));
            bgmButtonObject.Add<Button>().onClick.AddListener(bgmButton.ChangeValue);

            var mainTweet = TweetButton("TweetButton", canvas, capture);
            var collectionTweet = TweetButton("CollectionTweetButton", collection.transform, capture);
            gm.Set("scrollRectSnap", scroll).Set("settingMenu", settings).Set("myDialog", myDialog).Set("smoke", smoke)
              .Set("mainTweetButton", mainTweet).Set("collectionTweetButton", collectionTweet);
            // These are the four base sprites, one per rarity, each built 64 by 80.
            foreach (var r in new[] { "CRare", "BRare", "ARare", "SRare" }) gm.Set("base_" + r, Art("base_" + r, 64, 80));

            MyAD(canvas);
            var collectionButton = Button("CollectionButton", canvas, null);
            // The CollectionButton component must exist before its OnClick can be added as a
            // listener.
            collectionButton.GetComponent<Button>().onClick.AddListener(collectionButton.Add<CollectionButton>().OnClick);
            ButtonAnimation(collectionButton);
            ButtonAnimation(Button("SettingButton", canvas, gm.ShowSettingMenu));
            var store = Button("AppStoreButton", canvas, null);
            store.GetComponent<Button>().onClick.AddListener(store.Add<ShowAppStore>().OnClick);
            SceneButton("UmaSceneButton", canvas, "Uma");
        }

        static InfoView InfoView(GameObject g)
        {
            var view = g.Add<InfoView>();
            foreach (var f in new[] { "name", "phonetic", "note", "qty" })
                view.Set(f + "Text", UiText(char.ToUpper(f[0]) + f.Substring(1) + "Text", g.transform));
            return view;
        }

        static RectTransform Capsule(Transform prefabs, InfoView info, GameObject newEffect)
        {
            var g = Ui("Capsule", prefabs, 150, 150);
            var capsule = g.Add<Capsule>();
            g.Add<Button>().onClick.AddListener(capsule.OnClick);
            foreach (var part in new[] { "upperBack", "upperFront", "bottomBack", "bottomFront" })
                capsule.Set(part, Picture(char.ToUpper(part[0]) + part.Substring(1), g.transform, Art("capsule_" + part)));
            capsule.Set("itemImage", Picture("ItemImage", g.transform, null, 100, 100));
            var baseImage = Picture("BaseImage", g.transform, null, 100, 100);
            capsule.Set("baseImage", baseImage).Set("baseAspect", baseImage.gameObject.Add<BaseAspect>().Set("image", baseImage));
            // Both sprite arrays are built from this one list, so index i is the same colour in
            // each.
            string[] colours = { "red", "blue", "green", "yellow" };
            capsule.Set("bottomBackSprites", colours.Select(c => Art("capsule_back_" + c)).ToArray());
            capsule.Set("bottomFrontSprites", colours.Select(c => Art("capsule_front_" + c)).ToArray());
            var light = Picture("TurnLight", g.transform, Art("turn_light"), 400, 400);
            capsule.Set("turnLight", light.gameObject.Add<TurnLight>().Set("image", light));
            capsule.Set("lightParticle", World("LightParticle", g.transform).Add<ParticleSystem>());
            capsule.Set("newEffect", newEffect).Set("infoViewObject", info.transform);
            // The cast throws unless Ui gave the object a RectTransform.
            return (RectTransform)g.transform;
        }

        static CollectionItem CollectionItem(GameObject g)
        {
            var item = g.Add<CollectionItem>();
            // AddCollectionItem fetches this component on every clone to attach its zoom click, so
            // each item must carry one.
            g.Add<ClickHandler>();
            var baseImage = Picture("BaseImage", g.transform);
            item.Set("baseImage", baseImage).Set("baseAspect", baseImage.gameObject.Add<BaseAspect>().Set("image", baseImage));
            item.Set("itemImage", Picture("ItemImage", g.transform));
            item.Set("newImage", Picture("NewImage", g.transform, Art("new")));
            item.Set("starImage", Picture("StarImage", g.transform, Art("star")));
            return item;
        }

        static ZoomView ZoomView(Transform parent, MyDialog myDialog)
        {
            var g = Ui("ZoomView", parent, 640, 1136);
            var zoom = g.Add<ZoomView>();
            // The zoom item reuses the grid's item layout, so it has the same child names and
            // fields.
            var item = CollectionItem(Ui("ZoomItem", g.transform, 400, 400));
            var change = Ui("ImageChangeButton", g.transform, 120, 60);
            var changeButton = change.Add<ImageChangeButton>().Set("image", change.Add<Image>()).Set("onReplica", Art("replica"))
                .Set("onOriginal", Art("original")).Set("myDialog", myDialog).Set("collectionItem", item);
            change.Add<Button>().onClick.AddListener(changeButton.OnClick);
            zoom.Set("smokeImage", Picture("ZoomSmoke", g.transform, null, 640, 1136)).Set("collectionItem", item).Set("imageChangeButton", changeButton)
                .Set("infoView", InfoView(Ui("ZoomInfo", g.transform, 500, 300)))
                .Set("rightButton", Button("RightButton", g.transform, zoom.OnClickRightButton))
                .Set("leftButton", Button("LeftButton", g.transform, zoom.OnClickLeftButton));
            Button("CloseZoomButton", g.transform, zoom.Close);
            return zoom;
        }

        static Device Device(int index, Transform content, RectTransform capsule, AddCollectionItem grid)
        {
            // The pages are named Device0 to Device5.
            var page = Ui("Device" + index, content, 640, 800);
            page.Add<LayoutElement>();
            page.Add<WidthFitParent>();
            var device = page.Add<Device>();
            Label("Info", Ui("Body", page.transform, 640, 800).transform);
            var door = Picture("Door", page.transform, Art("door")).rectTransform;
            var inner = Ui("Inner", page.transform);
            var subCanvas = Ui("SubCanvas", page.transform, 640, 800);
            var fever = Picture("FeverPop", page.transform, Art("fever_pop")).gameObject.Add<ZoomAnimation>();

            var handleObject = Ui("Handle", page.transform);
            var handle = handleObject.Add<Handle>();
            var handleImage = handleObject.Add<Image>();
            handleImage.sprite = Art("handle");
            var button = handleObject.Add<Button>();
            button.onClick.AddListener(handle.OnClick);
            // The handle answers both a click and a drag.
            handleObject.Trigger(drag: handle.OnDrag);
            handle.Set("button", button).Set("device", device).Set("image", handleImage).Set("goldHandle", Art("handle_gold")).Set("pushHandle", Art("handle_push"));

            // Unity's Resources.Load returns null when no asset named Device0 to Device5 exists.
            device.Set("capsuleData", Resources.Load<TextAsset>("Device" + index)).Set("capsuleObject", capsule).Set("inner", (RectTransform)inner.transform)
                .Set("subCanvas", subCanvas).Set("door", door).Set("handle", (RectTransform)handleObject.transform).Set("addCollectionItem", grid)
                .Set("deviceIndex", index).Set("feverPop", fever);
            return device;
        }

        static TweetButton TweetButton(string name, Transform parent, ScreenCapture capture)
        {
            var g = Ui(name, parent, 120, 60);
            g.Add<Image>();
            g.Add<Button>();
            return g.Add<TweetButton>().Set("screenCapture", capture).Set("playOnShow", false);
        }

        static void MyAD(Transform canvas)
        {
            var g = Ui("MyAD", canvas, 560, 400);
            var ad = g.Add<MyAD>();
            Label("AdMessage", g.transform, "こちらのアプリもおすすめです！");
            Button("AdOkButton", g.transform, ad.Ok);
            Button("AdCancelButton", g.transform, ad.Cancel);
        }
    }
}
