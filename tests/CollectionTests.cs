/// <summary>
/// Each case runs 4.MyCollection, or 11.MyTeam, which opens it. It checks the four card lists
/// requested from cards.example, the detail panels, deletion, team picks saved to PlayerPrefs.json,
/// and the training countdown. Each Game has its own temporary DataDir, which survives between its
/// Run calls. Pictures saved under DataDir/mycollection by one run are therefore found by the next.
/// </summary>
public class CollectionTests
{

    [Fact]
    public void ViewingLoadsTheFourListsAndCachesThePictures()
    {
        using (var game = new Game())
        {
            // The first show is taken after the lists have loaded, and the second after coachbut
            // switches the visible list.
            string output = game.Run("wait 3;show Sceneini;call CollectionManager.coachbut;show Sceneini", "4.MyCollection");
            // Splitting ".../dramelio/Get_myplayer/get" on '/' gives "http:", "", "cards.example",
            // "dramelio", "Get_myplayer", so index 4 is the list name. The array compares the
            // order in which the lists were requested.
            string[] posts = output.Split('\n').Where(l => l.Contains("POST http://cards.example/dramelio/Get_my")).ToArray();
            Assert.Equal(new[] { "Get_myplayer", "Get_mycoach", "Get_mybuilding", "Get_mypowerup" }, posts.Select(l => l.Split('/')[4]).ToArray());
            string[] shows = Game.Shows(output);
            // Cutting the dump where "coachlist" starts keeps only the player list, so the 13
            // counted "Card [Item]" entries are player cards.
            string players = shows[1].Substring(0, shows[1].IndexOf("coachlist"));
            Assert.Equal(13, players.Split("Card [Item]").Length - 1);
            Assert.Contains("Id Text \"13\"", players);
            Assert.Contains("Card [Item] RawImage(player500001.png)", players);
            Assert.Equal(2, shows[1].Split("RawImage(coach").Length - 1);
            Assert.Contains("loading (inactive)", shows[1]);
            Assert.True(File.Exists(Path.Combine(game.DataDir, "mycollection", "player500021.jpg")));
            Assert.True(File.Exists(Path.Combine(game.DataDir, "mycollection", "goldenboots.jpg")));
            Assert.Contains("playerlist (inactive)", shows[2]);
            Assert.Equal("coachlist", Game.Line(shows[2], "coachlist"));
            // The swap shows in the menus and buttons: menu1 gets colour #44454CFF and the two
            // button backgrounds trade bg1 and bg2.
            Assert.Contains("menu1 Text \"\", #44454CFF", shows[2]);
            // The newline right after menu2's text means no colour was printed for it. Removing
            // "\r" lets this match with Windows line endings too.
            Assert.Contains("menu2 Text \"\"\n", shows[2].Replace("\r", ""));
            Assert.Contains("coachbutton Button Image(bg1)", shows[2]);
            Assert.Contains("playerbutton Button Image(bg2)", shows[2]);

            // The second Run reuses this Game's DataDir, so no picture is fetched again and the
            // device-loading message appears instead.
            string again = game.Run("wait 3", "4.MyCollection");
            Assert.DoesNotContain("GET http://cards.example/img/", again);
            Assert.Contains("Loading from the device", again);
        }
    }

    [Fact]
    public void AFailedListLoadsTheOthersAndHidesTheLoading()
    {
        using (var game = new Game())
        {
            // Without this reply file the player list request gets "404 Not Found". The coach
            // cards must still appear and the loading object must end inactive.
            File.Delete(Path.Combine(game.ServerDir, "dramelio", "Get_myplayer", "get"));
            string output = game.Run("wait 4;show Sceneini", "4.MyCollection");
            Assert.Equal(2, output.Split("RawImage(coach").Length - 1);
            Assert.Contains("loading (inactive)", output);
        }
    }

    [Fact]
    public void CardDetails()
    {
        using (var game = new Game())
        {
            // The seven shows, in order, are: player 1's details, delbut for card 13, the closed
            // player panel, coach 14's details, delbut_coach for card 15, the building and
            // power-up details, and all three panels closed.
            string output = game.Run("wait 3;call Item#1.OnClick;wait 1;show Sceneini;call Item#13.OnClick;show delbut;wait 1;call CollectionManager.detailclose;wait 0.5;show paneldetail;" +
                "call Item#14.CoachClick;wait 1;show Sceneini;call Item#15.CoachClick;show delbut_coach;wait 1;call CollectionManager.detailcoachclose;" +
                "call Item#17.BuildingClick;call Item#20.PowerClick;wait 1;show Sceneini;call CollectionManager.detailbuildingclose;call CollectionManager.detailpowerclose;wait 0.5;show Sceneini", "4.MyCollection");
            string[] shows = Game.Shows(output);
            foreach (string s in new[] { "nameval Text \"Adi Putra\"", "posval Text \"GK\"", "attackval Text \"30\"", "speedval Text \"45\"", "skillval Text \"40\"",
                "defendval Text \"80\"", "strengthval Text \"75\"", "overallval Text \"54\"", "img2 RawImage(image 1x1)", "delbut (inactive)" })
                Assert.Contains(s, shows[1]);
            // Line equal to the bare name means paneldetail printed with no scale suffix, unlike
            // after detailclose, where it reads scale 0,0,0.
            Assert.Equal("paneldetail", Game.Line(shows[1], "paneldetail"));
            Assert.Equal("delbut", Game.Line(shows[2], "delbut"));
            Assert.Contains("paneldetail (scale 0,0,0)", shows[3]);
            Assert.Contains("cnameval Text \"Rudi Hartono\"", shows[4]);
            Assert.Contains("cformation Text \"4-4-2\"", shows[4]);
            Assert.Contains("cval Text \" +5 ATK +3 SPD\"", shows[4]);
            Assert.Contains("delbut_coach (inactive)", shows[4]);
            // Card 15 shows its coach delete button, while card 14 left it inactive in shows[4].
            Assert.Equal("delbut_coach", Game.Line(shows[5], "delbut_coach"));
            foreach (string s in new[] { "bnameval Text \"Muscle Park\"", "bduration Text \"3 Hours\"", "capacityval Text \"3\"", "bval Text \" +1 DEF +5 STR\"",
                "pnameval Text \"Golden Boots\"", "pval Text \" +4 ATK +1 SKL\"" })
                Assert.Contains(s, shows[6]);
            foreach (string panel in new[] { "panelcoachdetail", "panelbuildingdetail", "panelpowerdetail" })
                Assert.Contains(panel + " (scale 0,0,0)", shows[7]);
        }
    }

    [Theory]
    [InlineData("Item#13.OnClick", "delplayer", "player/ | id_card_player=500021")]
    [InlineData("Item#15.CoachClick", "delcoach", "coach/ | id_card_coach=2")]
    [InlineData("Item#16.BuildingClick", "delbuilding", "building/ | id_card_building=31")]
    [InlineData("Item#19.PowerClick", "delpower", "powerup/ | id_card_powerup=41")]
    public void DeletingACardReloads(string open, string delete, string posted)
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 3;call " + open + ";call CollectionManager." + delete + ";wait 1", "4.MyCollection");
            // The text is cut at the delete POST, so the Get_myplayer request found afterwards is
            // a reload after the delete and not the first load.
            string after = output.Substring(output.IndexOf("POST http://cards.example/dramelio/post_del_mycard/" + posted));
            Assert.Contains("POST http://cards.example/dramelio/Get_myplayer/get", after);
        }
    }

    [Fact]
    public void PickingAPlayerForTheTeam()
    {
        using (var game = new Game())
        {
            // chooseplayer4 leaves 11.MyTeam for 4.MyCollection to fill team slot 4. The waits
            // give both scenes time to load their lists.
            string pick = "wait 3;call MyTeamManager.chooseplayer4;wait 3;";
            // Three picks are tried: card 2 is refused as already used, card 12 is refused while
            // in training, and card 13 is accepted and returns to 11.MyTeam.
            string output = game.Run(pick + "call Item#2.OnClick;call CollectionManager.addplayer;show Sceneini;wait 1.1;call Item#12.OnClick;call CollectionManager.addplayer;show Sceneini;" +
                "wait 1.1;call Item#13.OnClick;call CollectionManager.addplayer;wait 1;show MyTeamManager", "11.MyTeam");
            string[] shows = Game.Shows(output);
            Assert.Contains("scene 4.MyCollection", shows[1]);
            // "msg" followed directly by a newline means the message object printed with nothing
            // after its name, so it is shown.
            Assert.Contains("msg\n", shows[1].Replace("\r", ""));
            Assert.Contains("msgtxt Text \"Player Already Used\"", shows[1]);
            Assert.Contains("msgtxt Text \"Player In Training\"", shows[2]);
            Assert.Contains("scene 11.MyTeam", shows[3]);
            string prefs = game.Prefs();
            // The slot number is part of each key, and card 13's id 500021 is saved with its
            // cached picture path.
            Assert.Contains("\"playerid4\":\"500021\"", prefs);
            Assert.Contains("\"playerpic4\":\"/mycollection/player500021.jpg\"", prefs);
        }
    }

    [Fact]
    public void PickingACoachAndAPowerUp()
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 3;call MyTeamManager.choosecoach;wait 3;show addbutcoach;call Item#15.CoachClick;call CollectionManager.addcoach;wait 1;" +
                "call MyTeamManager.choosepweorup;wait 3;call Item#20.PowerClick;call CollectionManager.addpower;wait 1;show MyTeamManager", "11.MyTeam");
            // After choosecoach, addbutcoach prints with nothing after its name, unlike a hidden
            // object.
            Assert.Equal("addbutcoach", Game.Line(Game.Shows(output)[1], "addbutcoach"));
            string prefs = game.Prefs();
            Assert.Contains("\"coachid\":\"2\"", prefs);
            Assert.Contains("\"coachname\":\"Sari Dewi\"", prefs);
            Assert.Contains("\"powerid\":\"42\"", prefs);
            string team = Game.Shows(output)[2];
            Assert.Contains("scene 11.MyTeam", team);
            Assert.Contains("coachname Text \"Sari Dewi\"", team);
            Assert.Contains("powername Text \"Golden Boots\"", team);
        }
    }

    [Fact]
    public void TrainingTimerCountsDownThenAsksAgain()
    {
        using (var game = new Game())
        {
            // Card 12's finish time is cut from 3725 to 3 so the countdown ends within the script.
            string players = File.ReadAllText(Path.Combine(game.ServerDir, "dramelio", "Get_myplayer", "get")).Replace("\"time_finish\":\"3725\"", "\"time_finish\":\"3\"");
            game.Reply("dramelio/Get_myplayer/get", players);
            string output = game.Run("wait 0.5;show Card#12;wait 2;show Card#12;wait 2", "4.MyCollection");
            // After 0.5 of the 3 seconds the timer reads 00:00:02. After another 2 seconds it has
            // reached 00:00:00.
            Assert.Contains("Timer Text \"00:00:02\"", Game.Shows(output)[1]);
            Assert.Contains("Timer Text \"00:00:00\"", Game.Shows(output)[2]);
            // Only text after the "> wait 2" inside shows[2] is searched, so the training POST
            // must come after the countdown ended.
            Assert.Contains("POST http://cards.example/dramelio/Post_training/get_player", Game.Shows(output)[2].Substring(Game.Shows(output)[2].IndexOf("> wait 2")));
        }
    }
}
