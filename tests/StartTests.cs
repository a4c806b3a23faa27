/*
 * Checks startup: the logo alpha stays untouched for the first 4.9 seconds, then reaches 0 before
 * the Menu scene loads, without exceptions.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheLogoFadesAfterFourSecondsAndTheMenuLoadsAfterIt()
    {
        Assert.DoesNotContain("[Alpha LogoLabel]", Run.Host("wait 4.9\n"));
        string output = Run.Host(Run.Menu);
        Assert.Contains("[Alpha LogoLabel] 0", output);
        Assert.True(output.IndexOf("[Scene] Menu") > output.IndexOf("[Alpha LogoLabel] 0"));
        Assert.DoesNotContain("[Exception]", output);
    }
}
