using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, in the classes that the build added.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SaveDataManagerReadsBackWhatItAndPlayerPrefsWrote()
    {
        Start("Play");
        var save = SaveDataManager.Instance;
        Assert.Equal(5, save.GetInt("missing", 5));
        Assert.True(save.GetBool("missingBool", true));
        save.SetInt("useJaanSe", 0);
        Assert.False(save.GetBool("useJaanSe", true));
        save.SetBool("isReviewed", true);
        Assert.Equal(1, PlayerPrefs.GetInt("isReviewed", 0));
        save.SetInt("lastPlayDay_0", 42);
        Start("Play");
        Assert.Equal(42, PlayerPrefs.GetInt("lastPlayDay_0", 0));
        Assert.True(SaveDataManager.Instance.GetBool("isReviewed", false));
    }

    [Fact]
    public void GridNeverHandsOutACellTwiceAndIsNullWhenFull()
    {
        Start("Uma");
        Run("wait 0.1");
        var field = UmaManager.Instance;
        var seen = new System.Collections.Generic.HashSet<(int, int)>();
        Point cell;
        while ((cell = field.GetCreateGridPosition()) != null) Assert.True(seen.Add((cell.x, cell.y)));
        Assert.Equal(30, seen.Count);
        field.DestroyCapsule(new Point(2, 3));
        cell = field.GetCreateGridPosition();
        Assert.Equal((2, 3), (cell.x, cell.y));
        Assert.Null(field.GetCreateGridPosition());
    }

    [Theory]
    [InlineData(0, "0")]
    [InlineData(999, "999")]
    [InlineData(1234, "1234")]
    [InlineData(12345, "12.34k")]
    [InlineData(123456, "123.4k")]
    [InlineData(1234567, "1234k")]
    [InlineData(12345678, "12.34M")]
    public void FormatPrefixShortensLargeNumbers(long number, string text)
    {
        Assert.Equal(text, Format.FormatPrefix(number));
    }

    [Fact]
    public void MyControllerStepsTheScaleTowardEachTargetAndEnds()
    {
        Start("Splash");
        var g = new GameObject("Pop");
        var controller = g.AddComponent<MyController>();
        Example.Build.Set(controller, "targetStatus", new[] {
            new TargetStatus { targetVector = new Vector3(2, 2, 1), actionVelocity = 0.5f },
            new TargetStatus { targetVector = new Vector3(1, 1, 1), actionVelocity = 0.5f } });
        Example.Build.Set(controller, "destroyOnActionEnd", true);
        controller.StartAction();
        float peak = 0, low = 9;
        for (int frame = 0; frame < 66; frame++)
        {
            Host.Step(1f / 60f);
            if (g) peak = System.Math.Max(peak, g.transform.localScale.x);
            if (g && peak >= 2f) low = System.Math.Min(low, g.transform.localScale.x);
        }
        // The second step shrinks from 2 toward 1 and never grows past the first target.
        Assert.Equal(2f, peak, 3);
        Assert.Equal(1f, low, 3);
        Assert.False(controller.GetIsActive());
        Assert.True(g == null);
    }
}
