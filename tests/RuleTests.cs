/*
 * Checks two rules directly instead of through scene input: how Format.FormatPrefix shortens
 * numbers, and how MyController steps an object's scale through a list of targets, frame by frame,
 * under Host.Step.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Theory]
    [InlineData(999, "999")]
    [InlineData(1234, "1234")]
    [InlineData(12345, "12.34k")]
    [InlineData(1234567, "1234k")]
    public void FormatPrefixShortensLargeNumbers(long number, string text)
    {
        // Numbers up to four digits stay whole. 12345 gives 12.34k, so the fraction is cut off
        // rather than rounded. 1234567 gives 1234k with no fraction.
        Assert.Equal(text, Format.FormatPrefix(number));
    }

    [Fact]
    public void MyControllerStepsTheScaleTowardEachTargetAndEnds()
    {
        // Start resets the host before the controller is stepped.
        Start("Splash");
        var g = new GameObject("Pop");
        var controller = g.AddComponent<MyController>();
        Example.Build.Set(controller, "targetStatus", new[] {
            new TargetStatus { targetVector = new Vector3(2, 2, 1), actionVelocity = 0.5f },
            new TargetStatus { targetVector = new Vector3(1, 1, 1), actionVelocity = 0.5f } });
        Example.Build.Set(controller, "destroyOnActionEnd", true);
        controller.StartAction();
        float peak = 0, low = 9;
        // 66 frames of 1/60 s make 1.1 s.
        for (int frame = 0; frame < 66; frame++)
        {
            Host.Step(1f / 60f);
            if (g) peak = System.Math.Max(peak, g.transform.localScale.x);
            // The low value is only tracked once the peak has reached 2, so it measures the shrink
            // of the second step.
            if (g && peak >= 2f) low = System.Math.Min(low, g.transform.localScale.x);
        }
        // The second step shrinks from 2 toward 1 and never grows past the first target.
        Assert.Equal(2f, peak, 3);
        Assert.Equal(1f, low, 3);
        Assert.False(controller.GetIsActive());
        // destroyOnActionEnd has destroyed the object, so it compares equal to null.
        Assert.True(g == null);

        // With holdStartingPosition the target adds to the scale the step starts from, wherever the object stands.
        var held = new GameObject("Held");
        held.transform.localPosition = new Vector3(5, 5, 0);
        var relative = held.AddComponent<MyController>();
        Example.Build.Set(relative, "targetStatus", new[] { new TargetStatus { targetVector = new Vector3(1, 1, 1), actionVelocity = 0.5f, holdStartingPosition = true } });
        relative.StartAction();
        // 40 frames make about 0.67 s.
        for (int frame = 0; frame < 40; frame++) Host.Step(1f / 60f);
        Assert.False(relative.GetIsActive());
        Assert.Equal(new Vector3(2, 2, 1), held.transform.localScale);
    }
}
