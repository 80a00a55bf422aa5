/*
 * Drives the gacha scenes the way a player would: each test saves starting PlayerPrefs, starts a
 * scene, types tap, drag and wait commands, then checks the printed lines, scene objects and saved
 * values. The GameTest helpers chain the steps of a play: Turn drops a capsule, Open takes and
 * opens it, OpenCapsule also closes it, and Draw does all of them. Outcomes that rest on random
 * draws or on queued dialogs are reached by loops with a fixed number of tries, which fail the
 * test rather than run forever. DrawAdCapsule and Dismiss hold those loops.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

/// <summary>The jobs of the gacha part (scenes Splash, Select, Play), through the example's input.</summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Looks the device up by its scene name, so Device(1) reads the component on Device1.
    /// </summary>
    static Device Device(int index) => Find<Device>("Device" + index);

    [Fact]
    public void StartUpShowsTheTermsOnceThenGoesStraightToPlay()
    {
        Start("Splash");
        // The move to Select must not have come by 2.9 s but must have by 5.1 s, so the scene
        // change falls inside that window.
        Assert.DoesNotContain("scene: Select", Run("wait 2.9"));
        Assert.Contains("scene: Select", Run("wait 1.2", "wait 1"));
        // On a first start, the terms dialog has fully scaled in.
        Assert.Equal(Vector3.one, GameObject.Find("Dialog").transform.localScale);
        var lines = Run("tap OkButton", "wait 3");
        Assert.Contains("scene: Play", lines);
        // Start keeps the saved data, so the terms accepted above are remembered, and Select goes
        // on to Play without asking again.
        Start("Select");
        Assert.Contains("scene: Play", Run("wait 3"));
    }

    [Fact]
    public void DrawRevealsTheItemAndCountsThePlay()
    {
        StartPlay();
        var lines = Draw();
        // Reads lastOutputIndex by reflection to learn which item the random draw gave, so the
        // checks below hold whichever item it was.
        var item = Device(0).GetItem(Field<int>(Device(0), "lastOutputIndex"));
        Assert.Contains("NameText: " + item.Name, lines);
        Assert.Contains("QtyText: 所持数：  1", lines);
        Assert.Contains("sound: se_fanfare", lines);
        // The play count is padded to five digits.
        Assert.Contains("Info: ガチャ数 00001回  収集率   2% ", lines);
        Assert.Contains("HasQtyText: 1", lines);
        Assert.Equal(1, PlayerPrefs.GetInt("totalPlayCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("haveQty_0_" + item.ItemIndex));
        // Closing the capsule in OpenCapsule destroys its clone.
        Assert.Null(GameObject.Find("Capsule(Clone)"));
    }

    [Fact]
    public void TenthPlayRaisesTheLevelAndEveryTenthShowsAnInterstitial()
    {
        StartPlay(("totalPlayCount", 9));
        // Nine saved plays put the level slider at 0.9, nine tenths of the way to level 2.
        Assert.Equal(0.9f, Find<Slider>("LvSlider").value, 3);
        // Ten direct calls are made before the draw, so that the call made during the draw is the
        // one that prints the ad line asserted below.
        for (int i = 0; i < 10; i++) GameManager.Instance.ShowInterstitial();
        var lines = Draw();
        Assert.Contains("MessageText: ガチャレベルが2になりました！\nハンドルを少し早く回せるようになりました。", lines);
        Assert.Contains("LvText: 2", lines);
        Assert.Contains("ad: video interstitial", lines);
        // At the new level the slider starts again from 0.
        Assert.Equal(0f, Find<Slider>("LvSlider").value);
    }

    [Fact]
    public void FirstDrawOfTheDayIsAFeverWithNoCItem()
    {
        StartPlay();
        // The wait lets the scene show the gold handle and the fever pop.
        Run("wait 1");
        Assert.Equal("handle_gold", Find<Image>("Device0/Handle").sprite.name);
        Assert.Equal(Vector3.one, GameObject.Find("Device0/FeverPop").transform.localScale);
        Draw();
        // A single fever draw checks one case of the no-C-item rule.
        Assert.NotEqual(RarityType.CRare, Device(0).GetItem(Field<int>(Device(0), "lastOutputIndex")).Rarity);
        Assert.Equal("handle", Find<Image>("Device0/Handle").sprite.name);
        // A restart keeps the saved data, so the day's fever has been used and the handle stays
        // plain.
        Start("Play");
        Run("wait 1");
        Assert.False(Device(0).IsFeverMode);
        Assert.Equal("handle", Find<Image>("Device0/Handle").sprite.name);
    }

    // Draws on the device until a draw is an ad capsule (the ad wait is let run out first), and opens it.
    System.Collections.Generic.List<string> DrawAdCapsule()
    {
        // Allows up to 30 plays for an ad capsule to come up.
        for (int i = 0; i < 30; i++)
        {
            // Sets the device's ad wait to zero by reflection before each turn, so the wait
            // doesn't hold an ad capsule back.
            Build.Set(Device(0), "unityAdWait", 0);
            Turn();
            // Turn leaves the capsule unopened, so its adFlag can be read before deciding what to
            // do with it.
            if (Field<bool>(GameObject.Find("Capsule(Clone)").GetComponent<Capsule>(), "adFlag"))
                return [.. Open(), .. Run("wait 2.5")];
            OpenCapsule();
            // Closes any dialogs the play raised, such as a level-up or a rule message, so the
            // next turn isn't blocked by them.
            Dismiss();
        }
        throw new Xunit.Sdk.XunitException("no ad capsule");
    }

    // Closes the dialogs that are showing or queued, with Cancel where there is one.
    void Dismiss()
    {
        while (MyDialog.Instance.IsActive()) Run(GameObject.Find("CancelButton") != null ? "tap CancelButton" : "tap OkButton", "wait 1");
    }

    [Fact]
    public void AdCapsuleOffersAVideoThatGivesTenPushes()
    {
        // With the review already saved, the ad capsule is expected to offer the video. The review
        // test below starts without that key.
        StartPlay(("isReviewed", 1));
        Assert.Contains("MessageText: おめでとうございます！\n今なら動画を見ている間にハンドルを魔改造できます！\n動画をみますか？", DrawAdCapsule());
        Run("tap OkButton", "wait 1");
        Assert.Equal("handle_push", Find<Image>("Device0/Handle").sprite.name);
        // One tap on the altered handle draws a capsule and uses one of the ten pushes: 10 − 1 =
        // 9.
        Run("tap Device0/Handle", "wait 1.5");
        Assert.Equal(9, Device(0).PushLife);
        Assert.NotNull(GameObject.Find("Capsule(Clone)"));
        OpenCapsule();
        // Nine more pushes bring the count to 0, and the fever ends with them.
        for (int i = 0; i < 9; i++) { Run("tap Device0/Handle", "wait 1.5"); OpenCapsule(); }
        Assert.Equal(0, Device(0).PushLife);
        Assert.False(Device(0).IsFeverMode);
        Run("wait 1");
        Assert.Equal("handle", Find<Image>("Device0/Handle").sprite.name);
    }

    [Fact]
    public void CancellingTheVideoOfferGivesNothing()
    {
        StartPlay(("isReviewed", 1));
        DrawAdCapsule();
        Run("tap CancelButton", "wait 1");
        Assert.Equal(0, Device(0).PushLife);
        // Turning the offer down also takes the capsule away.
        Assert.False(GameManager.Instance.IsShowCapsule);
    }

    [Fact]
    public void AdCapsuleMayAskForAReviewThatOpensTheStoreAndStartsFever()
    {
        StartPlay();
        string ask = "MessageText: いつもありがとうございます！\n宜しければ無限ガチャのレビューをお願いします！！";
        // A review request is not certain on each ad capsule, so up to ten ad capsules are tried.
        for (int i = 0; i < 10 && !Lines.Contains(ask); i++)
        {
            Dismiss();
            // Puts reviewCount at 16 before each try. The test expects that, from this count, an
            // ad capsule may ask for a review instead of offering the video.
            Build.Set(Device(0), "reviewCount", 16);
            DrawAdCapsule();
        }
        Assert.Contains(ask, Lines);
        // Accepting opens the store page, saves isReviewed and starts a fever.
        Assert.Contains("url: https://play.google.com/store/apps/details?id=ANDROID_APP_ID_MUGENGACHA&hl=ja", Run("tap OkButton", "wait 1"));
        Assert.True(SaveDataManager.Instance.GetBool("isReviewed", false));
        Assert.True(Device(0).IsFeverMode);
        Assert.Equal("handle_gold", Find<Image>("Device0/Handle").sprite.name);
    }

    [Fact]
    public void CollectionShowsTheDevicesItemsInRowsOfThree()
    {
        // Saves 10 copies of item 0 (already seen) and 1 copy of item 1 (not yet seen). Item 2 is
        // not owned.
        StartPlay(("haveQty_0_0", 10), ("haveQty_0_1", 1), ("isFirstLook_0_0", 0));
        Run("tap CollectionButton", "wait 1.2");
        var grid = GameObject.Find("Grid").transform;
        // Device 0 gives 36 cells.
        Assert.Equal(36, grid.childCount);
        // CollectionItem1 is item 0: its star shows with ten owned, and its New badge is hidden
        // because the item has been seen.
        Assert.Equal(1f, Find<Image>("CollectionItem1/StarImage").color.a);
        Assert.Equal(0f, Find<Image>("CollectionItem1/NewImage").transform.localScale.x);
        // Item 1 has its New badge at scale 0.3 and no star with only one owned.
        Assert.Equal(0.3f, Find<Image>("CollectionItem2/NewImage").transform.localScale.x, 3);
        Assert.Equal(0f, Find<Image>("CollectionItem2/StarImage").color.a);
        Assert.Equal("Device0_Item2", Find<Image>("CollectionItem2/ItemImage").sprite.name);
        // The art of the unowned item is fully transparent.
        Assert.Equal(0f, Find<Image>("CollectionItem3/ItemImage").color.a);
        // The panel slides in to local y 0 and out to 1136, and closing it shows an interstitial.
        Assert.Equal(Vector3.zero, GameObject.Find("Collection").transform.localPosition);
        Assert.Contains("ad: interstitial", Run("tap CloseCollectionButton", "wait 1"));
        Assert.Equal(1136f, GameObject.Find("Collection").transform.localPosition.y);
    }

    [Fact]
    public void ZoomShowsAnOwnedItemStepsAndSwapsItsArt()
    {
        // Saves items 0, 1 and 3 as owned. Item 2, the third cell, is not owned.
        StartPlay(("haveQty_0_0", 10), ("haveQty_0_1", 3), ("haveQty_0_3", 2));
        Run("tap CollectionButton", "wait 1.2");
        // Tapping an unowned cell prints nothing.
        Assert.Empty(Run("tap CollectionItem3"));
        var lines = Run("tap CollectionItem4", "wait 1");
        Assert.Contains("NameText: どうぶつ4", lines);
        Assert.Equal(0f, Find<Image>("CollectionItem4/NewImage").transform.localScale.x);
        // Viewing the item clears its first-look flag. The default of 1 would show that the key is
        // missing.
        Assert.Equal(0, PlayerPrefs.GetInt("isFirstLook_0_3", 1));
        // Left from item 3 skips the unowned item 2 and lands on item 1.
        Assert.Contains("NameText: どうぶつ2", Run("tap LeftButton", "wait 1"));
        // With only 3 owned, the art switch is refused with a message.
        Assert.Contains("MessageText: コレクションが10個以上タブったら原画がみられるよ！", Run("tap ImageChangeButton", "wait 1"));
        Run("tap OkButton", "wait 1");
        // Item 0 has ten owned, so its art switches and the choice is saved.
        Assert.Contains("NameText: どうぶつ1", Run("tap LeftButton", "wait 1"));
        Assert.Equal("Device0_Item1", Find<Image>("ZoomItem/ItemImage").sprite.name);
        Run("tap ImageChangeButton", "wait 0.2");
        Assert.Equal("Device0_Item1_Before", Find<Image>("ZoomItem/ItemImage").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("showOriginalSprite_0_0"));
        // Closed while the item still scales in, it ends at scale 0.
        Assert.Contains("NameText: どうぶつ2", Run("tap RightButton", "wait 0.3"));
        Run("tap CloseZoomButton", "wait 1");
        Assert.Equal(0f, Find<Image>("ZoomSmoke").color.a);
        // After closing, the smoke is transparent and the item is at scale 0.
        Assert.Equal(Vector3.zero, GameObject.Find("ZoomItem").transform.localScale);
    }

    [Fact]
    public void DialogsQueueAndCallBackOnceAfterHalfASecond()
    {
        StartPlay();
        var results = new System.Collections.Generic.List<bool>();
        MyDialog.Instance.Show("first", results.Add, DialogType.OK_CANCEL);
        // The second dialog waits behind the first, which takes the callback.
        MyDialog.Instance.Show("second");
        Assert.Equal("first", Find<TMPro.TextMeshProUGUI>("MessageText").text);
        // A tap 0.3 s after showing is ignored, so no result arrives yet.
        Run("wait 0.3", "tap OkButton");
        Assert.Empty(results);
        // At 0.5 s the first tap is taken and the second tap is ignored, so the callback runs once
        // with true.
        Run("wait 0.2", "tap OkButton", "tap OkButton");
        Assert.Equal(new[] { true }, results);
        Assert.Contains("MessageText: second", Run("wait 1"));
        // The queued dialog is OK-only and has no Cancel button.
        Assert.Null(GameObject.Find("CancelButton"));
        Run("wait 0.5", "tap OkButton", "wait 1");
        Assert.False(MyDialog.Instance.IsActive());
    }

    [Fact]
    public void RulesShowTheirMessages()
    {
        // Device 1 has three items: a first draw in fever takes its B item and completes it.
        StartPlay(("horizontalCurrentPage", 1), ("haveQty_1_0", 9), ("haveQty_1_1", 1), ("totalPlayCount", 40));
        // A single fever draw on Device1 should complete it. The message quotes the 40 saved
        // plays.
        var lines = Draw("Device1");
        Assert.Contains("MessageText: この台の全アイテムを手に入れました！！\nタダでガチャを40 回まわせたよ！ってことは。。。1万2000円くらい節約したって事！？", lines);
        string tenth = "MessageText: おめでとうございます！\nこのアイテムは記念すべき１０個目です！\nコレクションで原画が見られるようになりました！！";
        // Keeps drawing on Device1, up to ten times, until the tenth-copy message appears.
        for (int i = 0; i < 10 && !Lines.Contains(tenth); i++) { Dismiss(); Draw("Device1"); }
        // Item 0 goes from its saved 9 copies to 10.
        Assert.Equal(10, Device(1).GetItem(0).HaveQty);
        Assert.Contains(tenth, Lines);
    }

    [Fact]
    public void SealedItemIsReleasedWhenEveryWatchedItemOutnumbersIt()
    {
        StartPlay(("haveQty_0_30", 1), ("haveQty_0_31", 1), ("haveQty_0_32", 1), ("haveQty_0_33", 2), ("haveQty_0_34", 1));
        // The watched items 30 to 34 are all owned and the sealed item 35 is not, so a single draw
        // releases it.
        Assert.Contains("MessageText: 全てのアイテムが揃いました！封印されしものが解放されます！！！", Draw());
        var lines = Run("wait 0.5", "tap OkButton", "wait 1.5");
        lines.AddRange(OpenCapsule());
        // The next capsule holds item 35, named どうぶつ36.
        Assert.Contains("NameText: どうぶつ36", lines);
        Assert.Equal(1, PlayerPrefs.GetInt("haveQty_0_35"));
    }

    [Fact]
    public void EveryEleventhDrawOnPageFiveOpensTheHouseAd()
    {
        StartPlay(("horizontalCurrentPage", 5));
        // Ten draws on page five leave the house ad closed. The eleventh draw opens it.
        for (int i = 0; i < 10; i++) { Draw("Device5"); Dismiss(); }
        Assert.Equal(Vector3.zero, GameObject.Find("MyAD").transform.localScale);
        Draw("Device5");
        Assert.Equal(Vector3.one, GameObject.Find("MyAD").transform.localScale);
        // Tapping the ad's OK button opens its store page and scales the ad back to zero.
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.example.app&hl=ja", Run("wait 0.5", "tap AdOkButton", "wait 1"));
        Assert.Equal(Vector3.zero, GameObject.Find("MyAD").transform.localScale);
        // Closed, it no longer takes the taps meant for the screen below.
        Assert.False(Find<GraphicRaycaster>("DialogCanvas").enabled);
    }

    [Fact]
    public void TweetButtonSharesAScreenCaptureAfterAReveal()
    {
        StartPlay(("totalPlayCount", 44));
        Turn();
        Open();
        // The wait lets the reveal finish, 4 s after opening, which brings up the tweet button.
        Run("wait 4");
        Assert.Equal(Vector3.one, GameObject.Find("TweetButton").transform.localScale);
        var lines = Run("tap TweetButton", "wait 0.1");
        var file = System.IO.Path.Combine(Application.temporaryCachePath, "ScreenCapture.png");
        Assert.True(System.IO.File.Exists(file));
        // The shared text quotes the 44 saved plays. The figure in it is 300 per play, the same
        // rate as the 40 plays above.
        Assert.Contains(lines, l => l.StartsWith("share: タダでガチャを44 回まわせたよ！ってことは。。。1万3200円くらい節約したって事！？ Android: https://app.example/android iOS: https://app.example/ios image: " + file));
        // Taking the capsule away hides the button again.
        Run("tap Capsule(Clone)", "wait 1");
        Assert.Equal(Vector3.zero, GameObject.Find("TweetButton").transform.localScale);
    }

    [Fact]
    public void SettingsSlideInAndRememberTheFanfareAndMusic()
    {
        StartPlay();
        Run("tap SettingButton", "wait 1");
        // When open, the settings menu sits at local y 0.
        Assert.Equal(Vector3.zero, GameObject.Find("SettingMenu").transform.localPosition);
        Assert.Contains("JaanSeText: OFF", Run("tap JaanSeButton"));
        Assert.False(GameManager.Instance.UseJaanSe);
        // The first tap starts the music and the second tap stops it.
        Assert.Contains("music: bgm_2", Run("tap BgmButton"));
        Assert.Contains("music stopped", Run("tap BgmButton"));
        // The track that played before the silence plays again when asked for.
        MyBgmManager.Instance.PlayBgmSound(1);
        Assert.Equal("music: bgm_2", Lines.Last());
        Run("tap CloseSettingButton", "wait 1");
        Assert.Equal(1136f, GameObject.Find("SettingMenu").transform.localPosition.y);
        // After a restart, both the fanfare and music settings are read back from the saved data.
        Start("Play");
        Run("wait 0.1");
        Assert.False(GameManager.Instance.UseJaanSe);
        Assert.Equal("OFF", Find<Text>("BgmText").text);
        Turn();
        Run("tap SettingButton", "wait 1");
        // With a capsule out after the turn, the settings button leaves the menu closed.
        Assert.Equal(1136f, GameObject.Find("SettingMenu").transform.localPosition.y);
    }

    [Fact]
    public void PageScrollChoosesTheDeviceAndIsRememberedAfterAPlay()
    {
        // Saves items 0 and 2 of device 2 as owned, but not item 1.
        StartPlay(("haveQty_2_0", 1), ("haveQty_2_2", 1));
        // Each left drag moves one page. Two pages leave Content at −1280, which is 640 per page.
        Run("drag ScrollView -400 0 0.3", "wait 0.5", "drag ScrollView -400 0 0.3", "wait 0.5");
        Assert.Equal(2, GameManager.Instance.SelectDeviceIndex);
        Assert.Equal(-1280f, GameObject.Find("Content").transform.localPosition.x, 1);
        Run("tap CollectionButton", "wait 1.2");
        Assert.Equal(6, GameObject.Find("Grid").transform.childCount);
        // Right from item 0 skips the unowned item 1 and lands on item 2.
        Assert.Contains("NameText: おかし3", Run("tap CollectionItem1", "wait 1", "tap RightButton", "wait 1"));
        Run("tap CloseZoomButton", "tap CloseCollectionButton", "wait 1");
        var lines = Draw("Device2");
        // The play counter starts at 1 for this first play.
        Assert.Contains(lines, l => l.StartsWith("Info: ガチャ数 00001回"));
        Assert.StartsWith("NameText: おかし", lines.First(l => l.StartsWith("NameText")));
        Start("Play");
        Run("wait 0.1");
        // The chosen page is kept across a restart.
        Assert.Equal(2, GameManager.Instance.SelectDeviceIndex);
    }

    [Fact]
    public void StoreButtonOpensTheStoreAndSceneButtonsGoBetweenScenes()
    {
        StartPlay();
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.sampledev.uma&hl=ja", Run("tap AppStoreButton"));
        // Each scene button loads its scene after a short transition.
        Assert.Contains("scene: Uma", Run("tap UmaSceneButton", "wait 1.2"));
        Assert.Contains("scene: Play", Run("wait 1", "tap PlaySceneButton", "wait 1.2"));
    }
}
