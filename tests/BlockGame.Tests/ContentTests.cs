/*
 * Tests that put content files in the game's folder, or block types with actions into the game's
 * variables, then call the game's own routines (initgr, generate, renderall, act, gametick)
 * through Game and check the map, the player's cell, the held block and the drawn picture. Every
 * test runs in the one program that Game.Start shares across the process. Each test therefore puts
 * back, in finally, the game variables it changed and deletes the files it wrote, so later tests
 * see the game as it was. Action lists are built by Actions as nested arrays. Act pushes such a
 * list onto the stack named actions_i and then calls act.
 */
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Microsoft.SmallBasic.Library;
using Xunit;

public class ContentTests
{
    /// <summary>
    /// Saves an 8 by 8 image of one colour under that name in the game's folder, so a test can find
    /// its colour at a cell's middle pixel.
    /// </summary>
    static void Image(string name, Color color)
    {
        using (var image = new Bitmap(8, 8))
        {
            using (var g = Graphics.FromImage(image)) g.Clear(color);
            image.Save(Path.Combine(Game.Dir, name));
        }
    }

    // An action list as a block type holds it: each item a name and its arguments, split at spaces.
    static Primitive Actions(params string[] items)
    {
        Primitive list = "";
        for (int i = 0; i < items.Length; i++)
        {
            var words = items[i].Split(' ');
            Primitive args = "";
            for (int j = 1; j < words.Length; j++) args = Primitive.SetArrayValue(words[j], args, j);
            // Built from the inside out: {name=word}, then args added under "args", then the item
            // placed at index i+1, so the list counts from 1.
            list = Primitive.SetArrayValue(Primitive.SetArrayValue(args, Primitive.SetArrayValue(words[0], "", "name"), "args"), list, i + 1);
        }
        return list;
    }

    static void Act(params string[] items)
    {
        Stack.PushValue("actions_i", Actions(items));
        Game.Call("act");
    }

    [Fact]
    public void ContentFilesBesideTheGameAreReadAtStartAndDrawn()
    {
        Game.Start();
        // File.Delete on a file that does not exist does not throw, so the finally can delete
        // every name, including ones written later in the test.
        string[] names = { "brick.blocks", "brick.png", "wall.generator", "look.player", "face.png", "look.p" };
        // These variables are read before and written back after, because initgr and generate run
        // here with this test's files and later tests share the program.
        var saved = new[] { "blocktypes", "layergen", "imglstreg", "playerrenderdata" };
        var before = System.Array.ConvertAll(saved, Game.Get);
        try
        {
            Image("brick.png", Color.Firebrick);
            Primitive brick = "image=\\brick.png;placement=1;gravity=0;mineable=True;placeable=True;";
            System.IO.File.WriteAllText(Path.Combine(Game.Dir, "brick.blocks"), Primitive.SetArrayValue(brick, "", "brick").ToString());
            // Unescaped, the single entry wall holds "block=brick;start=10;end=10;order=2;". The
            // \= and \; keep those pairs inside the one entry instead of splitting them into
            // entries of their own.
            System.IO.File.WriteAllText(Path.Combine(Game.Dir, "wall.generator"), "wall=block\\=brick\\;start\\=10\\;end\\=10\\;order\\=2\\;;");
            System.IO.File.WriteAllText(Path.Combine(Game.Dir, "look.player"), "img:#FF00FF");
            Game.Call("initgr");
            Game.World(3, 9);
            Game.Call("generate");
            Game.Call("renderall");
            Assert.Equal("brick", Game.Block(5, 10));
            Assert.Equal("stone", Game.Block(5, 25));
            // Cell samples the pixel ((x-1)*16+8, (y-1)*16+8); for cell 5,10 that is (72,152).
            Assert.Equal(Color.Firebrick.ToArgb(), Game.Cell(Game.Picture(), 5, 10).ToArgb());
            Assert.Equal(Color.Magenta.ToArgb(), Game.Cell(Game.Picture(), 3, 9).ToArgb());
            Game.Set("heldblock", "brick");
            Game.Call("updaterenderheld");
            var held = Game.Get("heldblockobj");
            Assert.NotEqual("", held.ToString());
            // The held block's image must sit 32 pixels right of the left edge of the box at
            // gui[2][1].
            Assert.Equal(Shapes.GetLeft(Game.Get("gui")[2][1]) + 32, Shapes.GetLeft(held));

            // With look.player gone, the player's look comes from look.p, which names an image
            // file; the Lime check at the player's cell shows that image was used.
            System.IO.File.Delete(Path.Combine(Game.Dir, "look.player"));
            Image("face.png", Color.Lime);
            System.IO.File.WriteAllText(Path.Combine(Game.Dir, "look.p"), "\\face.png");
            Game.Call("initgr");
            Game.Call("renderall");
            Assert.Equal(Color.Lime.ToArgb(), Game.Cell(Game.Picture(), 3, 9).ToArgb());
        }
        finally
        {
            foreach (var name in names) System.IO.File.Delete(Path.Combine(Game.Dir, name));
            for (int i = 0; i < saved.Length; i++) Game.Set(saved[i], before[i]);
            // Emptying the hand and redrawing it keeps the brick's held image from showing in
            // later tests.
            Game.Set("heldblock", "");
            Game.Call("updaterenderheld");
        }
    }

    [Fact]
    public async Task BlockActionsRunWhenMinedPlacedEnteredAndLeft()
    {
        Game.Start();
        var blocktypes = Game.Get("blocktypes");
        try
        {
            Primitive ore = Primitive.SetArrayValue(Actions("setblockat stone 10 10"), "", "mine");
            ore = Primitive.SetArrayValue(Actions("setblockat air 10 10", "output"), ore, "place");
            Primitive gate = Primitive.SetArrayValue(Actions("setheldblock stone"), "", "enter");
            gate = Primitive.SetArrayValue(Actions("position 20 28"), gate, "leave");
            // ore is the stone type with an "action" entry added. gate is a type of its own with
            // no placement and no gravity, whose enter and leave actions run as the player walks
            // onto and off it.
            Primitive types = Primitive.SetArrayValue(Primitive.SetArrayValue(ore, blocktypes["stone"], "action"), blocktypes, "ore");
            Game.Set("blocktypes", Primitive.SetArrayValue(Primitive.SetArrayValue(gate, "placement=0;gravity=0;image=img:#FFD700;", "action"), types, "gate"));
            // The player stands at 5,29 with ore to the right and gate to the left, so J works on
            // the ore and Left walks onto, then off, the gate.
            Game.World(5, 29, Game.Floor());
            Game.Put(6, 29, "ore");
            Game.Put(4, 29, "gate");
            Game.Tick("J");
            Assert.Equal("stone", Game.Block(10, 10));
            // Placing runs an output action. The tick runs on another thread so the message can be
            // read and closed here while that tick waits on it; the output has no text, hence "".
            var place = Task.Run(() => Game.Tick("J"));
            Assert.Equal("", Game.Message()[1]);
            await place;
            Assert.Equal("air", Game.Block(10, 10));
            Game.Tick("Left");
            Assert.Equal("stone", Game.Get("heldblock").ToString());
            // The second Left leaves the gate, and the leave action moves the player to 20,28.
            Game.Tick("Left");
            Assert.Equal("20,28", Game.Pos());
        }
        finally { Game.Set("blocktypes", blocktypes); }
    }

    [Fact]
    public void KeysReachTheGameAgainOnceAnOutputMessageIsClosed()
    {
        Game.Start();
        var blocktypes = Game.Get("blocktypes");
        try
        {
            Primitive portal = Primitive.SetArrayValue(Actions("output Entered"), "", "enter");
            // gravity=1 lets the player fall from 5,1 down to the portal at 5,29.
            Game.Set("blocktypes", Primitive.SetArrayValue(Primitive.SetArrayValue(portal, "placement=0;gravity=1;image=img:#8A2BE2;", "action"), blocktypes, "portal"));
            Game.World(5, 1, Game.Floor());
            Game.Put(5, 29, "portal");
            // The world file holds only pos and map, so Play loads this world instead of
            // generating one.
            System.IO.File.WriteAllText(Game.WorldFile, Primitive.SetArrayValue(Game.Get("map"), Primitive.SetArrayValue(Game.Get("cpos"), "", "pos"), "map").ToString());
            Game.Play();
            Game.Keyboard("key Shift_L"); // the window has the keyboard while the player falls to the portal
            Assert.Equal("Entered", Game.Message()[1]);
            // Right is held down until the position changes. This shows the real keyboard reaches
            // the game again after the message is closed.
            Game.Keyboard("keydown Right");
            Game.WaitUntil(() => Game.Pos() != "5,29");
            Game.Keyboard("keyup Right");
            Game.Leave("Return to Menu");
        }
        finally
        {
            Game.Set("blocktypes", blocktypes);
            System.IO.File.Delete(Game.WorldFile);
        }
    }

    [Fact]
    public void MineAndPlaceWorkAroundThePlayerAndSaveWritesTheWorld()
    {
        Game.Start();
        Game.World(5, 29, Game.Floor("6,29"));
        try
        {
            // As these asserts show, directions count clockwise from the cell above: 1 is 5,28, 2
            // is 6,28, 3 is 6,29 and 4 is 6,30 for a player at 5,29.
            Act("mine 3", "place 1", "save");
            Assert.Equal("air", Game.Block(6, 29));
            Assert.Equal("stone", Game.Block(5, 28));
            Assert.Equal("stone", Game.SavedWorld()["map"][5][28].ToString());
            // "place 2 stone" names its block instead of using the hand, and "mine 4 True" leaves
            // the hand empty.
            Act("place 2 stone", "mine 4 True");
            Assert.Equal("stone", Game.Block(6, 28));
            Assert.Equal("air", Game.Block(6, 30));
            Assert.Equal("", Game.Get("heldblock").ToString());
        }
        finally { System.IO.File.Delete(Game.WorldFile); }
    }

    [Fact]
    public void MovesStopAtTheGridsEdgesAndDefaultToOneCell()
    {
        Game.Start();
        Game.World(2, 2);
        // Moves are clamped to the grid, 1..53 across and 1..30 down. "left 5" from x 2 stops at
        // 1, and a move with no count goes one cell.
        Act("left 5", "up");
        Assert.Equal("1,1", Game.Pos());
        Act("right 100", "down 100");
        Assert.Equal("53,30", Game.Pos());
        Act("left", "up");
        Assert.Equal("52,29", Game.Pos());
    }

    [Fact]
    public void ActionsIgnoreCellsOffTheGridAndBlockTypesThatDoNotExist()
    {
        Game.Start();
        Game.World(5, 29, Game.Floor());
        // Each of these names an off-grid cell (x 0, y 31) or an unknown block type, so none of
        // them changes the position, the map or the hand.
        Act("position 0 5", "position 5 31", "setblock nothing", "setblockat nothing 5 30", "mineat 5 31", "placeat 0 29");
        Assert.Equal("5,29", Game.Pos());
        Assert.Equal("air", Game.Block(5, 29));
        Assert.Equal("stone", Game.Block(5, 30));
        Assert.Equal("", Game.Get("heldblock").ToString());
        Act("mineat 5 30", "setheldblock nothing");
        Assert.Equal("air", Game.Block(5, 30));
        Assert.Equal("stone", Game.Get("heldblock").ToString());
        // setheldblock with no argument empties the hand.
        Act("placeat 5 30", "setheldblock stone", "setheldblock");
        Assert.Equal("stone", Game.Block(5, 30));
        Assert.Equal("", Game.Get("heldblock").ToString());
    }
}
