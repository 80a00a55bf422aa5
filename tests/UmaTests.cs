/*
 * Plays through the creature scene by tapping, pressing and waiting. It checks the saved
 * PlayerPrefs values, the texts and sounds that Run reports, and the objects the scene makes and
 * removes. StartUma saves the given keys before the scene loads, so each test can begin with a
 * chosen capsule stock, level or experience. CapsulesOnField reads the fieldCapsule keys, which
 * lets the capsule tests see throws land, get eaten and come back on the next start. The longer
 * tests poll with half-second waits until a fanfare line appears instead of waiting a fixed time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the creature part (scene Uma), through the example's input.</summary>
public class UmaTests : GameTest
{
    /// <summary>
    /// Values are saved before Start so the scene can read them as it loads; with no arguments the
    /// scene starts from whatever is already saved.
    /// </summary>
    void StartUma(params (string key, int value)[] saved)
    {
        foreach (var (key, value) in saved) Save(key, value);
        Start("Uma");
    }

    /// <summary>
    /// Counts cells saved as 1 over a 5 by 6 grid (x 0 to 4, y 0 to 5, 30 cells in all); a cell
    /// with any other value is not counted.
    /// </summary>
    static int CapsulesOnField() => Enumerable.Range(0, 5).Sum(x => Enumerable.Range(0, 6).Count(y => PlayerPrefs.GetInt($"fieldCapsule_{x}_{y}") == 1));

    [Fact]
    public void ThrowTakesACapsuleFromTheStockOrSaysThereIsNone()
    {
        StartUma(("hasCapsuleQty", 1));
        // After 1.1 s the stock has gone from 1 to 0 and exactly one field cell is set.
        var lines = Run("tap ThrowButton", "wait 1.1");
        Assert.Contains("CapsuleQtyText: 0", lines);
        Assert.Equal(0, PlayerPrefs.GetInt("hasCapsuleQty", -1));
        Assert.Equal(1, CapsulesOnField());
        Assert.NotNull(GameObject.Find("ThrowCapsule(Clone)"));
        // With the stock at 0, a second throw shows the no-capsule message instead; that text is
        // fully opaque at first and faded to 0 a second later.
        Assert.Contains("Text: カプセルがありません", Run("tap ThrowButton", "wait 0.3"));
        Assert.Equal(1f, Find<TMPro.TextMeshProUGUI>("ThrowButton/Text").color.a);
        Run("wait 1");
        Assert.Equal(0f, Find<TMPro.TextMeshProUGUI>("ThrowButton/Text").color.a);

        // With every field cell taken, the capsule thrown is removed instead of landing.
        for (int i = 0; i < 30; i++) Save($"fieldCapsule_{i / 6}_{i % 6}", 1);
        StartUma(("hasCapsuleQty", 1));
        Assert.Contains("CapsuleQtyText: 0", Run("tap ThrowButton", "wait 1.1"));
        // The stock still drops to 0, but the count stays at 30, so no cell was added.
        Assert.Equal(30, CapsulesOnField());
    }

    [Fact]
    public void CreatureWalksToACapsuleAndEatsIt()
    {
        StartUma(("hasCapsuleQty", 1));
        var lines = Run("tap ThrowButton", "wait 25");
        Assert.Contains("sound: se_eat", lines);
        Assert.Contains("NumbersEffect(Clone): +1exp", lines);
        Assert.Equal(1, PlayerPrefs.GetInt("eatCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("umaExp"));
        Assert.Equal(0, CapsulesOnField());
        Assert.Null(GameObject.Find("ThrowCapsule(Clone)"));
        // One eat adds 1 to eatCount and to umaExp, clears the cell and leaves the level slider at
        // 1/3.
        Assert.Equal(1f / 3f, Find<Slider>("UmaLvSlider").value, 3);
    }

    [Fact]
    public void EnoughExpEvolvesTheCreatureAndOpensTheBook()
    {
        StartUma(("hasCapsuleQty", 6), ("umaExp", 2));
        Run("tap ThrowButton");
        // Starting from 2 exp, the loop stops as soon as the fanfare line appears, or after 60
        // half-second waits (30 s).
        for (int i = 0; i < 60 && !Lines.Contains("sound: se_fanfare"); i++) Run("wait 0.5");
        Assert.NotNull(GameObject.Find("LvUP(Clone)"));
        Assert.Contains("UmaLvText: 2", Run("wait 3"));
        Assert.Null(GameObject.Find("LvUP(Clone)"));
        float pulse = 0;
        // Over 120 frames of 1/60 s, two seconds in all, the largest NewImage scale seen should be
        // 1.05, the peak of its pulse.
        for (int frame = 0; frame < 120; frame++, Host.Step(1f / 60f)) pulse = System.Math.Max(pulse, GameObject.Find("NewImage").transform.localScale.x);
        Assert.Equal(1.05f, pulse, 2);
        Assert.Equal(2, PlayerPrefs.GetInt("umaLv"));
        Assert.Equal("Uma_Lv2_00000", Find<SpriteRenderer>("Uma").sprite.name);
        Assert.Equal("2/4", Find<TMPro.TextMeshProUGUI>("PageText").text);
        Assert.Equal(1f, Find<Image>("NewImage").color.a);
        Assert.Equal(Vector3.zero, GameObject.Find("BookMenu").transform.localPosition);
        // While the book opened by the level-up is shown, EatLockFlag is set and a thrown capsule
        // is not eaten; after the book is closed it is eaten.
        Assert.True(UmaManager.Instance.EatLockFlag);
        Assert.DoesNotContain("sound: se_eat", Run("tap ThrowButton", "wait 20"));
        Assert.Contains("sound: se_eat", Run("tap CloseBookButton", "wait 20"));

        // The next level-up's popup fades from full opacity again.
        Run("tap ThrowButton", "tap ThrowButton", "tap ThrowButton", "tap ThrowButton");
        // Stops once Lines holds two fanfare lines, or after 200 half-second waits (100 s).
        for (int i = 0; i < 200 && Lines.Count(l => l == "sound: se_fanfare") < 2; i++) Run("wait 0.5");
        // Right at the second level-up the popup's alpha is 1 again, and 1.5 s later it is partway
        // through its fade.
        Assert.Equal(1f, Find<SpriteRenderer>("LvUP(Clone)").material.color.a);
        Run("wait 1.5");
        Assert.InRange(Find<SpriteRenderer>("LvUP(Clone)").material.color.a, 0.1f, 0.9f);
    }

    [Fact]
    public void AtTheTopLevelTheMaxDialogShowsAndItEatsNoMore()
    {
        // Starting at level 3 with 7 exp and two capsules, eating reaches level 4 and the MAX
        // dialog text is reported.
        StartUma(("hasCapsuleQty", 2), ("umaLv", 3), ("umaExp", 7));
        Assert.Contains("MessageText: おめでとうございます!!\n進化LvがMAXになりました。\n次回アップデートまでカプセルをためてお待ちください。", Run("tap ThrowButton", "wait 30"));
        Assert.Equal(4, PlayerPrefs.GetInt("umaLv"));
        // After the dialog and the book are closed, a further throw is not eaten at level 4.
        Assert.DoesNotContain("sound: se_eat", Run("tap OkButton", "tap CloseBookButton", "tap ThrowButton", "wait 20"));
    }

    [Fact]
    public void BookTurnsPagesWithWrapAroundAndShowsWhatIsReached()
    {
        StartUma(("umaLv", 2));
        // At level 2, page 1 shows a white image at scale 0.6; Back from page 1 wraps to 4/4,
        // whose image is scaled to zero.
        Run("tap BookButton", "wait 1");
        var image = Find<Image>("UmaImage");
        Assert.Equal("1/4", Find<TMPro.TextMeshProUGUI>("PageText").text);
        Assert.Equal(Color.white, image.color);
        Assert.Equal(0.6f, image.transform.localScale.x);
        Run("tap BackButton");
        Assert.Equal("4/4", Find<TMPro.TextMeshProUGUI>("PageText").text);
        Assert.Equal(Vector3.zero, image.transform.localScale);
        // A tap and then a hold of just over a second on Forward end on 3/4; at level 2 that
        // page's image is black, its note is the placeholder and its animation plays no eat sound.
        Run("tap ForwardButton", "press ForwardButton", "wait 1.05", "release ForwardButton");
        Assert.Equal("3/4", Find<TMPro.TextMeshProUGUI>("PageText").text);
        Assert.Equal(Color.black, image.color);
        Assert.Equal("？？？？？？", Find<TMPro.TextMeshProUGUI>("BookNoteText").text);
        Assert.Equal(1f, image.transform.localScale.x);
        Assert.DoesNotContain("sound: se_eat", Run("tap AnimationButton", "wait 2"));
        // Back on page 2, the note text shows, and the animation plays the eat sound three times
        // with the level 2 sprite.
        Run("tap BackButton");
        Assert.Equal("すこし大きくなったウマ。よく跳ねる。", Find<TMPro.TextMeshProUGUI>("BookNoteText").text);
        Assert.Equal(3, Run("tap AnimationButton", "wait 2").Count(l => l == "sound: se_eat"));
        Assert.Equal("Uma_Lv2_00000", image.sprite.name);
    }

    [Fact]
    public void CapsulesLeftOnTheFieldComeBackAtTheNextStart()
    {
        StartUma(("hasCapsuleQty", 1));
        Run("tap ThrowButton", "wait 1.1");
        // Single finds the one saved cell, and cell / 6 and cell % 6 turn the index back into the
        // x and y of its key, e.g. 13 gives Point(2, 1).
        var cell = Enumerable.Range(0, 30).Single(i => PlayerPrefs.GetInt($"fieldCapsule_{i / 6}_{i % 6}") == 1);
        // The landing point is read from the running manager before the restart, for comparison
        // with where the restored capsule appears.
        var place = UmaManager.Instance.GetCreatePosition(new Point(cell / 6, cell % 6));
        // Restarting without saving again keeps the field keys, so the capsule comes back at the
        // same spot and can still be eaten.
        Start("Uma");
        Run("wait 0.1");
        Assert.Equal((Vector3)place, GameObject.Find("ThrowCapsule(Clone)").transform.position);
        Assert.Contains("sound: se_eat", Run("wait 25"));
        Assert.Equal(0, CapsulesOnField());
    }

    [Fact]
    public void SitoRunsEveryFiveMinutesAndATapDuringARunGivesFifteen()
    {
        StartUma(("hasCapsuleQty", 1));
        // A tap at the start plays no se_ban; 1 + 299 s bring the clock to five minutes, and of
        // the two taps that follow only one gives 15 capsules (1 + 15 = 16) and plays se_ban.
        Assert.DoesNotContain("sound: se_ban", Run("tap Sito", "wait 1"));
        Run("wait 299");
        var lines = Run("tap Sito", "wait 1", "tap Sito", "wait 1");
        Assert.Contains("CapsuleQtyText: 16", lines);
        Assert.Contains("NumbersEffect(Clone): +15c", lines);
        Assert.Equal(1, lines.Count(l => l == "sound: se_ban"));
        Assert.Equal(16, PlayerPrefs.GetInt("hasCapsuleQty"));
    }

    [Fact]
    public void GiantCrossesAndShakesTheFieldBackToItsPlace()
    {
        StartUma();
        // At 140 s the giant is between x = 590 and 600; at 141.7 s the field is off the origin,
        // by 142.2 s it is back at zero, and at 170.7 s the giant is at x = -600.
        Run("wait 140");
        var giant = GameObject.Find("Giant").transform;
        Assert.InRange(giant.localPosition.x, 590f, 600f);
        Run("wait 1.7");
        Assert.NotEqual(Vector3.zero, GameObject.Find("Field").transform.position);
        Run("wait 0.5");
        Assert.Equal(Vector3.zero, GameObject.Find("Field").transform.position);
        Run("wait 28.5");
        Assert.Equal(-600f, giant.localPosition.x, 0);
    }

    [Fact]
    public void LowerOnScreenDrawsInFrontAndSettingsOpenHere()
    {
        StartUma();
        Run("wait 0.1");
        // GroundItem1 gets the highest sorting order and GroundItem3 the lowest.
        Assert.True(Find<SpriteRenderer>("GroundItem1").sortingOrder > Find<SpriteRenderer>("GroundItem2").sortingOrder);
        Assert.True(Find<SpriteRenderer>("GroundItem2").sortingOrder > Find<SpriteRenderer>("GroundItem3").sortingOrder);
        // Within a second of the tap, the settings menu slides to its local origin in this scene.
        Run("tap SettingButton", "wait 1");
        Assert.Equal(Vector3.zero, GameObject.Find("SettingMenu").transform.localPosition);
    }
}
