/*
 * Tests of play. Most set up a small world with Game.World and drive single gametick calls with
 * held keys. Others go through Play, Pause and Leave in the shared program, or through a separate
 * GameProcess when the game must end. Tests that write the world file, or change blocktypes or
 * layergen, delete or restore them in finally.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.SmallBasic.Library;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// The player's and stone's colours as sampled at cell middles.
    /// </summary>
    static readonly Color Player = ColorTranslator.FromHtml("#18C4D1"), Stone = ColorTranslator.FromHtml("#6B6B6B");

    [Fact]
    public void NewWorldIsGeneratedAndDrawnAndThePlayerFallsToTheGround()
    {
        // With no world file, Play generates a new world: stone from row 25 down, with the player
        // falling to 1,24.
        System.IO.File.Delete(Game.WorldFile);
        Game.Play();
        Game.WaitUntil(() => Game.Pos() == "1,24");
        for (int x = 1; x <= 53; x++)
            for (int y = 1; y <= 30; y++) Assert.Equal(y >= 25 ? "stone" : "air", Game.Block(x, y));
        var picture = Game.Picture();
        Assert.Equal(Player.ToArgb(), Game.Cell(picture, 1, 24).ToArgb());
        Assert.Equal(Stone.ToArgb(), Game.Cell(picture, 1, 25).ToArgb());
        Assert.Equal(Color.White.ToArgb(), Game.Cell(picture, 1, 23).ToArgb());
        Game.Leave("Return to Menu");
    }

    [Fact]
    public void SavedWorldRestoresPositionMapHandAndOptions()
    {
        Game.Start();
        // The file holds pos, map, held, heldshown, autosave and heldlock. After loading, heldlock
        // shows up in the variable heldlm.
        Game.World(5, 9, "5,10");
        Primitive world = Primitive.SetArrayValue(Game.Get("cpos"), "", "pos");
        world = Primitive.SetArrayValue(Game.Get("map"), world, "map");
        world = Primitive.SetArrayValue("stone", world, "held");
        world = Primitive.SetArrayValue("False", world, "heldshown");
        world = Primitive.SetArrayValue("True", world, "autosave");
        world = Primitive.SetArrayValue(2, world, "heldlock");
        System.IO.File.WriteAllText(Game.WorldFile, world.ToString());
        try
        {
            Game.Play();
            Game.Pause();
            Assert.Equal("5,9", Game.Pos());
            Assert.Equal("stone", Game.Block(5, 10));
            Assert.Equal("air", Game.Block(5, 11));
            Assert.Equal("stone", Game.Get("heldblock").ToString());
            Assert.Equal(new[] { "False", "True", "2" }, new[] { "heldshown", "autosave", "heldlm" }.Select(n => Game.Get(n).ToString()));
            // With autosave True, pausing writes the world again, and it must equal the file that
            // was loaded.
            Assert.Equal(world.ToString(), Game.SavedWorld().ToString());
            Game.Click("Return to Menu");
            Game.WaitFor(() => Game.Button("Play Game"));
        }
        finally { System.IO.File.Delete(Game.WorldFile); }
    }

    [Fact]
    public void MovesOneCellATickAndJumpsFromTheGround()
    {
        Game.Start();
        Game.World(5, 29, Game.Floor());
        Game.Tick("Left");
        Assert.Equal("4,29", Game.Pos());
        Game.Tick("D");
        Assert.Equal("5,29", Game.Pos());
        // From the ground, Up jumps two cells, 29 to 27. Down then brings the player back to 29 in
        // one tick.
        Game.Tick("Up");
        Assert.Equal("5,27", Game.Pos());
        Game.Tick("S");
        Assert.Equal("5,29", Game.Pos());
        Game.Tick();
        Assert.Equal("5,29", Game.Pos());
    }

    [Fact]
    public void SolidBlocksAndTheGridsEdgesStopThePlayer()
    {
        Game.Start();
        Game.World(1, 30);
        // At 1,30 the grid's edges stop left and down moves, and the bottom edge counts as ground
        // for W.
        Game.Tick("A", "S");
        Assert.Equal("1,30", Game.Pos());
        Game.Tick("W");
        Assert.Equal("1,28", Game.Pos());
        Game.World(53, 30);
        Game.Tick("Right");
        Assert.Equal("53,30", Game.Pos());
        Game.World(5, 29, Game.Floor("4,29", "6,29", "5,28"));
        Game.Tick("Left", "Right", "Space");
        Assert.Equal("5,29", Game.Pos());
        Game.World(5, 10);
        // With no ground under 5,10, Up does not jump and the player falls one cell instead.
        Game.Tick("Up");
        Assert.Equal("5,11", Game.Pos());
    }

    [Fact]
    public void JumpsInABlockWithoutGravity()
    {
        Game.Start();
        var blocktypes = Game.Get("blocktypes");
        try
        {
            // Stone without gravity lets the player stand inside it at 5,20 without falling, yet
            // still jump from it.
            Game.Set("blocktypes", Primitive.SetArrayValue("placement=0;gravity=0;image=img:#8B4513;", blocktypes, "stone"));
            Game.World(5, 20, "5,20", "5,21");
            Game.Tick();
            Assert.Equal("5,20", Game.Pos());
            Game.Tick("Up");
            Assert.Equal("5,18", Game.Pos());
        }
        finally { Game.Set("blocktypes", blocktypes); }
    }

    [Fact]
    public void KeyMinesTheBlockIntoTheHandAndPlacesItBack()
    {
        Game.Start();
        Game.World(5, 29, Game.Floor("6,29"));
        Game.Tick("J");
        Assert.Equal("air", Game.Block(6, 29));
        Assert.Equal("stone", Game.Get("heldblock").ToString());
        var box = Game.Get("gui")[2][1];
        var held = Game.Get("heldblockobj");
        // The held block's image sits 32 pixels right of and 32 below the corner of the box at
        // gui[2][1].
        Assert.Equal(Shapes.GetLeft(box) + 32, Shapes.GetLeft(held));
        Assert.Equal(Shapes.GetTop(box) + 32, Shapes.GetTop(held));
        Game.Tick("J");
        Assert.Equal("stone", Game.Block(6, 29));
        Assert.Equal("", Game.Get("heldblock").ToString());
    }

    [Fact]
    public void PlacingNeedsAnOpenCellAndNeverPutsASolidBlockOnThePlayer()
    {
        Game.Start();
        Game.World(5, 29, Game.Floor());
        // Y with an empty hand places nothing.
        Game.Tick("Y");
        Assert.Equal("", Game.Get("heldblock").ToString());
        Game.Set("heldblock", "stone");
        // H and N both aim at cells the asserts show stay open, the player's own cell 5,29 among
        // them, so the hand keeps the stone; NumPad8 places it above, at 5,28.
        Game.Tick("H");
        Game.Tick("N");
        Assert.Equal("air", Game.Block(5, 29));
        Assert.Equal("stone", Game.Get("heldblock").ToString());
        Game.Tick("NumPad8");
        Assert.Equal("stone", Game.Block(5, 28));
        Assert.Equal("", Game.Get("heldblock").ToString());
    }

    [Fact]
    public void PauseMenuResumesAndSavesAndReturnsToTheMenu()
    {
        System.IO.File.Delete(Game.WorldFile);
        Game.Play();
        Game.WaitUntil(() => Game.Pos() == "1,24");
        Game.Pause();
        Game.Click("Return to Game");
        Game.WaitUntil(() => Game.Button("Return to Game") == null && Game.Get("cgui") == 2);
        Game.Pause();
        // Escape while paused also resumes. It is let go afterwards because Pause leaves the key
        // released.
        Game.Press("Escape");
        Game.WaitUntil(() => Game.Get("cgui") == 2);
        Game.Press("Escape", false);
        try
        {
            Game.Leave("Save and Return to Menu");
            var pos = Game.SavedWorld()["pos"];
            Assert.Equal("1,24", (pos["x"] + "," + pos["y"]).ToString());
        }
        finally { System.IO.File.Delete(Game.WorldFile); }
    }

    [Fact]
    public void SaveAndCloseWritesTheWorldAndEnds()
    {
        using (var game = new GameProcess())
        {
            game.Click("Play Game");
            game.Key("Escape");
            game.Click("Save and Close");
            Assert.Equal(0, game.ExitCode());
            // The world generated on Play has stone at 1,30, read from the file in the process's
            // own folder.
            Assert.Equal("stone", ((Primitive)System.IO.File.ReadAllText(Path.Combine(game.Dir, "world.wld")))["map"][1][30].ToString());
        }
    }

    [Fact]
    public void PauseOptionsChangeTheirCaptionsAndTheGameAndAreSaved()
    {
        System.IO.File.Delete(Game.WorldFile);
        Game.Play();
        Game.Pause();
        // Captions must match exactly, their runs of spaces included. Two lock toggles leave
        // heldlock at 2.
        Game.Toggle("Hide Held Block", "Show Held Block");
        Game.Toggle("Turn On  Pause-Save", "Turn Off Pause-Save");
        Game.Toggle("Top Lock    Held Block", "Bottom Lock Held Block");
        Game.Toggle("Bottom Lock Held Block", "Auto Pos    Held Block");
        Game.Click("Return to Game");
        var box = Game.Get("gui")[2][1];
        // Bottom lock moves the box's top to 480-192=288. With the held block hidden, the window's
        // middle column 64 pixels below that top shows white.
        Game.WaitUntil(() => Shapes.GetTop(box) == 480 - 192 && Game.Get("renderreg")[53][30] != "");
        Assert.Equal(Color.White.ToArgb(), Game.Picture().GetPixel(425, 288 + 64).ToArgb());
        try
        {
            // Return to Menu still writes the file here, because pause-save was turned on.
            Game.Leave("Return to Menu");
            var saved = Game.SavedWorld();
            Assert.Equal(new[] { "False", "True", "2" }, new[] { "heldshown", "autosave", "heldlock" }.Select(n => saved[n].ToString()));
        }
        finally { System.IO.File.Delete(Game.WorldFile); }
    }

    [Fact]
    public void LayerWithMinGivesAtLeastMinOfItsBlock()
    {
        Game.Start();
        var layergen = Game.Get("layergen");
        try
        {
            Primitive ore = "block=stone;altblock=air;start=5;end=5;order=1;weight=20;min=8;max=8;";
            // Only layer 1 of the game's list is kept, with this ore as layer 2, so row 5 holds
            // nothing but what the ore puts there.
            Game.Set("layergen", Primitive.SetArrayValue(ore, Primitive.SetArrayValue(layergen[1], "", 1), 2));
            Game.Call("generate");
            Assert.Equal(8, Enumerable.Range(1, 53).Count(x => Game.Block(x, 5) == "stone"));
            ore = "block=stone;altblock=air;start=5;end=5;order=1;weight=1;min=1;max=3;";
            Game.Set("layergen", Primitive.SetArrayValue(ore, Primitive.SetArrayValue(layergen[1], "", 1), 2));
            // With weight 1, generate must still finish. The 5-second wait turns a generate that
            // never ends into a failed assert rather than a hung run.
            Assert.True(Task.Run(() => Game.Call("generate")).Wait(5000));
            Assert.Equal(3, Enumerable.Range(1, 53).Count(x => Game.Block(x, 5) == "stone"));
        }
        finally { Game.Set("layergen", layergen); }
    }
}
