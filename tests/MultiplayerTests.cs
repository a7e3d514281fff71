/*
 * Runs two copies of the example as host and client on a local port and checks hosting, joining
 * and its errors, the level passed from host to client, a race with a winner, disconnects and
 * chat. Named sets each copy's nickname, Host opens a lobby and picks a level, Join fills in the
 * manual connection form, and Lobby combines them into a connected pair. Waits that depend on the
 * other copy pass it to Until, which steps both copies five frames at a time so the messages
 * between them are handled. Each test takes its own port.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Types the nickname into field 1 of Player Options and returns to the multiplayer page.
    /// </summary>
    private static Peer Named(string nickname)
    {
        var peer = new Peer();
        peer.Do("click Multiplayer", "click Player Options", "type 1 " + nickname, "click Back");
        return peer;
    }

    private static void Host(Peer host, int port, string password = "")
    {
        // Field 1 of the host form is the port and field 2 the password; the lobby is ready only
        // once the server's welcome line appears.
        host.Do("click Host a Lobby", "type 1 " + port, "type 2 " + password, "click Host");
        host.Until("[Server] Welcome to");
        host.Choose("Unusual Downtown");
    }

    private static string Join(Peer client, int port, string password = "")
    {
        // On the manual connection form the port is field 2 and the password field 3.
        return client.Do("click Manual Connection", "type 2 " + port, "type 3 " + password, "click Connect");
    }

    private static (Peer host, Peer client) Lobby(int port)
    {
        Peer host = Named("Hana");
        Host(host, port);
        Peer client = Named("Carl");
        Join(client, port);
        // Both sides wait for the join message, each stepping the other, so the pair is connected
        // when returned; the caller disposes both.
        client.Until("Carl has joined the game.", host);
        host.Until("Carl has joined the game.", client);
        return (host, client);
    }

    [Fact]
    public void HostingOpensTheLobbyWithTheWelcomeAndBackClosesIt()
    {
        using var host = Named("Hana");
        // An empty port leaves the host form open and throws nothing.
        string noPort = host.Do("click Host a Lobby", "type 1 ", "click Host");
        Assert.Contains("[- Host]", noPort);
        Assert.DoesNotContain("Exception", noPort);
        // The port field drops the letter, keeping only 4711.
        Assert.Contains("{1: 4711}", host.Do("type 1 4711a"));
        Assert.Contains("{2: secret}", host.Do("type 2 secret"));
        host.Do("click Host");
        host.Until("[Server] Welcome to");
        string lobby = host.Choose("Unusual Downtown");
        foreach (string shown in new[] { "[- Start the game]", "[Unusual Downtown]  [1/4]", "[- Game Mode] (disabled)", "[- Options]", "[- Player Options]", "[- Back]" })
        {
            Assert.Contains(shown, lobby);
        }
        Assert.Contains("[- Solo]", host.Do("click Back"));
        host.Do("click Multiplayer", "click Host a Lobby", "click Host");
        // Leaving the lobby and hosting again shows a single welcome, so the old chat is not
        // carried over.
        Assert.Single(Regex.Matches(host.Until("[Server] Welcome to"), "Welcome"));
    }

    [Fact]
    public void JoiningShowsTheClientLobbyAndBothChatsOrTheError()
    {
        using var host = Named("Hana");
        Host(host, 47102, "pw");
        using var client = Named("Carl");
        // A wrong password, and then a port with no server, each end on an error page with Back;
        // an empty port leaves the form on Connect.
        Join(client, 47102, "bad");
        Assert.Contains("[- Back]", client.Until("- Error : InvalidPassword"));
        client.Do("click Back", "click Multiplayer");
        Join(client, 47199, "pw");
        Assert.Contains("[- Back]", client.Until("- Error : ConnectionFailed"));
        client.Do("click Back", "click Multiplayer");
        Assert.Contains("[- Connect]", client.Do("click Manual Connection", "type 2 ", "click Connect"));
        client.Do("click Back");
        string connecting = Join(client, 47102, "pw");
        // The client shows a connecting page with Cancel until the join message reaches it.
        Assert.Contains("- Connecting..", connecting);
        Assert.Contains("[- Cancel]", connecting);
        string lobby = client.Until("Carl has joined the game.", host);
        foreach (string shown in new[] { "- Level : Unusual Downtown", "[- Options]", "[- Player Options]", "[- Back]" })
        {
            Assert.Contains(shown, lobby);
        }
        host.Until("Carl has joined the game.", client);
    }

    [Fact]
    public void TheHostsLevelReachesTheClientAtOnceAndAClientThatJoinsLater()
    {
        using var host = Named("Hana");
        Host(host, 47103);
        Assert.Contains("[Blast Tendency]  [2/4]", host.Do("click Unusual Downtown"));
        using var client = Named("Carl");
        Join(client, 47103);
        // A level picked before the client joined is sent on joining, and a later change is sent
        // at once.
        client.Until("- Level : Blast Tendency", host);
        host.Do("click Blast Tendency");
        client.Until("- Level : Elevated Highground", host);
    }

    [Fact]
    public void TheRaceLoadsOnBothTheFirstAtTheDoorWinsAndTheHostLoadsTheNext()
    {
        var (host, client) = Lobby(47104);
        // Lobby returns a tuple, so these using blocks dispose both peers, even when an assertion
        // fails.
        using (host)
        using (client)
        {
            Assert.Contains("NETWORK", host.Do("click Start the game"));
            client.Until("== UnusualDowntown");
            string paused = client.Do("press Escape");
            // A client's pause menu lets time run and has no server options; only the host's has
            // them.
            Assert.Contains("time x1", paused);
            Assert.DoesNotContain("Server Options", paused);
            Assert.Contains("[- Server Options]", host.Do("press Escape"));
            client.Do("press Escape");
            host.Do("press Escape");
            // The client reaches the door first, so both copies name Carl as the winner.
            Assert.Contains("- Winner : Carl", client.Do("hold W 180"));
            host.Until("- Winner : Carl");
            host.Do("click Change Server Settings", "click Unusual Downtown", "click Blast Tendency", "click Elevated Highground");
            // The host's settings cycle through the four levels back to the first, and one more
            // click picks Blast Tendency, which Start loads on both copies.
            Assert.Contains("[   - Unusual Downtown [1/4]]", host.Do("click Wanderer Hideout"));
            host.Do("click Unusual Downtown");
            Assert.Contains("== BlastTendency", host.Do("click Start"));
            client.Until("== BlastTendency");
            Assert.Contains("- Winner : Hana", host.Do("hold W 250"));
            client.Until("- Winner : Hana");
            host.Do("click Restart");
            // After the host restarts, the client must stop showing the result.
            client.Until("- Winner : Hana", host, false);
            Assert.Contains("[- Solo]", client.Do("press Escape", "click Disconnect"));
            Assert.Contains("[- Solo]", host.Do("press Escape", "click Disconnect"));
        }
    }

    [Fact]
    public void LeavingTheLobbyIsShownInTheHostsChatAndAHostThatGoesAwayInTheClientsMenu()
    {
        var (host, client) = Lobby(47105);
        using (host)
        using (client)
        {
            client.Do("click Back");
            // The host's chat reports the leaving client without a name and the rejoin with the
            // name again.
            host.Until("Someone disconnected from the game");
            client.Do("click Multiplayer");
            Join(client, 47105);
            host.Until("Carl has joined the game.\nSomeone disconnected from the game\nCarl has joined the game.", client);
            host.Do("quit");
            // When the host quits, a client in the lobby gets an error page with Back.
            Assert.Contains("[- Back]", client.Until("- Error : Disconnected from Server"));
        }
    }

    [Fact]
    public void AHostThatGoesAwayDuringTheRaceLeavesTheClientTheDisconnectedPause()
    {
        var (host, client) = Lobby(47106);
        using (host)
        using (client)
        {
            host.Do("click Start the game");
            client.Until("NETWORK");
            host.Do("quit");
            // A client in the middle of a race instead gets a pause page offering to go on alone
            // or return to the main menu.
            string paused = client.Until("- Disconnected from Server");
            Assert.Contains("[- Continue in Singleplayer]", paused);
            Assert.Contains("[- Main Menu]", paused);
        }
    }

    [Fact]
    public void ALineTypedInTheChatShowsOnBothPeers()
    {
        var (host, client) = Lobby(47107);
        using (host)
        using (client)
        {
            // Return sends the text of field 1, and the line appears with the sender's nickname on
            // both copies.
            Assert.Contains("Carl : hello there", client.Do("type 1 hello there", "press Return"));
            host.Until("Carl : hello there");
            host.Do("type 1 hi Carl", "press Return");
            client.Until("Hana : hi Carl", host);
        }
    }
}
