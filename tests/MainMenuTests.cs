/// <summary>
/// Drives the 2.MainMenu scene with Game scripts of waits, key presses, calls and show steps, then
/// checks the returned text dump, the saved preferences and files in the data folder. Each test
/// builds its own Game inside a using block. Some tests call Run twice on the same Game, so the
/// second visit sees what the first left behind, such as the stored promotion image or the finished
/// guide. Requests appear in the output as their method and address, which lets tests check what
/// was or was not sent.
/// </summary>
public class MainMenuTests
{
    [Fact]
    public void EnteringShowsTheMenuTipsAndPromotion()
    {
        using (var game = new Game())
        {
            // The script waits past the start-up delay and dumps the whole scene. It waits another
            // second so the promotion's close button unlocks, then closes the promotion panel and
            // dumps it again.
            string output = game.Run("wait 2.5;show;wait 1;show CloseIklan;call MenuManager.ClosePanelIklan;show panelPopUpiklan", "2.MainMenu");
            // Cutting at the first scene header keeps only the full dump from the first bare show,
            // so checks on shown ignore log lines printed before it.
            string shown = output.Substring(output.IndexOf("\nscene "));
            // Game.Line returning just the name means the object is listed with no inactive, scale
            // or position suffix, so it is visible in its normal state.
            Assert.Equal("Panel_Stamina", Game.Line(shown, "Panel_Stamina"));
            Assert.Equal("Panel_BtnMenu", Game.Line(shown, "Panel_BtnMenu"));
            Assert.Equal("panelTipsMatch", Game.Line(shown, "panelTipsMatch"));
            Assert.Contains("App Log ::Stats True", output);
            Assert.Contains("RWB 1 1 0.5 1.5 1", output);
            // Either promotion image is accepted, so the test does not depend on which one is
            // picked.
            Assert.Matches("PopUpImage Image\\(promo[12]\\.png\\)", shown);
            // Right after entering, the close button is still locked and the loading image is only
            // partly filled.
            Assert.Contains("CloseIklan Button(locked)", shown);
            Assert.Matches("Loading Image\\(none, fill 0\\.[0-9]+\\)", shown);
            // LastIndexOf picks the dump of that show step, so the close button must be usable one
            // second later.
            Assert.Contains("CloseIklan Button Image", output.Substring(output.LastIndexOf("show CloseIklan")));
            Assert.Contains("panelPopUpiklan (inactive)", output.Substring(output.LastIndexOf("show panelPopUpiklan")));
            // The promotion image is expected to be written to the data folder, and the second run
            // relies on that.
            Assert.True(File.Exists(Path.Combine(game.DataDir, "promo1.png")));

            // Second visit on the same Game: it goes to the shop and comes back with Escape before
            // dumping the tips panel.
            string again = game.Run("wait 2;call Changescene.PindahScene 6.Shop;wait 1;key Escape;wait 2;show panelTipsMatch", "2.MainMenu");
            // No promotion image is requested on the return visit.
            Assert.DoesNotContain("GET http://game-api.example/img/iklan/", again);
            // The tips panel is expected collapsed to scale zero when the menu is entered again.
            Assert.Contains("panelTipsMatch (scale 0,0,0)", again.Substring(again.LastIndexOf("\nscene ")));
        }
    }

    [Fact]
    public void ProfileShowsEachResultUnderItsOwnLabel()
    {
        using (var game = new Game())
        {
            // After three seconds the profile requests have answered and every label has been
            // filled.
            string output = game.Run("wait 3;show APImenuManager", "2.MainMenu");
            // Each expected label pairs one value from the default server replies with its own
            // text field, so a value written to the wrong field fails here.
            foreach (string shown in new[] { "TxtUsername Text \"bob\"", "TxtLevel Text \"5\"", "TxtTotalWin Text \"12\"", "TxtTotalLose Text \"4\"",
                "TxtTotalDraw Text \"3\"", "txt_overall Text \"75\"", "txt_atk Text \"70\"", "txt_def Text \"65\"", "txt_skl Text \"72\"",
                "txt_spd Text \"68\"", "txt_str Text \"66\"", "txt_grade Text \"B\"", "txt_rate Text \"1200\"", "txt_win_home Text \"7\"",
                "txt_lose_home Text \"1\"", "txt_draw_home Text \"2\"", "txt_win_away Text \"5\"", "txt_lose_away Text \"3\"",
                "txt_draw_away Text \"1\"", "loading (inactive)", "logoUser Image(bob.png)" })
                Assert.Contains(shown, output);
            // Grade and rate from the profile reply are also kept in the saved preferences.
            string prefs = game.Prefs();
            Assert.Contains("\"grade\":\"B\"", prefs);
            Assert.Contains("\"rate\":\"1200\"", prefs);
        }
    }

    [Fact]
    public void OfflineShowsBothErrorPanels()
    {
        using (var game = new Game())
        {
            // Offline makes requests fail, so both error panels are expected to appear.
            string output = game.Offline().Run("wait 3;show APImenuManager;show erorConnection", "2.MainMenu");
            // The first Line looks only past the APImenuManager dump and the second looks at the
            // whole output, so the error panel must be visible in both places.
            Assert.Equal("panelErrConnection", Game.Line(output.Substring(output.IndexOf("show APImenuManager")), "panelErrConnection"));
            Assert.Equal("panelErrConnection", Game.Line(output, "panelErrConnection"));
            // A bare loading line ending at the newline means the loading indicator stays active
            // when requests fail.
            Assert.Contains("loading\n", output.Replace("\r", ""));
        }
    }

    [Fact]
    public void HeaderShowsStaminaAndCoin()
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 1;show APIheader", "2.MainMenu");
            Assert.Contains("TxtStamina Text \"10\"", output);
            Assert.Contains("TxtCoin Text \"250000\"", output);
        }
    }

    [Fact]
    public void InboxListsOpensAndEmpties()
    {
        using (var game = new Game())
        {
            // Loads the inbox and opens the second news item. It then closes the reader, empties
            // the inbox and dumps both panels again.
            string output = game.Run("wait 1;call APIheader.APIgetInbox;wait 1;show GridNews;call ItemNews#2.ShowNews;wait 1;show PanelNewsRead;" +
                "call ItemNewsRead.CloseNews;call APIheader.CloseAllInbox;wait 1;show PanelNewsRead;show GridNews", "2.MainMenu");
            // Each shows[n] is read as the dump of the n-th show step in the script.
            string[] shows = Game.Shows(output);
            Assert.Contains("judul Text \"Welcome\"", shows[1]);
            Assert.Contains("info Text \"The new season starts on Monday.\"", shows[1]);
            Assert.Contains("Image Image(season.png)", shows[1]);
            // The reader panel carries an ItemNewsRead component and shows the opened item's title
            // and picture.
            Assert.Contains("PanelNewsRead [ItemNewsRead]", shows[2]);
            Assert.Contains("uiJudul Text \"New season\"", shows[2]);
            Assert.Contains("IMGnews Image(season.png)", shows[2]);
            // Closing the reader collapses its scale rather than deactivating it.
            Assert.Contains("PanelNewsRead (scale 0,0,0)", shows[3]);
            // After CloseAllInbox no news items remain in the grid.
            Assert.DoesNotContain("ItemNews", shows[4]);
        }
    }

    [Fact]
    public void GuideStepsThroughAndIsNotShownAgain()
    {
        using (var game = new Game())
        {
            // Presses Next once and dumps, presses twice more and dumps. It then waits 3.1 seconds
            // for the guide to close without further input.
            string output = game.Run("wait 0.1;call HowToMainMenu.NextTutorial ButtonNext;show Panel_Howto;call HowToMainMenu.NextTutorial ButtonNext;" +
                "call HowToMainMenu.NextTutorial ButtonNext;show Panel_Howto;wait 3.1;show Panel_Howto", "2.MainMenu");
            string[] shows = Game.Shows(output);
            // After one press the second page is visible and the first is hidden.
            Assert.Equal("MenuTutorial2", Game.Line(shows[1], "MenuTutorial2"));
            Assert.Contains("MenuTutorial1 (inactive)", shows[1]);
            // On the last page the Next button is hidden.
            Assert.Contains("ButtonNext (inactive)", shows[2]);
            // Finishing the guide posts its completion to the server.
            Assert.Contains("POST http://service.example/api/post_howto/update", output);
            Assert.Contains("Panel_Howto (inactive)", shows[3]);
            // A new run on the same Game finds the guide already done, so the panel is inactive
            // from the start.
            string again = game.Run("wait 0.1;show Panel_Howto", "2.MainMenu");
            Assert.Contains("Panel_Howto (inactive)", again);
        }
    }

    [Fact]
    public void MenuControls()
    {
        using (var game = new Game())
        {
            // The W, E and Q keys each change the menu panel; the one-second waits let each change
            // finish before the dump.
            string output = game.Run("wait 3;key W;wait 1;show Panel_BtnMenu;show Img_textShop;key E;wait 1;show Panel_BtnMenu;key Q;wait 1;show Panel_BtnMenu;show Img_textShop;" +
                "call MenuManager.tampilInfoDetail true;wait 0.5;show Panel_InfoDetail;call MenuManager.tampilInfoDetail false;wait 0.5;show Panel_InfoDetail;" +
                "call MenuManager.closeTips;wait 1;show panelTipsMatch;call MenuManager.gotolinkShop", "2.MainMenu");
            string[] shows = Game.Shows(output);
            // W shrinks the panel to 0.7 and slides the shop label to -385.
            Assert.Contains("Panel_BtnMenu (scale 0.7,0.7,0.7)", shows[1]);
            Assert.Contains("Img_textShop (at -385,0)", shows[2]);
            // E scales the panel up to 1.3, and Q brings it back to normal size with the shop
            // label near the origin.
            Assert.Contains("Panel_BtnMenu (scale 1.3,1.3,1.3)", shows[3]);
            Assert.Contains("Panel_BtnMenu\n", shows[4].Replace("\r", ""));
            Assert.Contains("Img_textShop (at 1,0)", shows[5]);
            Assert.Contains("Panel_InfoDetail\n", shows[6].Replace("\r", ""));
            // Hiding the info detail and closing the tips both flatten the y scale to zero rather
            // than deactivating the panel.
            Assert.Contains("Panel_InfoDetail (scale 1,0,1)", shows[7]);
            Assert.Contains("panelTipsMatch (scale 1,0,1)", shows[8]);
            Assert.Contains("OpenURL http://www.game-site.example/shop", output);
        }
    }

    [Fact]
    public void NavigationBackKeyExitAndMusic()
    {
        using (var game = new Game())
        {
            // Goes to the match scene, returns with Escape, then asks to move to Registration.
            string output = game.Run("wait 0.1;call Changescene.PindahScene 5.Match;wait 1;show MusicPlayer;key Escape;wait 1;show MusicPlayer;" +
                "call Changescene.PindahScene 1.Registration;wait 0.5;show uiExit", "2.MainMenu");
            string[] shows = Game.Shows(output);
            Assert.Contains("scene 5.Match", shows[1]);
            // Music is paused in the match scene and playing again after returning to the menu.
            Assert.Contains("AudioSource(paused)", shows[1]);
            Assert.Contains("scene 2.MainMenu", shows[2]);
            Assert.Contains("AudioSource(playing)", shows[2]);
            Assert.Contains("scene 2.MainMenu", shows[3]);
            // Asking for Registration from the menu stays on 2.MainMenu and shows the exit prompt
            // instead.
            Assert.Contains("uiExit\n", shows[3].Replace("\r", ""));
        }
    }

    [Fact]
    public void LogOutSignsOutAndClearsThePrefs()
    {
        using (var game = new Game())
        {
            // Sets the account that the sign-in step returns.
            game.Account = "Ana,ana@example.com";
            // A kode of 0 with an id_user is the reply that lets sign-in go straight to the menu.
            game.Reply("api/post_register_mail/post", "{\"kode\":\"0\",\"id_user\":\"9\",\"how_to\":true}");
            // Starts in Registration so that a signed-in state exists before logging out from the
            // menu.
            string output = game.Run("wait 0.1;call RegisterManager.SignGoogle PanelGoogle;wait 4;show DramelioSystemSingleton;call Changescene.LogOutGame;wait 0.5;show MusicPlayer", "1.Registration");
            string[] shows = Game.Shows(output);
            Assert.Contains("scene 2.MainMenu", shows[1]);
            // The sign-in log in the singleton dump records the sign-out.
            Assert.Contains("[sign-in] signed out", shows[1]);
            Assert.Contains("scene 1.Registration", shows[2]);
            // Logging out clears every saved preference, leaving an empty JSON object.
            Assert.Equal("{}", game.Prefs());
        }
    }
}
