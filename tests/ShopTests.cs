/// <summary>
/// Drives the 6.Shop scene through Game.Run scripts and asserts on the returned text. Each script
/// step is a wait, a call on a scene object, or a show that dumps object state into that text. The
/// tests cover the pack list and header, a successful buy, a server refusal supplied through
/// Game.Reply, and the offline error panel.
/// </summary>
public class ShopTests
{
    [Fact]
    public void ListsThePacksAndTheHeader()
    {
        using (var game = new Game())
        {
            string output = game.Run("wait 2;show", "6.Shop");
            Assert.Contains("TxtStamina2 Text \"10 STAMINA\"", output);
            Assert.Contains("TxtPrice4 Text \"75000\"", output);
            Assert.Contains("TxtStamina Text \"10\"", output);
            Assert.Contains("TxtCoin Text \"250000\"", output);
        }
    }

    [Fact]
    public void BuyingUpdatesTheHeader()
    {
        using (var game = new Game())
        {
            // Pressing button 1 posts shop id 12. The header then moves from 10 to 20 stamina and
            // from 250000 to 232000 coins, the starting values asserted in the first test.
            string output = game.Run("wait 2;call APIshop.id_button 1;wait 2;show", "6.Shop");
            Assert.Contains("POST http://game-server.example/dramelio/post_shop/buy | id_user=1 | id_shop=12", output);
            Assert.Contains("TxtStamina Text \"20\"", output);
            Assert.Contains("TxtCoin Text \"232000\"", output);
            Assert.Equal("panelInfo", Game.Line(output, "panelInfo"));
            Assert.Contains("txtinfo Text \"Pembelian stamina sukses\"", output);
        }
    }

    [Fact]
    public void NotEnoughCoinLeavesTheHeader()
    {
        using (var game = new Game())
        {
            // The override answers the buy with a refusal, so the coin count must stay at 250000.
            game.Reply("dramelio/post_shop/buy", "{\"pesan\":\"koin tidak cukup\"}");
            string output = game.Run("wait 2;call APIshop.id_button 3;wait 2;show", "6.Shop");
            Assert.Contains("txtinfo Text \"Koin tidak cukup\"", output);
            Assert.Equal("panelInfo", Game.Line(output, "panelInfo"));
            Assert.Contains("TxtCoin Text \"250000\"", output);
        }
    }

    [Fact]
    public void OfflineShowsTheErrorPanel()
    {
        using (var game = new Game())
        {
            string output = game.Offline().Run("wait 2;show erorConnection", "6.Shop");
            Assert.Equal("panelErrConnection", Game.Line(output, "panelErrConnection"));
        }
    }
}
