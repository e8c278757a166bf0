/// <summary>
/// Each case runs the default start scene against the get_version/android reply. A matching version
/// moves on to 1.Registration, and a different one stays on 0.CheckVersion with UIUpdate visible.
/// With no server, noInternet shows, and ClickRetry asks for the version again.
/// </summary>
public class CheckVersionTests
{
    [Fact]
    public void SameVersionGoesOnToRegistration()
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 2;show");
            Assert.Contains("scene 1.Registration", output);
        }
    }

    [Fact]
    public void OtherVersionKeepsTheUpdateScreen()
    {
        using (var game = new Game())
        {
            // A reported code of 9.9 differs from the "1.0.0" that mVersion shows, so the update
            // screen stays.
            game.Reply("dramelio/get_version/android", "{\"pesan\":\"sukses\",\"version\":{\"code\":\"9.9\"}}");
            string output = game.Run("wait 2;show;call CheckVersion.ClickUpdate");
            Assert.Contains("scene 0.CheckVersion", output);
            Assert.DoesNotContain("(inactive)", Game.Line(output, "UIUpdate"));
            Assert.Contains("Text \"1.0.0\"", Game.Line(output, "mVersion"));
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.dramelio", output);
        }
    }

    [Fact]
    public void NoServerShowsNoInternetAndRetryAsksAgain()
    {
        using (var game = new Game())
        {
            string output = game.Offline().Run("wait 2;show;call CheckVersion.ClickRetry;wait 2");
            Assert.Equal("noInternet", Game.Line(output, "noInternet"));
            // Two GET log lines: one at start and one after ClickRetry.
            Assert.Equal(2, output.Split("GET http://game-server.example/dramelio/get_version/android").Length - 1);
        }
    }
}
