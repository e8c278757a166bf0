/// <summary>
/// Drives the 1.Registration scene: form registration, login, sign-in with an external account, and
/// the version check. Tests fill inputs with type steps and call RegisterManager methods. They
/// check the status text, popups, posted form fields, the account file in the data folder and the
/// saved preferences. game.Account sets the account that sign-in returns; without it sign-in fails.
/// </summary>
public class RegistrationTests
{
    /// <summary>
    /// A complete form whose two passwords match.
    /// </summary>
    const string Form = "type InputName bob;type InputEmail bob@example.com;type InputPassword secret;type InputConfirmPassword secret;";

    [Fact]
    public void RegisterSavesTheAccountAndShowsSuccess()
    {
        using (var game = new Game())
        {
            string output = game.Run(Form + "call RegisterManager.Submit PanelSuccess;wait 1;show", "1.Registration");
            // The register request posts name, email and password with an empty picture field.
            Assert.Contains("POST https://game-server.example/api/Post_register/post | username=bob | email=bob@example.com | passwd=secret | pic=", output);
            Assert.Equal("PanelSuccess", Game.Line(output, "PanelSuccess"));
            // The account file keeps the name and email but not the password.
            string account = File.ReadAllText(Path.Combine(game.DataDir, "account", "UA.smpn"));
            Assert.Contains("\"Username\":\"bob\",\"Email\":\"bob@example.com\"", account);
            Assert.DoesNotContain("secret", account);
            // The id_user from the register reply is saved.
            Assert.Contains("\"id_user\":\"7\"", game.Prefs());
        }
    }

    [Theory]
    [InlineData("type InputName bob;type InputEmail bob@;type InputPassword a;type InputConfirmPassword a;", "Please complete Email Address")]
    [InlineData("type InputName bob;type InputEmail bob@example.com;type InputPassword a;type InputConfirmPassword b;", "Password not match")]
    [InlineData("type InputEmail bob@example.com;type InputPassword a;type InputConfirmPassword a;", "Please insert Username")]
    [InlineData("type InputName bob;type InputEmail bob@example.com;", "Password can't Empty")]
    public void RegisterRejectsAnIncompleteForm(string form, string message)
    {
        using (var game = new Game())
        {
            // Each incomplete form fails one check, shows that message and sends no request. In
            // the first case an email ending in @ is refused even though the passwords match.
            string output = game.Run(form + "call RegisterManager.Submit PanelSuccess;wait 1;show", "1.Registration");
            Assert.Contains("Text \"" + message + "\"", Game.Line(output, "mStatusText"));
            Assert.DoesNotContain("Post_register", output);
        }
    }

    [Fact]
    public void RegisterTakenNameShowsTheSuggestions()
    {
        using (var game = new Game())
        {
            // kode 0 with a message and suggestions is the taken-name reply.
            game.Reply("api/Post_register/post", "{\"kode\":\"0\",\"pesan\":\"username sudah ada\",\"suggestion\":[\"bob12\",\"bob_7\"]}");
            string output = game.Run(Form + "call RegisterManager.Submit PanelSuccess;wait 1;show", "1.Registration");
            Assert.Equal("PanelPopup", Game.Line(output, "PanelPopup"));
            Assert.Contains("Text \"Register Failed\"", Game.Line(output, "TitlePopup"));
            // The popup joins the message, a line break and the suggestions separated by commas.
            Assert.Contains("Text \"username sudah ada\\n Suggestion name bob12,bob_7\"", Game.Line(output, "messagePopUp"));
            // No account file is written when registration fails.
            Assert.False(File.Exists(Path.Combine(game.DataDir, "account", "UA.smpn")));
        }
    }

    [Fact]
    public void RegisterWithTheServerOffShowsThePopup()
    {
        using (var game = new Game())
        {
            // With the request failing, the popup appears and the success panel stays inactive.
            string output = game.Offline().Run(Form + "call RegisterManager.Submit PanelSuccess;wait 1;show", "1.Registration");
            Assert.Equal("PanelPopup", Game.Line(output, "PanelPopup"));
            Assert.Contains("(inactive)", Game.Line(output, "PanelSuccess"));
        }
    }

    [Theory]
    [InlineData("", "{\"kode\":\"1\"}", "Please complete field.")]
    [InlineData("type InputName bob;type InputPassword x;", "{\"kode\":\"0\"}", "Wrong Username or Password")]
    [InlineData("type InputName bob;type InputPassword x;", "{\"kode\":\"2\"}", "Please verify your Email")]
    public void LoginRefusals(string form, string reply, string message)
    {
        using (var game = new Game())
        {
            // The empty form gets Please complete field. even with kode 1, which is the success
            // code in the login test. With a filled form, kode 0 means wrong credentials and kode
            // 2 an unverified email.
            game.Reply("api/Login/post", reply);
            string output = game.Run(form + "call RegisterManager.Login;wait 2;show", "1.Registration");
            // Every refusal stays on Registration.
            Assert.Contains("scene 1.Registration", output);
            Assert.Contains("Text \"" + message + "\"", Game.Line(output, "mStatusText"));
        }
    }

    [Fact]
    public void LoginLoadsTheMainMenuASecondLater()
    {
        using (var game = new Game())
        {
            game.Reply("api/Login/post", "{\"kode\":\"1\",\"id_user\":\"42\",\"how_to\":true}");
            // Dumps at 0.5 seconds and again a second later to catch the delayed scene change.
            string output = game.Run("type InputName bob;type InputPassword secret;call RegisterManager.Login;wait 0.5;show;wait 1;show", "1.Registration");
            Assert.Contains("POST https://game-server.example/api/Login/post | username=bob | passwd=secret", output);
            // The first dump ends where the last scene header starts.
            string first = output.Substring(0, output.LastIndexOf("\nscene "));
            Assert.Contains("scene 1.Registration", first);
            // While waiting, the form is hidden and the loading ball is active.
            Assert.Contains("Form (inactive)", first);
            Assert.Contains("LoadingBall\n", first.Replace("\r", ""));
            Assert.Contains("scene 2.MainMenu", output.Substring(first.Length));
            string prefs = game.Prefs();
            Assert.Contains("\"id_user\":\"42\"", prefs);
            // how_to true in the login reply is saved as HowToMenu 1, alongside isLogin 1.
            Assert.Contains("\"HowToMenu\":1", prefs);
            Assert.Contains("\"isLogin\":1", prefs);
        }
    }

    [Fact]
    public void ReturningPlayerGoesOnToTheMainMenu()
    {
        using (var game = new Game())
        {
            // Registers and logs in with the default replies, which leaves an account file and a
            // login state on this Game.
            game.Run(Form + "call RegisterManager.Submit PanelSuccess;call RegisterManager.Login;wait 3", "1.Registration");
            // The second Run names no scene; within five seconds the stored account is logged and
            // the menu is loaded.
            string output = game.Run("wait 5;show");
            Assert.Contains("Username=bob- Email=bob@example.com", output);
            Assert.Contains("scene 2.MainMenu", output);
        }
    }

    [Fact]
    public void SignInPostsTheAccountAndLogsANewOneIn()
    {
        using (var game = new Game())
        {
            game.Account = "Ana,ana@example.com";
            // After sign-in the panel is hidden, and three seconds later the full scene is dumped.
            string output = game.Run("wait 0.1;call RegisterManager.SignGoogle PanelGoogle;wait 0.1;show PanelGoogle;wait 3;show", "1.Registration");
            Assert.Contains("PanelGoogle (inactive)", output);
            // A new account is registered with its name as its password and its photo address as
            // the picture, then logged in with the same name and password.
            Assert.Contains("POST https://game-server.example/api/post_register_mail/post | username=Ana | email=ana@example.com | passwd=Ana | pic=https://accounts.example/photo/Ana.png", output);
            Assert.Contains("POST https://game-server.example/api/Login/post | username=Ana | passwd=Ana", output);
            Assert.Contains("\"Username\":\"Ana\"", File.ReadAllText(Path.Combine(game.DataDir, "account", "UA.smpn")));
            Assert.Contains("scene 2.MainMenu", output);
        }
    }

    [Fact]
    public void SignInOfAKnownAccountGoesStraightIn()
    {
        using (var game = new Game())
        {
            game.Account = "Ana,ana@example.com";
            game.Reply("api/post_register_mail/post", "{\"kode\":\"0\",\"id_user\":\"9\",\"how_to\":true}");
            string output = game.Run("wait 0.1;call RegisterManager.SignGoogle PanelGoogle;wait 4;show", "1.Registration");
            // When the mail registration already returns an id_user, no login request is sent.
            Assert.DoesNotContain("api/Login/post", output);
            Assert.Contains("scene 2.MainMenu", output);
            Assert.Contains("\"id_user\":\"9\"", game.Prefs());
        }
    }

    [Fact]
    public void SignInWithoutAnAccountFails()
    {
        using (var game = new Game())
        {
            // No game.Account is set, so sign-in has no account to return.
            string output = game.Run("wait 0.1;call RegisterManager.SignGoogle PanelGoogle;wait 1;show", "1.Registration");
            Assert.Contains("Text \"Authentication failed.\"", Game.Line(output, "mStatusText"));
            // The sign-in panel stays visible after the failure.
            Assert.Equal("PanelGoogle", Game.Line(output, "PanelGoogle"));
        }
    }

    [Fact]
    public void ItsOwnVersionCheckShowsUpdate()
    {
        using (var game = new Game())
        {
            // With version 2.0 in the reply the update panel is shown, and UpdateApp opens the
            // store page.
            game.Reply("api/get_version/android", "{\"pesan\":\"sukses\",\"version\":{\"code\":\"2.0\"}}");
            string output = game.Run("wait 1;show;call RegisterManager.UpdateApp", "1.Registration");
            Assert.Equal("UIUpdate", Game.Line(output, "UIUpdate"));
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_ID", output);
        }
    }
}
