using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GraphicsWindow = Microsoft.SmallBasic.Library.GraphicsWindow;
using Primitive = Microsoft.SmallBasic.Library.Primitive;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a player does: the program started the way _Main starts it, the buttons of its window,
// its messages; and reads or sets the game's own variables and calls its own routines.
static class Game
{
    /// <summary>
    /// The game's compiled Small Basic program. Its variables and subroutines are non-public static
    /// fields and methods, reached by reflection.
    /// </summary>
    static readonly Type Program = Type.GetType("_SmallBasicProgram, BlockGame", true);
    const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
    static Form window;

    // Where the splash and the menu's title are written in red.
    public static readonly Rectangle SplashArea = new Rectangle(170, 160, 480, 80), TitleArea = new Rectangle(50, 20, 410, 60);
    public static bool SplashSeen;

    public static string Dir { get { return Microsoft.SmallBasic.Library.Program.Directory.ToString(); } }

    public static string WorldFile { get { return Path.Combine(Dir, "world.wld"); } }

    /// <summary>
    /// Names are the program's own variable names. For a name it lacks, GetField returns null and
    /// this throws.
    /// </summary>
    public static Primitive Get(string name) { return (Primitive)Program.GetField(name, Static).GetValue(null); }

    public static void Set(string name, Primitive value) { Program.GetField(name, Static).SetValue(null, value); }

    /// <summary>
    /// Subroutines take no arguments; values reach them through the program's variables or the
    /// Stack.
    /// </summary>
    public static void Call(string name) { Program.GetMethod(name, Static).Invoke(null, null); }

    // The program, started once for all the tests of this process; returns its window showing the main menu.
    public static Form Start()
    {
        if (window == null)
        {
            // _Main runs until the program ends, so it has a thread of its own. Being a background
            // thread, it does not keep the test process alive.
            new Thread(() => Call("_Main")) { IsBackground = true }.Start();
            // The main window is the form with no owner; messages are owned forms.
            window = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Owner == null));
            SplashSeen = WaitFor(() => Red(Picture(), SplashArea) > 1000 ? "" : null) != null;
            // The menu is up once its buttons show again after the pause menu's buttons were made.
            WaitUntil(() => Button("Quit Game") != null && window.Controls.OfType<Button>().Any(b => b.Text == "Return to Game"));
        }
        return window;
    }

    /// <summary>
    /// Polls every 20 ms until probe gives something other than null, and throws TimeoutException
    /// after the given time (15 s by default).
    /// </summary>
    public static T WaitFor<T>(Func<T> probe, int milliseconds = 15000) where T : class
    {
        var clock = Stopwatch.StartNew();
        T found;
        while ((found = probe()) == null)
        {
            if (clock.ElapsedMilliseconds > milliseconds) throw new TimeoutException();
            Thread.Sleep(20);
        }
        return found;
    }

    /// <summary>
    /// "" stands for true, because WaitFor needs a reference type.
    /// </summary>
    public static void WaitUntil(Func<bool> condition) { WaitFor(() => condition() ? "" : null); }

    // A key pressed or let go, given to the game as the window gives it.
    public static void Press(string key, bool down = true)
    {
        // Calls the library's non-public static Key(string, bool), the same route a window key
        // event takes.
        typeof(GraphicsWindow).GetMethod("Key", Static).Invoke(null, new object[] { key, down });
    }

    // Plays through the menu's Play Game, until the game's loop runs.
    public static void Play()
    {
        Start();
        Click("Play Game");
        // Waits for cgui to be 2 and renderreg to be filled.
        WaitUntil(() => Get("cgui") == 2 && Get("renderreg") != "");
    }

    // Escape: the pause menu, up once its buttons show.
    public static void Pause()
    {
        Press("Escape");
        WaitFor(() => Button("Return to Game"));
        Press("Escape", false);
    }

    // Leaves the game through a button of the pause menu, back to the main menu.
    public static void Leave(string caption)
    {
        Pause();
        Click(caption);
        WaitFor(() => Button("Play Game"));
    }

    // A world of air with stone where given ("x,y"), and the player at x,y with an empty hand, for the game's own ticks.
    public static void World(int x, int y, params string[] stones)
    {
        Primitive map = "";
        // The map has 53 columns of 30 rows, indexed map[x][y] from 1, with row 30 at the bottom.
        for (int i = 1; i <= 53; i++)
        {
            Primitive column = "";
            for (int j = 1; j <= 30; j++) column = Primitive.SetArrayValue(stones.Contains(i + "," + j) ? "stone" : "air", column, j);
            map = Primitive.SetArrayValue(column, map, i);
        }
        Set("map", map);
        Primitive pos = Primitive.SetArrayValue(y, Primitive.SetArrayValue(x, "", "x"), "y");
        Set("cpos", pos);
        Set("lpos", pos);
        // Clears the hand and the key state, so keys from an earlier test do not carry over.
        foreach (var name in new[] { "heldblock", "keydata", "gwlkey" }) Set(name, "");
    }

    public static void Put(int x, int y, string block)
    {
        var map = Get("map");
        // Small Basic arrays are values, so the column is rewritten and then stored back into the
        // map.
        Set("map", Primitive.SetArrayValue(Primitive.SetArrayValue(block, map[x], y), map, x));
    }

    // The bottom row of stone, and more stone.
    public static string[] Floor(params string[] more)
    {
        // For example, Floor("6,29") gives "1,30" through "53,30" and then "6,29".
        return Enumerable.Range(1, 53).Select(x => x + ",30").Concat(more).ToArray();
    }

    // One tick of the game's loop with these keys held.
    public static void Tick(params string[] keys)
    {
        // Keys are pressed, one gametick runs and the keys are let go, so they act in that tick
        // only.
        foreach (var key in keys) Press(key);
        Call("gametick");
        foreach (var key in keys) Press(key, false);
    }

    public static string Pos() { return (Get("cpos")["x"] + "," + Get("cpos")["y"]).ToString(); }

    public static string Block(int x, int y) { return Get("map")[x][y].ToString(); }

    // A button of the window that a player can see.
    public static Button Button(string caption)
    {
        // Buttons of other menus stay in Controls while hidden, so only visible ones count.
        return window.Controls.OfType<Button>().FirstOrDefault(b => b.Text == caption && b.Visible);
    }

    // Keys as the keyboard gives them through the X display to the window (xdotool's key commands).
    public static void Keyboard(string keys) { GameProcess.Xdotool("windowfocus --sync " + window.Handle + " " + keys); }

    public static void Click(string caption)
    {
        var button = WaitFor(() => Button(caption));
        // WinForms controls must be used on the window's thread, hence Invoke.
        window.Invoke((Action)button.PerformClick);
    }

    // Clicks a button that the game gives another caption.
    public static void Toggle(string caption, string next)
    {
        Click(caption);
        WaitFor(() => Button(next));
    }

    // The message the game shows: its title and text; it is closed with its OK button.
    public static string[] Message()
    {
        var message = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Owner != null && f.Visible));
        // Single throws unless the message has exactly one Label.
        var text = new[] { message.Text, message.Controls.OfType<Label>().Single().Text };
        message.Invoke((Action)(() => ((Button)message.AcceptButton).PerformClick()));
        // Waits for the message to close, so the next step does not find it again.
        WaitUntil(() => !message.Visible);
        return text;
    }

    public static int Red(Bitmap picture, Rectangle area)
    {
        int count = 0;
        // Clipping the area to the picture keeps GetPixel in range when the window is smaller.
        area.Intersect(new Rectangle(Point.Empty, picture.Size));
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (picture.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) count++;
        return count;
    }

    // The colour at the middle of a map cell.
    public static Color Cell(Bitmap picture, int x, int y) { return picture.GetPixel((x - 1) * 16 + 8, (y - 1) * 16 + 8); }

    public static Primitive SavedWorld() { return File.ReadAllText(WorldFile); }

    // What the window shows of the drawing surface and the shapes.
    public static Bitmap Picture()
    {
        var picture = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
        window.Invoke((Action)(() => window.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size))));
        return picture;
    }
}

// The game as its own process, in a folder of its own, used through the X display as a player uses it.
sealed class GameProcess : IDisposable
{
    /// <summary>
    /// A new folder for each instance keeps its world file apart from the in-process game's.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "blockgame-" + Guid.NewGuid().ToString("N"));
    readonly string[] before;
    readonly Process process;

    // The content files that ship with the game.
    public static readonly string[] Content = { "stone.b", "ground.gen" };

    public GameProcess()
    {
        Directory.CreateDirectory(Dir);
        foreach (var file in new[] { "BlockGame.exe", "SmallBasicLibrary.dll" }.Concat(Content))
            File.Copy(Path.Combine(Game.Dir, file), Path.Combine(Dir, file));
        // Windows that exist before the start are left out, so only this process's windows are
        // found.
        before = Windows("", "");
        process = Process.Start(new ProcessStartInfo("mono", "BlockGame.exe") { WorkingDirectory = Dir, UseShellExecute = false });
        // With no --onlyvisible, the hidden Return to Game button is found once the game has built
        // it.
        Game.WaitFor(() => Windows("Return to Game$", "").Except(before).FirstOrDefault());
    }

    static string[] Windows(string name, string only = "--onlyvisible")
    {
        // The name is anchored with ^ here, and callers add $, so only whole names match.
        var xdotool = Process.Start(new ProcessStartInfo("xdotool", "search " + only + " --name \"^" + name + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
        string output = xdotool.StandardOutput.ReadToEnd();
        xdotool.WaitForExit();
        return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    // This process's window of that name, once it can be seen.
    string Window(string name) { return Game.WaitFor(() => Windows(name + "$").Except(before).FirstOrDefault()); }

    /// <summary>
    /// Waits for xdotool to end, so its input is sent before the next step.
    /// </summary>
    public static void Xdotool(string arguments) { Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit(); }

    public void Click(string caption) { Xdotool("mousemove --window " + Window(caption) + " 10 10 click 1"); }

    public void Key(string key) { Xdotool("windowfocus --sync " + Window("The Block Game 1.0") + " key " + key); }

    public int ExitCode()
    {
        // Fails the test if the game has not ended within 15 s.
        Assert.True(process.WaitForExit(15000));
        return process.ExitCode;
    }

    public void Dispose()
    {
        // Deleting the folder also removes whatever the game wrote there.
        if (!process.HasExited) process.Kill();
        Directory.Delete(Dir, true);
    }
}
