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
            evolve.Add<Animator>().Set("events", new[] { new AnimationEvent { time = 1.2f, functionName = "ExitAnimation" } });
            evolve.Add<MyDestroyOnActionEnd>();
            var lvUp = World("LvUP", prefabs);
            lvUp.Add<SpriteRenderer>().sprite = Art("lv_up");
            lvUp.Add<LvUP>();
            uma.Set("evolveEffectObject", evolve).Set("lvUpPopup", lvUp);

            var field = World("Field");
            field.Add<ShakeManager>();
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
            throwCapsule.Add<ThrowCapsule>().Set("sprites", new[] { Art("capsule_red"), Art("capsule_blue"), Art("capsule_green") });
            var numbers = Ui("NumbersEffect", prefabs);
            numbers.Add<TMPro.TextMeshProUGUI>();
            numbers.Add<NumbersEffect>();
            var throwPoint = World("ThrowPoint");
            throwPoint.transform.position = new Vector3(0, -10, 0);
            World("UmaManager").Add<UmaManager>().Set("throwCapsule", throwCapsule.GetComponent<ThrowCapsule>()).Set("numbersEffect", numbers.GetComponent<NumbersEffect>())
                .Set("throwPosition", throwPoint.transform).Set("hasCapsuleQtyText", Label("CapsuleQtyText", canvas)).Set("lvText", Label("UmaLvText", canvas))
                .Set("completeRateText", Label("CompleteRateText", canvas)).Set("lvSlider", Ui("UmaLvSlider", canvas).Add<Slider>());

            var throwButton = Ui("ThrowButton", canvas, 200, 80);
            throwButton.Add<Image>();
            Label("Text", throwButton.transform, "なげる");
            throwButton.Add<Button>().onClick.AddListener(throwButton.Add<ThrowButton>().OnClick);

            var bookObject = Ui("BookMenu", canvas, 600, 900);
            bookObject.transform.localPosition = new Vector3(0, -600, 0);
            var book = bookObject.Add<Book>();
            var menu = bookObject.Add<Menu>();
            Picture("UmaImage", bookObject.transform, null, 256, 256);
            Label("NameText", bookObject.transform);
            Label("BookNoteText", bookObject.transform);
            Label("PageText", bookObject.transform);
            Picture("NewImage", bookObject.transform, Art("new")).gameObject.Add<NewImage>();
            Ui("ForwardButton", bookObject.transform).Trigger(down: () => book.IsActiveForward = true, up: () => book.IsActiveForward = false);
            Ui("BackButton", bookObject.transform).Trigger(down: () => book.IsActiveBack = true, up: () => book.IsActiveBack = false);
            Button("AnimationButton", bookObject.transform, book.StartAnimation);
            var close = Button("CloseBookButton", bookObject.transform, book.Close);
            close.GetComponent<Button>().onClick.AddListener(menu.Close);
            Button("BookButton", canvas, menu.Show);

            var sito = World("Sito");
            sito.transform.position = new Vector3(0, -4, 0);
            sito.Add<SpriteRenderer>();
            sito.Add<Sito>().Set("runSprites", new[] { Art("sito_run1"), Art("sito_run2") }).Set("desSprites", new[] { Art("sito_hit1"), Art("sito_hit2"), Art("sito_hit3") });
            var sitoScript = sito.GetComponent<Sito>();
            sito.Add<ClickHandler>().AddClickHandler(touched => sitoScript.OnTouched());

            var giant = Ui("Giant", canvas, 300, 600);
            giant.Add<Image>();
            giant.Add<Giant>().Set("shakeManager", field.GetComponent<ShakeManager>()).Set("sprites", Enumerable.Range(1, 4).Select(i => Art("giant" + i)).ToArray());

            var settings = Settings(canvas);
            Button("SettingButton", canvas, settings.Show);
            SceneButton("PlaySceneButton", canvas, "Play");
        }

        public static void Samples() { }
    }
}
