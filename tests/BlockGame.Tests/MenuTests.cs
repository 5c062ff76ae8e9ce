/*
 * Tests of the main menu. They check the window and splash, the About message, Reset's handling of
 * the world file, and Quit, which runs in a separate GameProcess because it ends the program.
 */
using System.Drawing;
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheSplashThenTheMenu()
    {
        var window = Game.Start();
        Assert.Equal("The Block Game 1.0", window.Text);
        Assert.Equal(new Size(850, 480), window.ClientSize);
        Assert.Equal(Color.Gray.ToArgb(), window.BackColor.ToArgb());
        foreach (var caption in new[] { "Play Game", "Reset Game", "About Game", "Quit Game" }) Assert.NotNull(Game.Button(caption));
        Assert.True(Game.SplashSeen);
        var menu = Game.Picture();
        Assert.Equal(0, Game.Red(menu, Game.SplashArea));
        Assert.True(Game.Red(menu, Game.TitleArea) > 1000);
    }

    [Fact]
    public void AboutShowsTheMessageAndReturnsToTheMenu()
    {
        Game.Start();
        Game.Click("About Game");
        Assert.Equal(new[] { "The Block Game 1.0", "About The Block Game - By Sample Author" }, Game.Message());
        // butd must read False before the menu's buttons are checked again after the message
        // closes.
        Game.WaitUntil(() => Game.Get("butd") == "False");
        Assert.NotNull(Game.Button("Play Game"));
    }

    [Fact]
    public void ResetDeletesTheWorldOrSaysItFailed()
    {
        Game.Start();
        File.WriteAllText(Game.WorldFile, "pos=x\\=1\\;y\\=1\\;;");
        Game.Click("Reset Game");
        Assert.Equal("Deleted World!", Game.Message()[1]);
        Assert.False(File.Exists(Game.WorldFile));
        // A directory at the world file's path makes the delete fail, so the failure message
        // shows.
        Directory.CreateDirectory(Game.WorldFile);
        try
        {
            Game.Click("Reset Game");
            Assert.Equal("Delete World Failed!", Game.Message()[1]);
        }
        finally { Directory.Delete(Game.WorldFile); }
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        using (var game = new GameProcess())
        {
            game.Click("Quit Game");
            Assert.Equal(0, game.ExitCode());
        }
    }
}
