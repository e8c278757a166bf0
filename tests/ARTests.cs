/// <summary>
/// Each case starts the built program in scene 3.AR through Game.Run, which feeds the semicolon
/// script one command per line and returns what was printed. Game.Shows splits that output on "&gt;
/// show ", so index 0 is everything before the first show and index n holds the nth show's dump.
/// Game.Line returns the first line for an object, and it equals the bare name only when nothing
/// such as "(inactive)" or a scale follows. Replies come from this Game's own copy of stubs/server:
/// Reply overwrites a file, and Offline deletes the copy.
/// </summary>
public class ARTests
{
    [Fact]
    public void OpeningFadesInAndFillsTheHeader()
    {
        using (var game = new Game())
        {
            // At 0.2 seconds img_scan is still printed at scale 0. By about 2.7 seconds imgBlack's
            // colour has alpha 00 and img_scan prints with nothing after its name.
            string output = game.Run("wait 0.2;show img_scan;wait 2.5;show ARManager", "3.AR");
            string[] shows = Game.Shows(output);
            Assert.Contains("img_scan (scale 0,0,0)", shows[1]);
            Assert.Contains("imgBlack Image(none, #FFFFFF00)", shows[2]);
            Assert.Equal("img_scan", Game.Line(shows[2], "img_scan"));
            Assert.Contains("Txt_stamina Text \"10\"", shows[2]);
            Assert.Contains("Txt_coin Text \"250000\"", shows[2]);
        }
    }

    [Fact]
    public void OfflineShowsTheInternetError()
    {
        using (var game = new Game())
        {
            // With the server folder gone, every WWW ends with "Cannot connect to destination
            // host" and no reply body.
            string output = game.Offline().Run("wait 2;show PanelInternetErr", "3.AR");
            Assert.Equal("PanelInternetErr", Game.Line(output, "PanelInternetErr"));
        }
    }

    [Theory]
    [InlineData("player", "sprite_BtPlayer_Aktif", "sprite_headerPlayer")]
    [InlineData("building", "sprite_BtBuilding_Aktif", "sprite_headerBuilding")]
    public void CardTypeSwitchesTheTabs(string type, string tab, string header)
    {
        using (var game = new Game())
        {
            // Powerup is chosen first and then the tested type, so the assertions also show that
            // the powerup tab is set back to its NonAktif sprite.
            string output = game.Run("wait 0.1;call ARManager.SetTypeScan powerup;call ARManager.SetTypeScan " + type + ";show ARManager", "3.AR");
            Assert.Contains("Image(" + tab + ")", output);
            Assert.Contains("ImgHeadertypeScan Image(" + header + ")", output);
            Assert.Contains("buttonAddPower Image(sprite_BtPower_NonAktif)", output);
            // The split count minus one counts occurrences, so exactly three images print a
            // NonAktif sprite.
            Assert.Equal(3, output.Split("NonAktif)").Length - 1);
        }
    }

    [Theory]
    [InlineData("sukses", "The code generated successfully\\nCheck your collection")]
    [InlineData("kode salah", "Sorry the code was incorrect.\\nPlease double-check the code")]
    [InlineData("sudah terdaftar", "The code has already been redeemed by someone")]
    public void RedeemingACode(string reply, string message)
    {
        using (var game = new Game())
        {
            // The overwritten reply file changes only "pesan", so all three messages come from one
            // path.
            game.Reply("dramelio/post_code/building", "{\"pesan\":\"" + reply + "\"}");
            // Submitting before typing gives the empty-code warning. The second submit's POST log
            // line is printed before the next show, which is why shows[2] holds both the warning
            // and the POST.
            string output = game.Run("wait 0.1;call ARManager.SetTypeScan building;call ARManager.Panel_inputCode true;wait 1;show panelInputCode;" +
                "call ARManager.sumbitCode;show TxtWarning_code;type inputCode QX-77;call ARManager.sumbitCode;wait 1;show TxtWarning_code;" +
                "call ARManager.Panel_inputCode false;wait 1;show panelInput", "3.AR");
            string[] shows = Game.Shows(output);
            Assert.Equal("panelInputCode", Game.Line(shows[1], "panelInputCode"));
            Assert.Contains("Text \"Code Cannot Be Empty !\"", shows[2]);
            Assert.Contains("POST http://game-server.example/dramelio/post_code/building | id_user=1 | code=QX-77", shows[2]);
            Assert.Contains("Text \"" + message + "\"", shows[3]);
            Assert.Contains("panelInput (inactive)", shows[4]);
        }
    }

    [Fact]
    public void TorchTogglesWithItsSprite()
    {
        using (var game = new Game())
        {
            // shows[0] holds the first flash call's "torch on" line, because it is printed before
            // the first show.
            string output = game.Run("wait 0.1;call ARManager.flash;show Bt_flash;call ARManager.flash;show Bt_flash", "3.AR");
            string[] shows = Game.Shows(output);
            Assert.Contains("[camera] torch on", shows[0]);
            Assert.Contains("Bt_flash Image(sprite_Flash_off)", shows[1]);
            Assert.Contains("[camera] torch off", shows[1]);
            Assert.Contains("Bt_flash Image(sprite_Flash_on)", shows[2]);
        }
    }

    [Fact]
    public void TapTriggersAutofocus()
    {
        using (var game = new Game())
        {
            // The camera stub prints every focus mode it is given, so the tap's effect shows up in
            // the output.
            string output = game.Run("wait 0.1;touch", "3.AR");
            Assert.Contains("[camera] focus FOCUS_MODE_TRIGGERAUTO", output);
        }
    }
}
