/// <summary>
/// Drives the 8.Training scene by script and checks the building map, player cards, training flow
/// and the saved prefs read back through game.Prefs. Game.Shows splits the output at each show
/// step, so index 1 holds the first show's dump. Canned files under ServerDir answer requests:
/// tests delete one to make a request fail or use Game.Reply to replace a reply. PlayerPrefs.json
/// under DataDir seeds saved state before the run.
/// </summary>
public class TrainingTests
{

    [Fact]
    public void OpeningPlacesTheMapAndListsThePlayers()
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 3;show Sceneini", "8.Training");
            string shown = Game.Shows(output)[1];
            Assert.Contains("buildbutton1 (inactive)", shown);
            Assert.Contains("UPL Image(Speed Workshop)", shown);
            Assert.Contains("MIDM Image(Muscle Park)", shown);
            Assert.Contains("DOWNL (inactive)", shown);
            // An exact match on the bare name means the line carries no inactive marker. Spot 6,
            // absent from the prefs checked below, keeps its build button, while spot 1, which
            // holds a building, does not.
            Assert.Equal("buildbutton6", Game.Line(shown, "buildbutton6"));
            // Splitting on the card marker yields one more piece than there are cards, hence the
            // minus one, leaving 13 player cards.
            Assert.Equal(13, shown.Split("Card [Item]").Length - 1);
            Assert.Contains("loading (inactive)", shown);
            string prefs = game.Prefs();
            foreach (string p in new[] { "\"building1\":\"Speed Workshop\"", "\"building4\":\"Muscle Park\"", "\"MaxMusclePark\":\"3\"", "\"IDMusclePark\":\"32\"",
                "\"StatusMusclePark\":\" +1 DEF +5 STR\"", "\"StatusShootingPark\":\" +5 ATK +2 SKL\"" })
                Assert.Contains(p, prefs);
            Assert.DoesNotContain("\"building6\"", prefs);
        }
    }

    [Fact]
    public void PlacingABuildingThroughTheCollection()
    {
        using (var game = new Game())
        {
            // Selecting spot 3 opens 4.MyCollection, where item 16 is refused as already used and
            // item 18 is placed. Back in 8.Training, submitting posts the new location and hides
            // the submit button.
            string output = game.Run("wait 3;call TrainingManager.selectbuiling3;wait 3;show add;call Item#16.BuildingClick;call CollectionManager.addbuilding;show msgtxt;" +
                "call Item#18.BuildingClick;call CollectionManager.addbuilding;wait 3;show Sceneini;call TrainingManager.SubmitUpdateDataMapBuilding;wait 1;show SubmitButton", "8.Training");
            string[] shows = Game.Shows(output);
            Assert.Contains("scene 4.MyCollection", shows[1]);
            Assert.Equal("add", Game.Line(shows[1], "add"));
            Assert.Contains("msgtxt Text \"Building Already Used\"", shows[2]);
            Assert.Contains("scene 8.Training", shows[3]);
            Assert.Contains("MIDL Image(Shooting Park)", shows[3]);
            Assert.Contains("buildbutton3 (inactive)", shows[3]);
            Assert.Equal("SubmitButton Button Image(none)", Game.Line(shows[3], "SubmitButton"));
            Assert.Contains("POST http://game.example/api/post_building_location/post | id_user= | buildingName=Shooting Park | buildingLocation=3", shows[3]);
            Assert.Contains("SubmitButton (inactive)", shows[4]);
        }
    }

    [Fact]
    public void RemovingABuilding()
    {
        using (var game = new Game())
        {
            // Seeds a building on spot 2 so that an occupied spot can be picked in remove mode
            // later.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"building2\":\"Shooting Park\"}");
            string output = game.Run("wait 3;call TrainingManager.removebuilding;call TrainingManager.training4;show Sceneini;call TrainingManager.SubmitUpdateDataMapBuilding;" +
                "wait 1;call TrainingManager.training2;show Sceneini", "8.Training");
            string shown = Game.Shows(output)[1];
            // Remove mode turns the remove button red. Choosing spot 4 then empties it, both in
            // prefs and by a delete post, and its build button returns.
            Assert.Contains("removebut Image(none, red)", shown);
            Assert.Equal("buildbutton4", Game.Line(shown, "buildbutton4"));
            Assert.Contains("MIDM (inactive)", shown);
            Assert.Contains("\"building4\":\"\"", game.Prefs());
            Assert.Contains("POST http://game.example/api/post_building_location/delete | id_user= | id_lokasi=4", output);
            string after = Game.Shows(output)[2];
            // After the submit, remove mode is off again (black), so choosing spot 2 leaves the
            // seeded building in place.
            Assert.Contains("removebut Image(none, black)", after);
            Assert.Contains("UPR Image(Shooting Park)", after);
            Assert.Contains("\"building2\":\"Shooting Park\"", game.Prefs());
        }
    }

    [Fact]
    public void AFailedPlayerListStillLoadsTheBuildings()
    {
        using (var game = new Game())
        {
            // Removing the canned player reply makes that request fail. The buildings request must
            // still be sent, and the loading and blur overlays must still close.
            File.Delete(Path.Combine(game.ServerDir, "api", "Post_training", "get_player"));
            string output = game.Run("wait 4;show Sceneini", "8.Training");
            Assert.Contains("POST http://game.example/api/Get_mybuilding/get", output);
            Assert.Contains("loading (inactive)", output);
            Assert.Contains("blur (inactive)", output);
        }
    }

    [Fact]
    public void TrainingChosenPlayers()
    {
        using (var game = new Game())
        {
            // Six choices on a capacity-3 building post only two card ids. The newline after the
            // second id in the expected text asserts that no third id follows.
            string output = game.Run("wait 3;call TrainingManager.training4;wait 1;show Sceneini;call Item#13.ChoosePlayer;call Item#12.ChoosePlayer;call Item#1.ChoosePlayer;" +
                "call Item#2.ChoosePlayer;call Item#3.ChoosePlayer;call Item#1.ChoosePlayer;call TrainingManager.trainingpost;wait 1;show Sceneini;show APIheader;" +
                "call TrainingManager.trainingclose;wait 1;show PanelPlayer", "8.Training");
            string[] shows = Game.Shows(output);
            Assert.Contains("namebuilding Text \"Muscle Park\"", shows[1]);
            Assert.Contains("Building_stat Text \" +1 DEF +5 STR\"", shows[1]);
            Assert.Contains("Building_capacity Text \"Capacity: 3\"", shows[1]);
            Assert.Contains("PanelPlayer (at 0,-405)", shows[1]);
            Assert.Contains("POST http://game.example/api/Post_training/post_insertdata | id_user= | id_card_building=32 | id_card_player[]=500021 | id_card_player[]=500002\n", output.Replace("\r", ""));
            // A newly started session shows 02:59:59, and the stamina header drops from 10 to 9.
            Assert.Contains("Timer Text \"02:59:59\"", shows[2]);
            Assert.Contains("Text Text \"Muscle Park\"", shows[2]);
            Assert.Contains("TxtStamina Text \"9\"", shows[3]);
            Assert.Contains("PanelPlayer (at 0,-800)", shows[4]);
        }
    }

    [Fact]
    public void TrainingRefusedForStamina()
    {
        using (var game = new Game())
        {
            game.Reply("api/Post_training/post_insertdata", "{\"status\":\"stamina tidak cukup untuk training\",\"stamina\":\"0\",\"player\":[],\"training\":[]}");
            // trainingpost runs twice. The message is visible half a second after the first run
            // and hidden one second later.
            string output = game.Run("wait 3;call TrainingManager.training1;call Item#13.ChoosePlayer;call TrainingManager.trainingpost;wait 0.5;show message;wait 1;show message;" +
                "call TrainingManager.training1;call Item#13.ChoosePlayer;call TrainingManager.trainingpost;show message", "8.Training");
            string[] shows = Game.Shows(output);
            Assert.Equal("message", Game.Line(shows[1], "message"));
            Assert.Contains("message (inactive)", shows[2]);
            // Only one post is recorded, yet the second attempt still shows the message.
            Assert.Equal(1, output.Split("post_insertdata").Length - 1);
            Assert.Equal("message", Game.Line(shows[3], "message"));
        }
    }

    [Fact]
    public void TrainingTimerEndsAndAsksAgain()
    {
        using (var game = new Game())
        {
            // Cuts the remaining time from 3725 to 3 seconds in the reply served as the training
            // player list, so after half a second the card timer reads 00:00:02.
            string players = File.ReadAllText(Path.Combine(game.ServerDir, "dramelio", "Get_myplayer", "get")).Replace("\"time_finish\":\"3725\"", "\"time_finish\":\"3\"");
            File.Delete(Path.Combine(game.ServerDir, "api", "Post_training", "get_player"));
            game.Reply("api/Post_training/get_player", players);
            string output = game.Run("wait 0.5;show Card#12;wait 2;show Card#12;wait 2", "8.Training");
            Assert.Contains("Timer Text \"00:00:02\"", Game.Shows(output)[1]);
            string last = Game.Shows(output)[2];
            // Searching only after the second wait skips the initial request, so a match shows the
            // ended countdown asked for the player list again.
            Assert.Contains("POST http://game.example/api/Post_training/get_player", last.Substring(last.IndexOf("> wait 2")));
        }
    }

    [Fact]
    public void ResetPrefClearsTheSpots()
    {
        using (var game = new Game())
        {
            // resetpref blanks the saved names of spots that held buildings, such as 1 and 4.
            game.Run("wait 3;call TrainingManager.resetpref", "8.Training");
            string prefs = game.Prefs();
            Assert.Contains("\"building1\":\"\"", prefs);
            Assert.Contains("\"building4\":\"\"", prefs);
        }
    }
}
