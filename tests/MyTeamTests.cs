/// <summary>
/// Drives the 11.MyTeam scene, which reads and writes the line-up through saved preferences: card
/// and picture per slot, coach, power-up and formation. Entering fills the slots and the team
/// overall. The formation buttons change the position labels and the overall. Submit and reset post
/// the line-up to the server. Several tests rewrite PlayerPrefs.json between runs and run again on
/// the same Game to check that what was saved is restored.
/// </summary>
public class MyTeamTests
{
    /// <summary>
    /// Moves from the main menu to MyTeam and waits for it to load.
    /// </summary>
    const string Enter = "wait 1;call Changescene.PindahScene 11.MyTeam;wait 2;";

    [Fact]
    public void ViewingFillsTheLineUpCoachAndPowerUp()
    {
        using (var game = new Game())
        {
            // Visits MyCollection first, then MyTeam, and submits once the team is shown.
            string output = game.Run("wait 3;call Changescene.PindahScene 4.MyCollection;wait 3;call Changescene.PindahScene 11.MyTeam;wait 2;show MyTeamManager;call MyTeamManager.submit;wait 1", "2.MainMenu");
            string shown = Game.Shows(output)[1];
            Assert.Contains("coachname Text \"Sari Dewi\"", shown);
            Assert.Contains("_CoachData Text \"DEF +3 SKL +2 STR +1 \"", shown);
            // The submitted line-up uses formation 1 and coach 2.
            Assert.Contains("id_m_formation=1 | id_card_coach=2 |", output);
            Assert.Contains("imgplayer11 RawImage(image 1x1)", shown);
            Assert.Contains("imgcoach RawImage(image 1x1)", shown);
            string prefs = game.Prefs();
            // Entering stores each slot's card id and picture path, checked here for slots 11 and
            // 1.
            Assert.Contains("\"playerid11\":\"500011\"", prefs);
            Assert.Contains("\"playerpic1\":\"/mycollection/player500001.jpg\"", prefs);

            // Adds a power-up and formation 5 to the saved preferences before entering again.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), prefs.Replace("}", ",\"powername\":\"Energy Drink\",\"formation\":\"5\"}"));
            string again = game.Run("wait 2;show MyTeamManager", "11.MyTeam");
            Assert.Contains("powername Text \"Energy Drink\"", again);
            // With the power-up set, each coach bonus doubles, from +3, +2, +1 to +6, +4, +2.
            Assert.Contains("_CoachData Text \"DEF +6 SKL +4 STR +2 \"", again);
        }
    }

    [Fact]
    public void TeamOverallSumsEverySlot()
    {
        using (var game = new Game())
        {
            string output = game.Run(Enter + "show MyTeamSetting", "2.MainMenu");
            // 736 is the overall for the default data; the match tests compare opponent overalls
            // against this figure.
            Assert.Contains("_OverallText Text \"736\"", Game.Shows(output)[1]);
        }
    }

    [Fact]
    public void OverallWeightsAndTruncatesAndCountsAnUnmatchedSlotAsZero()
    {
        using (var game = new Game())
        {
            // The position table has two GK rows, the second all 9s, plus an LB row, and only one
            // player card is returned.
            game.Reply("development/dramelio/get_value_position/get", "{\"status\":true,\"data\":[{\"Position\":\"GK\",\"Attack\":1,\"Speed\":0.5,\"Skill\":0.5,\"Defend\":0,\"Strength\":0}," +
                "{\"Position\":\"GK\",\"Attack\":9,\"Speed\":9,\"Skill\":9,\"Defend\":9,\"Strength\":9},{\"Position\":\"LB\",\"Attack\":1,\"Speed\":1,\"Skill\":1,\"Defend\":1,\"Strength\":1}]}");
            game.Reply("dramelio/Get_myplayer/get", "{\"player\":[{\"id_card_player\":\"500001\",\"attack\":\"81\",\"speed\":\"71\",\"skill\":\"62\",\"defend\":\"50\",\"strength\":\"40\"}],\"training\":[]}");
            string output = game.Run(Enter + "show MyTeamSetting", "2.MainMenu");
            // With the first GK row the weighted values come to 81 + 35.5 + 31 = 147.5. The
            // expected 29 is that figure over five, 29.5, truncated. Using the all-9 row would
            // give a far larger figure.
            Assert.Contains("_OverallText Text \"29\"", Game.Shows(output)[1]);
        }
    }

    [Fact]
    public void FormationStepsStopsAtTheEndsAndIsRestored()
    {
        using (var game = new Game())
        {
            // Presses BtnPrev on the first formation, then BtnNext and ChangeDataCoach. Four more
            // BtnNext presses then run past the last formation.
            string output = game.Run(Enter + "call Formation.BtnPrev;show submits;call Formation.BtnNext;call MyTeamManager.ChangeDataCoach;show Pos2;show Pos6;" +
                "show txt_formation_info;show submits;show MyTeamSetting;show _CoachData;call Formation.BtnNext;call Formation.BtnNext;call Formation.BtnNext;call Formation.BtnNext;show txt_formation_info", "2.MainMenu");
            string[] shows = Game.Shows(output);
            // BtnPrev on the first formation changes nothing, so the submit button stays hidden.
            Assert.Contains("submits (inactive)", shows[1]);
            Assert.Contains("Pos2 [PositionPlayer] Text \"LCB\"", shows[2]);
            Assert.Contains("Pos6 [PositionPlayer] Text \"CM\"", shows[3]);
            // The next formation is 3-5-2, with LCB and CM in slots 2 and 6, and the overall drops
            // from 736 to 727.
            Assert.Contains("txt_formation_info Text \"3-5-2\"", shows[4]);
            // A formation change shows the submit button.
            Assert.Equal("submits", Game.Line(shows[5], "submits"));
            Assert.Contains("_OverallText Text \"727\"", shows[6]);
            Assert.Contains("_CoachData Text \"DEF +3 SKL +2 STR +1 \"", shows[7]);
            // Formations step 1, 2, 3, 4, 5; the fourth extra press stays on 5, which is 4-3-3,
            // and is saved as formation 5.
            Assert.Contains("txt_formation_info Text \"4-3-3\"", shows[8]);
            Assert.Contains("\"formation\":\"5\"", game.Prefs());
            // Re-entering reads formation 5 back, giving 4-3-3 with CF in slot 10.
            string again = game.Run("wait 1;show txt_formation_info;show Pos10", "11.MyTeam");
            Assert.Contains("txt_formation_info Text \"4-3-3\"", again);
            Assert.Contains("Pos10 [PositionPlayer] Text \"CF\"", again);
        }
    }

    [Fact]
    public void ChosenCardShowsInItsPlace()
    {
        using (var game = new Game())
        {
            // Opens the picker for slot 7, picks item 13 and adds it before returning.
            string output = game.Run("wait 2;call MyTeamManager.chooseplayer7;wait 3;call Item#13.OnClick;call CollectionManager.addplayer;wait 2;show MyTeamManager;show submits", "11.MyTeam");
            string[] shows = Game.Shows(output);
            Assert.Contains("scene 11.MyTeam", shows[1]);
            Assert.Contains("imgplayer7 RawImage(image 1x1)", shows[1]);
            // Item 13's card 500021 is saved for slot 7, and the change shows the submit button.
            Assert.Contains("\"playerid7\":\"500021\"", game.Prefs());
            Assert.Equal("submits", Game.Line(shows[2], "submits"));
        }
    }

    [Fact]
    public void SubmitPostsTheLineUp()
    {
        using (var game = new Game())
        {
            // Two presses from formation 1 reach formation 3. id_user is posted empty because
            // these preferences hold none.
            string output = game.Run("wait 2;call Formation.BtnNext;call Formation.BtnNext;call MyTeamManager.submit;wait 1;show submits", "11.MyTeam");
            Assert.Contains("POST http://game-server.example/lineup/Post_lineupteam/post | id_user= | id_m_formation=3 | id_card_coach=2 | id_card_powerup= | id_card_player[]=500001 | " +
                "id_card_player[]=500002 | id_card_player[]=500003 | id_card_player[]=500004 | id_card_player[]=500005 | id_card_player[]=500006 | id_card_player[]=500007 | " +
                "id_card_player[]=500008 | id_card_player[]=500009 | id_card_player[]=500010 | id_card_player[]=500011", output);
            // After submitting, the button hides again.
            Assert.Contains("submits (inactive)", Game.Shows(output)[1]);
        }
    }

    [Fact]
    public void ResetPutsBackTheStarters()
    {
        using (var game = new Game())
        {
            // Seeds slot 3 with card 500021, coach 2, formation 4 and power-up 41.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"playerid3\":\"500021\",\"coachid\":\"2\",\"formation\":\"4\",\"getlist\":\"1\",\"powerid\":\"41\"}");
            string output = game.Run("wait 2;call MyTeamManager.reset;wait 2;show txt_formation_info", "11.MyTeam");
            // Reset posts coach 1 and an empty formation, keeps power-up 41, and sends the starter
            // cards from 500001 up.
            Assert.Contains("POST http://game-server.example/lineup/Post_lineupteam/post | id_user= | id_m_formation= | id_card_coach=1 | id_card_powerup=41 | id_card_player[]=500001 | " +
                "id_card_player[]=500002 | id_card_player[]=500003", output);
            string after = output.Substring(output.IndexOf("Post_lineupteam/post"));
            // After the post the scene reloads with 4-4-2, and slot 3 is back to 500003.
            Assert.Contains("Ini 11.MyTeam", after);
            Assert.Contains("txt_formation_info Text \"4-4-2\"", Game.Shows(output)[1]);
            string prefs = game.Prefs();
            Assert.Contains("\"playerid3\":\"500003\"", prefs);
        }
    }

    [Fact]
    public void TabsAndStrip()
    {
        using (var game = new Game())
        {
            // Opens the power tab, then the coach tab, then moves the strip forward and back.
            string output = game.Run("wait 0.1;call MyTeamManager.powerbut;show MyTeamManager;call MyTeamManager.coachbut;call ButtonNextPrev.BtnNext;wait 0.5;show MyTeamManager;show ButtonNextPrev;" +
                "call ButtonNextPrev.BtnPrev;wait 0.5;show ButtonNextPrev", "11.MyTeam");
            string[] shows = Game.Shows(output);
            Assert.Contains("coach (inactive)", shows[1]);
            Assert.Equal("power", Game.Line(shows[1], "power"));
            Assert.Contains("power (inactive)", shows[2]);
            // Next slides the player strip to -182, and Prev slides it to 182.
            Assert.Contains("players (at -182,0)", shows[3]);
            Assert.Contains("players (at 182,0)", shows[4]);
        }
    }
}
