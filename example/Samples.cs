using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The creature part: the field, the creature, the book, Sito and the giant.</summary>
        public static void Uma()
        {
            Managers();
            MainCamera();
            var prefabs = Prefabs();
            var canvas = Ui("Canvas", null, 640, 1136).transform;
            Dialog();

            // The creature comes before UmaManager so that its Start has run when the field first shows it.
            var umaObject = World("Uma");
            var uma = umaObject.Add<SpriteRenderer>().gameObject.Add<global::Uma>();
            var evolve = World("EvolveEffect", prefabs);
            // At 1.2 s into the animation, an event calls ExitAnimation.
            evolve.Add<Animator>().Set("events", new[] { new AnimationEvent { time = 1.2f, functionName = "ExitAnimation" } });
            evolve.Add<MyDestroyOnActionEnd>();
            var lvUp = World("LvUP", prefabs);
            lvUp.Add<SpriteRenderer>().sprite = Art("lv_up");
            lvUp.Add<LvUP>();
            // The evolve effect and the level-up popup sit under the prefab root and are handed to
            // the creature as templates.
            uma.Set("evolveEffectObject", evolve).Set("lvUpPopup", lvUp);

            var field = World("Field");
            field.Add<ShakeManager>();
            // Three ground items, one per entry. Cell i sits at x = -3 + 3i, so the positions are
            // (-3, -6), (0, 0) and (3, 3.5).
            float[] groundY = { -6f, 0f, 3.5f };
            for (int i = 0; i < groundY.Length; i++)
            {
                var ground = World("GroundItem" + (i + 1), field.transform);
                ground.transform.localPosition = new Vector3(-3 + 3 * i, groundY[i], 0);
                ground.Add<SpriteRenderer>().sprite = Art("ground_item");
                ground.Add<GroundItem>();
            }

            var throwCapsule = World("ThrowCapsule", prefabs);
            throwCapsule.Add<SpriteRenderer>();
            // The order of the sprites is red, blue, green.
            throwCapsule.Add<ThrowCapsule>().Set("sprites", new[] { Art("capsule_red"), Art("capsule_blue"), Art("capsule_green") });
            var numbers = Ui("NumbersEffect", prefabs);
            numbers.Add<TMPro.TextMeshProUGUI>();
            numbers.Add<NumbersEffect>();
            var throwPoint = World("ThrowPoint");
            // UmaManager.Throw starts every new capsule here. With fieldSize 10 by 13 centred at y
            // -1.5, the field spans y -8 to 4.5, so -10 lies below it.
            throwPoint.transform.position = new Vector3(0, -10, 0);
            World("UmaManager").Add<UmaManager>().Set("throwCapsule", throwCapsule.GetComponent<ThrowCapsule>()).Set("numbersEffect", numbers.GetComponent<NumbersEffect>())
                .Set("throwPosition", throwPoint.transform).Set("hasCapsuleQtyText", Label("CapsuleQtyText", canvas)).Set("lvText", Label("UmaLvText", canvas))
                .Set("completeRateText", Label("CompleteRateText", canvas)).Set("lvSlider", Ui("UmaLvSlider", canvas).Add<Slider>());

            var throwButton = Ui("ThrowButton", canvas, 200, 80);
            throwButton.Add<Image>();
            Label("Text", throwButton.transform, "なげる");
            // The ThrowButton component is added first, then its OnClick is hooked to the Button.
            throwButton.Add<Button>().onClick.AddListener(throwButton.Add<ThrowButton>().OnClick);

            var bookObject = Ui("BookMenu", canvas, 600, 900);
            // The book starts 600 units down, below the centre of the canvas.
            bookObject.transform.localPosition = new Vector3(0, -600, 0);
            var book = bookObject.Add<Book>();
            var menu = bookObject.Add<Menu>();
            Picture("UmaImage", bookObject.transform, null, 256, 256);
            Label("NameText", bookObject.transform);
            Label("BookNoteText", bookObject.transform);
            Label("PageText", bookObject.transform);
            Picture("NewImage", bookObject.transform, Art("new")).gameObject.Add<NewImage>();
            // The flags stay true only between down and up. The "press" and "release" commands
            // drive them separately.
            Ui("ForwardButton", bookObject.transform).Trigger(down: () => book.IsActiveForward = true, up: () => book.IsActiveForward = false);
            Ui("BackButton", bookObject.transform).Trigger(down: () => book.IsActiveBack = true, up: () => book.IsActiveBack = false);
            Button("AnimationButton", bookObject.transform, book.StartAnimation);
            var close = Button("CloseBookButton", bookObject.transform, book.Close);
            // A second listener on the same button closes the menu as well as the book.
            close.GetComponent<Button>().onClick.AddListener(menu.Close);
            Button("BookButton", canvas, menu.Show);

            var sito = World("Sito");
            sito.transform.position = new Vector3(0, -4, 0);
            sito.Add<SpriteRenderer>();
            sito.Add<Sito>().Set("runSprites", new[] { Art("sito_run1"), Art("sito_run2") }).Set("desSprites", new[] { Art("sito_hit1"), Art("sito_hit2"), Art("sito_hit3") });
            var sitoScript = sito.GetComponent<Sito>();
            // Sito reacts only through ClickHandler, so a tap on it reaches OnTouched.
            sito.Add<ClickHandler>().AddClickHandler(touched => sitoScript.OnTouched());

            var giant = Ui("Giant", canvas, 300, 600);
            giant.Add<Image>();
            // Range(1, 4) yields 1 to 4, giving the sprites giant1 to giant4.
            giant.Add<Giant>().Set("shakeManager", field.GetComponent<ShakeManager>()).Set("sprites", Enumerable.Range(1, 4).Select(i => Art("giant" + i)).ToArray());

            var settings = Settings(canvas);
            Button("SettingButton", canvas, settings.Show);
            SceneButton("PlaySceneButton", canvas, "Play");
            Extras(canvas, umaObject);
        }

        /// <summary>The field's other pieces: a camera that follows the creature, a sprite button, a popping
        /// marker, a sparkle effect, the weather, a backdrop and an editor guide removed at start.</summary>
        static void Extras(Transform canvas, GameObject umaObject)
        {
            // The tag must match the camera's targetTag below, or the follow camera has no target.
            umaObject.tag = "Player";
            var follow = World("FollowCamera");
            follow.transform.position = new Vector3(0, 0, -10);
            follow.Add<Camera>();
            follow.Add<CameraFollow>().Set("targetTag", "Player").Set("freezePosition_Y", true);

            var spriteButton = World("SpriteButton");
            spriteButton.transform.position = new Vector3(4, -9, 0);
            spriteButton.Add<SpriteRenderer>();
            spriteButton.Add<MyButton>().Set("normalSprite", Art("sprite_button")).Set("pressedSprite", Art("sprite_button_pressed"))
                .Set("audioClip", new AudioClip { name = "se_button" });

            var pop = World("Pop");
            pop.transform.position = new Vector3(-4, 5, 0);
            pop.Add<SpriteRenderer>().sprite = Art("pop");
            // The marker waits 0.5 s, then cycles through the two targets for as long as it runs.
            pop.Add<MyController>().Set("startOnAwake", true).Set("startWaitTime", 0.5f).Set("loop", true).Set("targetStatus", new[] {
                new TargetStatus { targetVector = new Vector3(1.2f, 1.2f, 1), actionVelocity = 0.3f, waitTime = 0.2f },
                new TargetStatus { targetVector = new Vector3(0, 0, 1), actionVelocity = 0.3f, waitTime = 0.5f } });

            var sparkle = World("Sparkle");
            sparkle.Add<SpriteRenderer>().sprite = Art("sparkle");
            sparkle.Add<Animator>().Set("events", new[] { new AnimationEvent { time = 1f, functionName = "DisableAnimation" } });
            var sparkleAnimation = sparkle.Add<MyAnimation>();
            Button("SparkleButton", canvas, sparkleAnimation.EnableAnimation);

            var cloud = Ui("RainCloud", canvas, 400, 150);
            cloud.transform.localPosition = new Vector3(0, 200, 0);
            cloud.Add<Image>().sprite = Art("rain_cloud");
            var rain = cloud.Add<RainCloud>();
            Button("RainButton", canvas, () => rain.Show(3.4f));
            Button("SunButton", canvas, rain.Hide);

            // The object name matches the component's spelling.
            var flash = Picture("FrashLight", canvas, Art("flash"), 400, 400).gameObject.Add<FrashLight>();
            Button("FlashButton", canvas, () => flash.IsActive = true);

            var backdrop = World("Backdrop");
            backdrop.Add<SpriteRenderer>().sprite = Art("backdrop");
            // Order -100 in the Background layer.
            backdrop.Add<SortingLayer>().Set("layerName", "Background").Set("orderInLayer", -100);

            World("EditorGuide");
            // EditorGuide is created just above, so MyDestroyOnAwake has an object of that name to
            // remove.
            World("DestroyOnAwake").Add<MyDestroyOnAwake>().Set("objectNames", new[] { "EditorGuide", "" });
        }

        /// <summary>The three tween samples.</summary>
        public static void Tweens()
        {
            MainCamera();
            var basics = World("Basics").Add<Basics>();
            basics.cubeA = World("CubeA").transform;
            basics.cubeB = World("CubeB").transform;
            // CubeA stays at the origin and CubeB starts 2 units to its right.
            basics.cubeB.position = new Vector3(2, 0, 0);
            World("Sequences").Add<Sequences>().target = World("Cube").transform;
            // This scene builds its own canvas and has no managers.
            var rect = Ui("TweenRect", Ui("Canvas", null, 640, 1136).transform);
            rect.Add<TweenTest>();
        }
    }
}
