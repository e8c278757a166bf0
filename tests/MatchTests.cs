/// <summary>
/// Drives the 5.Match scene: choosing friendly and league matches, playing them on the client or on
/// the server, the result and reward panels, the three-win counter, the leaderboard pages and the
/// offline error. Replies come from the default server files unless a test overrides one with
/// game.Reply. Some tests seed PlayerPrefs.json before running to set the win counter or the user
/// id. The League script is the shared opening for the league tests. Its waits let the scene load
/// before the call and let the request answer after it.
/// </summary>
public class MatchTests
{
    /// <summary>
    /// Tests append their own steps after this prefix's final one-second wait.
    /// </summary>
    const string League = "wait 2.5;call MatchManager.LeagueMatch;wait 1;";

    [Fact]
    public void EnteringShowsTheUserThenTheChoosePanel()
    {
        using (var game = new Game())
        {
            // The get_user reply gives grade C and rating 1210, which differ from the saved B and
            // 1200, so the test can tell which source fills each field.
            game.Reply("dramelio/get_user/get", "{\"pesan\":\"sukses\",\"user\":{\"username\":\"bob\",\"stamina\":\"10\",\"coin\":\"250000\",\"rate\":\"1210\",\"grade\":\"C\"}}");
            string output = game.Run("wait 0.3;show panelChooseMatch;wait 1.5;show _MatchManager", "5.Match");
            string[] shows = Game.Shows(output);
            // At 0.3 seconds the choose panel is still collapsed; after another 1.5 seconds it is
            // visible.
            Assert.Contains("panelChooseMatch (scale 0,0,0)", shows[1]);
            Assert.Equal("panelChooseMatch", Game.Line(shows[2], "panelChooseMatch"));
            // The saved preferences keep B and 1200, while the texts below show C and 1210 from
            // the reply.
            Assert.Contains("\"grade\":\"B\",\"rate\":\"1200\"", game.Prefs());
            Assert.Contains("TxtStamina Text \"10\"", shows[2]);
            Assert.Contains("TxtCoin Text \"250000\"", shows[2]);
            Assert.Contains("TxtGradeLeague Text \"C\"", shows[2]);
            Assert.Contains("TxtRating Text \"Your Rating 1210\"", shows[2]);
        }
    }

    [Fact]
    public void FriendlyMatch()
    {
        using (var game = new Game())
        {
            // The first FriendlyMatch call has an empty name and must only warn. The second comes
            // after typing a name and sends the request.
            string output = game.Run("wait 1;call MatchManager.FriendlyMatch;show TxtWarning_FriendlyMatch;type IFFriendUsername rival;call MatchManager.FriendlyMatch;wait 1;show _MatchManager", "5.Match");
            string[] shows = Game.Shows(output);
            Assert.Contains("Text \"Username Cannot Be Empty\"", shows[1]);
            // The friendly request posts the user id and the typed opponent name as form fields.
            Assert.Contains("POST http://game-server.example/dramelio/post_match/friendly | id_user=1 | user_lawan=rival", output);
            // Every field of the match panel comes from the friendly reply, and the name box is
            // cleared afterwards.
            foreach (string s in new[] { "TxtJudulMatch Text \"Friendly\"", "TxtUsername Text \"bob\"", "Txtopponentname Text \"rival\"", "TxtRateUser Text \"1200\"",
                "TxtRateOpponent Text \"1180\"", "TxtFormationUser Text \"4-4-2\"", "TxtFormationOpponent Text \"4-3-3\"", "TxtCoachUser Text \"Rudi Hartono\"",
                "TxtCoachOpponent Text \"Sari Dewi\"", "logoUser Image(bob.png)", "logoOpponent Image(rival.png)", "IFFriendUsername InputField \"\"" })
                Assert.Contains(s, shows[2]);
            Assert.Equal("panelMatch", Game.Line(shows[2], "panelMatch"));
        }
    }

    [Fact]
    public void FriendlyMatchWithAnUnknownName()
    {
        using (var game = new Game())
        {
            // Replaces the friendly reply with the opponent-not-registered message.
            game.Reply("dramelio/post_match/friendly", "{\"pesan\":\"lawan tidak terdaftar\"}");
            string output = game.Run("wait 1;type IFFriendUsername nobody;call MatchManager.FriendlyMatch;wait 1;show _MatchManager", "5.Match");
            Assert.Contains("TxtWarning_FriendlyMatch Text \"Username Not Found\"", output);
            // On this reply the match panel stays collapsed.
            Assert.Contains("panelMatch (scale 0,0,0)", output);
        }
    }

    [Theory]
    [InlineData("sukses", "TxtJudulMatch Text \"League B\"")]
    [InlineData("tidak bisa tanding, stamina tidak cukup", "TxtWarning_LeagueMatch Text \"Not enough stamina\"")]
    [InlineData("lawan tidak ditemukan, anda tak tertandingi", "TxtWarning_LeagueMatch Text \"Opponent not found in your grade\"")]
    public void LeagueMatch(string reply, string shown)
    {
        using (var game = new Game())
        {
            // The success case keeps the default league reply; each refusal replaces it with a
            // message only.
            if (reply != "sukses") game.Reply("dramelio/post_match/league", "{\"pesan\":\"" + reply + "\"}");
            string output = game.Run(League + "show _MatchManager", "5.Match");
            Assert.Contains("POST http://game-server.example/dramelio/post_match/league | id_user=1", output);
            Assert.Contains(shown, output);
            // The match panel opens only on success, and each refusal writes its own warning
            // instead.
            Assert.Equal(reply == "sukses" ? "panelMatch" : "panelMatch (scale 0,0,0)", Game.Line(Game.Shows(output)[1], "panelMatch"));
        }
    }

    [Theory]
    [InlineData("800", "YOU WIN !", "50000", "+")]
    [InlineData("736", "DRAW !", "20000", "+")]
    [InlineData("600", "YOU LOSE !", "5000", "-")]
    public void PlayingOnTheOverallRatings(string opponent, string result, string coins, string sign)
    {
        using (var game = new Game())
        {
            // Only ovr_away in the default league reply changes, to 1472 minus the parameter, so
            // the opponent overall lands above, equal to or below the user's 736. For 800 it
            // becomes 672 and the user wins. For 736 it stays 736, which is a draw. For 600 it
            // becomes 872 and the user loses.
            game.Reply("dramelio/post_match/league", File.ReadAllText(Path.Combine(game.ServerDir, "dramelio", "post_match", "league")).Replace("\"ovr_away\":\"702\"", "\"ovr_away\":\"" + (1472 - int.Parse(opponent)) + "\""));
            // playMatch runs on the client. The dump after 7.2 seconds sees the result, and the
            // next two dumps track the coin text as the reward is added.
            string output = game.Run(League + "call MatchManager.playMatch;wait 7.2;show _MatchManager;wait 2.1;show TxtCoin;wait 2;show TxtCoin", "5.Match");
            string[] shows = Game.Shows(output);
            Assert.Contains("TxtResult Text \"" + result + "\"", shows[1]);
            // A win pays 50000, a draw 20000 and a loss 5000, with a minus sign only on a loss.
            Assert.Contains("TxtRewardCoin Text \"" + coins + "\"", shows[1]);
            Assert.Contains("TxtPlusReward Text \"" + sign + "\"", shows[1]);
            Assert.Equal("PanelReward", Game.Line(shows[1], "PanelReward"));
            int home = int.Parse(Game.Line(shows[1], "TxtSkorUser").Split('"')[1]);
            int away = int.Parse(Game.Line(shows[1], "TxtSkorOpponent").Split('"')[1]);
            // The goals may vary, so only the sign of the score difference is checked. It must
            // match the sign of 736 minus the opponent overall.
            Assert.Equal(Math.Sign(736 - (1472 - int.Parse(opponent))), Math.Sign(home - away));
            // A loss also moves the collapsed tips panel to x 152.
            Assert.Equal(result == "YOU LOSE !" ? "panelTipsMatch (scale 0,0,0) (at 152,0)" : "panelTipsMatch (scale 0,0,0)", Game.Line(shows[1], "panelTipsMatch"));
            // The result request carries both user ids and the shown goals, so the posted score
            // must match the dump.
            Assert.Contains("POST http://game-server.example/dramelio/post_match/result | id_userhome=1 | id_useraway=15 | g_home=" + home + " | g_away=" + away + " | time=", output);
            Assert.Contains("| match_type=league | rate_home=", output);
            // After the reward the coin text reaches 300000 and the scene reloads.
            Assert.Contains("TxtCoin Text \"300000\"", shows[2]);
            Assert.Contains("Ini 5.Match", shows[2]);
        }
    }

    [Fact]
    public void PlayingOnTheServerCountsTheThirdStraightLeagueWin()
    {
        using (var game = new Game())
        {
            // Seeding win3Times at 2 makes this win the third in a row.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"win3Times\":2}");
            // StartMatch plays on the server. Commentary is sampled at 2.5 and 3.5 seconds, and
            // the result ten seconds later, before the tips are closed.
            string output = game.Run(League + "call APIMatch.StartMatch;wait 2.5;show txtComment;wait 1;show txtComment;wait 10;show _MatchManager;call MatchManager.closeTips;wait 1;show panelTipsMatch2", "5.Match");
            string[] shows = Game.Shows(output);
            // The start request sends the player, the opponent id from the league reply and the
            // match type.
            Assert.Contains("POST http://game-server.example/dramelio/post_match/start | id_player=1 | id_lawan=15 | match_type=league", output);
            Assert.Contains("txtComment Text \"A long ball over the top, but the keeper gathers it.\"", shows[1]);
            Assert.Contains("txtComment Text \"Shot from the edge of the box... just wide!\"", shows[2]);
            foreach (string s in new[] { "TxtResult Text \"YOU WIN !\"", "TxtSkorUser Text \"2\"", "TxtSkorOpponent Text \"1\"", "TxtRewardCoin Text \"50000\"",
                "TxtStamina Text \"9\"", "TxtCoin Text \"300000\"", "TxtPlusReward Text \"+\"" })
                Assert.Contains(s, shows[3]);
            // On the third straight win the second tips panel is shown, and the counter goes back
            // to 0.
            Assert.Equal("panelTipsMatch2", Game.Line(shows[3], "panelTipsMatch2"));
            Assert.Contains("\"win3Times\":0", game.Prefs());
            Assert.Contains("scene 5.Match", shows[4]);
            // Closing the tips reloads the scene.
            Assert.Contains("Ini 5.Match", shows[3].Substring(shows[3].IndexOf("closeTips")));
        }
    }

    [Fact]
    public void PlayingOnTheServerALossResetsTheRun()
    {
        using (var game = new Game())
        {
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"win3Times\":2}");
            // A server result of 0 to 3 marked minus, with reduced rates and coins.
            game.Reply("dramelio/post_match/start", "{\"pesan\":\"sukses\",\"respond\":{\"g_home\":\"0\",\"g_away\":\"3\",\"rate_home\":\"1190\",\"rate_away\":\"1195\",\"coin_home\":\"5000\",\"current_stamina\":\"9\",\"current_coin\":\"255000\",\"keterangan\":\"minus\"}}");
            string output = game.Run(League + "call APIMatch.StartMatch;wait 13;show _MatchManager", "5.Match");
            Assert.Contains("TxtResult Text \"YOU LOSE !\"", output);
            Assert.Contains("TxtPlusReward Text \"-\"", output);
            // A loss shows the first tips panel and resets the counter, even though two wins were
            // saved.
            Assert.Equal("panelTipsMatch", Game.Line(Game.Shows(output)[1], "panelTipsMatch"));
            Assert.Contains("\"win3Times\":0", game.Prefs());
        }
    }

    [Fact]
    public void Leaderboard()
    {
        using (var game = new Game())
        {
            game.Reply("dramelio/get_user/detail", File.ReadAllText(Path.Combine(game.ServerDir, "dramelio", "get_user", "detail")));
            // Opens the leaderboard and pages through the same-grade list. It then switches to the
            // grade above, the grade below and back, opens the third row's detail, challenges that
            // player and finally closes the board.
            string output = game.Run("wait 1;call leaderboard.GetdataUser_leaderboard;wait 3;show _MatchManager;show gridLeaderboard;show page_leaderboard;" +
                "call page_leaderboard.nextInfo;wait 1;call page_leaderboard.lastpage;wait 1;show page_leaderboard;call page_leaderboard.firstPage;wait 1;" +
                "call leaderboard.GetdataLeaderboard up_grade;wait 1;show _MatchManager;call leaderboard.GetdataLeaderboard down_grade;wait 1;show gridLeaderboard;" +
                "call leaderboard.GetdataLeaderboard on_grade;wait 1;click Buttondetail#3;wait 3;show buttonMatch;click buttonMatch;wait 2;show _MatchManager;" +
                "call leaderboard.closeLeaderboard;wait 1;show panelLeaderboard", "5.Match");
            string[] shows = Game.Shows(output);
            // The first dump shows the top-listed player's detail and the user's own row at rank
            // 2.
            foreach (string s in new[] { "txt_username_detailuser Text \"rival\"", "txt_formation_detailuser Text \"4-3-3\"", "txt_coach_detailuser Text \"Sari Dewi\"",
                "txt_rate_detailuser Text \"1180\"", "img_detailuser Image(rival.png)", "txt_rank_user Text \"2\"", "txt_username_user Text \"bob\"", "bt_samegrade Image(sprite_samegrade_enable)" })
                Assert.Contains(s, shows[1]);
            Assert.Equal("panelLeaderboard", Game.Line(shows[1], "panelLeaderboard"));
            Assert.Equal("Paneluser_OnLeaderboard", Game.Line(shows[1], "Paneluser_OnLeaderboard"));
            // One page holds 20 rows; splitting on the row marker and subtracting one counts them.
            Assert.Equal(20, shows[2].Split("  Row").Length - 1);
            Assert.Contains("rank Text \"20\"", shows[2]);
            // On the first page Back is locked and Next is enabled; on page 3, the last, Next is
            // locked.
            Assert.Contains("buttonBack Button(locked) Image(backOff)", shows[3]);
            Assert.Contains("buttonNext Button Image(nextOn)", shows[3]);
            Assert.Contains("on_grade | id_user=1 | halaman=2", output);
            Assert.Contains("on_grade | id_user=1 | halaman=3", output);
            Assert.Contains("buttonNext Button(locked) Image(nextOff)", shows[4]);
            // The substring skips the page 1 request sent when the board opened, so this must be
            // the request sent by firstPage.
            Assert.Contains("on_grade | id_user=1 | halaman=1", output.Substring(output.IndexOf("firstPage")));
            // Switching up a grade enables the next-grade button and disables the same-grade one.
            Assert.Contains("bt_nextgrade Image(sprite_next_enable)", shows[5]);
            Assert.Contains("bt_samegrade Image(sprite_samegrade_disable)", shows[5]);
            Assert.Contains("username Text \"zara\"", shows[5]);
            // The down_grade reply has no rows, so only the NoData marker is listed.
            Assert.Contains("NoData", shows[6]);
            Assert.DoesNotContain("Row", shows[6]);
            // Clicking the third row's detail requests that player's data with id_user 5.
            Assert.Contains("POST http://game-server.example/dramelio/get_leaderboard/detail_user | id_user=5", shows[6]);
            // The detail's match button is usable for another player, and clicking it sends a
            // friendly request.
            Assert.Contains("buttonMatch Image(none) Button\n", shows[7].Replace("\r", ""));
            Assert.Contains("POST http://game-server.example/dramelio/post_match/friendly | id_user=1 | user_lawan=rival", shows[7]);
            Assert.Equal("panelMatch", Game.Line(shows[8], "panelMatch"));
            // Closing the leaderboard flattens its y scale.
            Assert.Contains("panelLeaderboard (scale 1,0,1)", shows[9]);
        }
    }

    [Fact]
    public void MatchButtonChallengesTheShownPlayerOnce()
    {
        using (var game = new Game())
        {
            // Opening the leaderboard twice and clicking Match once must send one friendly
            // request, not one per opening.
            string output = game.Run("wait 1;call leaderboard.GetdataUser_leaderboard;wait 3;call leaderboard.closeLeaderboard;call leaderboard.GetdataUser_leaderboard;wait 3;click buttonMatch;wait 2", "5.Match");
            Assert.Equal(1, output.Split("post_match/friendly").Length - 1);
        }
    }

    [Fact]
    public void OwnRowDisablesTheMatchButton()
    {
        using (var game = new Game())
        {
            // Seeding id_user 7 makes the second row the user's own.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"id_user\":\"7\"}");
            string output = game.Run("wait 1;call leaderboard.GetdataUser_leaderboard;wait 3;show Row#2;click Buttondetail_user;wait 3;show buttonMatch", "5.Match");
            string[] shows = Game.Shows(output);
            // The user's own row has its detail button turned off, and the detail's match button
            // is locked.
            Assert.Contains("Buttondetail [id_myteam] Button(off) Image(none, off)", shows[1]);
            Assert.Contains("buttonMatch Image(none) Button(locked)", shows[2]);
        }
    }

    [Fact]
    public void OfflineShowsTheErrorAndItHides()
    {
        using (var game = new Game())
        {
            // Offline shows the internet error. HideErrinternet collapses it, and gotolinkShop
            // opens the shop page.
            string output = game.Offline().Run("wait 1;show PanelInternetErr;call MatchManager.HideErrinternet;wait 1;show PanelInternetErr;call MatchManager.gotolinkShop", "5.Match");
            string[] shows = Game.Shows(output);
            Assert.Equal("PanelInternetErr", Game.Line(shows[1], "PanelInternetErr"));
            Assert.Contains("PanelInternetErr (scale 0,0,0)", shows[2]);
            Assert.Contains("OpenURL http://www.gameshop.example/shop", output);
        }
    }

    [Fact]
    public void ChooseMatchAfterAResult()
    {
        using (var game = new Game())
        {
            // Plays a friendly match on the client, then calls ChooseMatch five seconds later.
            string output = game.Run("wait 1;type IFFriendUsername rival;call MatchManager.FriendlyMatch;wait 1;call MatchManager.playMatch;wait 5;call MatchManager.ChooseMatch;wait 1;show _MatchManager", "5.Match");
            string shown = Game.Shows(output)[1];
            // ChooseMatch returns to the choose panel and collapses the result and reward panels.
            Assert.Equal("panelChooseMatch", Game.Line(shown, "panelChooseMatch"));
            Assert.Contains("panelResult (scale 0,0,0)", shown);
            Assert.Contains("PanelReward (scale 0,0,0)", shown);
        }
    }
}
