/*
 * Builds the Small Basic game's three screens and then runs the menu and game loop. Group 1 is the
 * main menu, group 2 is the held-block overlay and group 3 is the pause menu. Every shape and
 * button handle is stored in the shared two-level array gui, keyed by group and slot. initrunner
 * must run before runtime, because runtime compares clicks against the handles that initrunner
 * stores. runtime then polls butd and lbut for menu clicks. While ingame is set, it loads or
 * creates the world, calls gametick every 80 ms, and afterwards optionally saves the world and
 * returns to the menu.
 */
using Microsoft.SmallBasic.Library;

internal sealed partial class _SmallBasicProgram {
    private static void setgui(Primitive group, Primitive slot, Primitive value) {
        // Small Basic arrays are values, so the group's row is read, updated and written back into
        // gui. For example, setgui(1, 2, b) takes gui[1], sets its slot 2 to b, then stores that
        // row under key 1 again.
        gui = Primitive.SetArrayValue(Primitive.SetArrayValue(value, Primitive.GetArrayValue(gui, group), slot), gui, group);
    }

    private static Primitive getgui(Primitive group, Primitive slot) {
        return Primitive.GetArrayValue(Primitive.GetArrayValue(gui, group), slot);
    }

    internal static void initrunner() {
        GraphicsWindow.FontSize = 48;
        GraphicsWindow.PenColor = "Red";
        GraphicsWindow.BrushColor = "Red";
        setgui(1, 1, Shapes.AddText("The Block Game"));
        Shapes.Move(getgui(1, 1), 50, 20);
        GraphicsWindow.FontSize = 24;
        GraphicsWindow.PenColor = "Black";
        GraphicsWindow.BrushColor = "Black";
        setgui(1, 2, Controls.AddButton("Play Game", 50, 135));
        setgui(1, 3, Controls.AddButton("Reset Game", 50, 235));
        setgui(1, 4, Controls.AddButton("About Game", 50, 335));
        setgui(1, 5, Controls.AddButton("Quit Game", 50, 435));
        // cgui is set to the group just built around each hidegui call and then reset to 0, so
        // each group starts hidden.
        cgui = 1;
        hidegui();
        cgui = 0;
        GraphicsWindow.PenColor = "Silver";
        GraphicsWindow.BrushColor = "Silver";
        setgui(2, 1, Shapes.AddRectangle(128, 128));
        // Centres the 128-pixel square on an 850-wide layout, giving x = 850/2 - 64 = 361. It sits
        // 64 pixels above the bottom edge, at y = Height - 192.
        Shapes.Move(getgui(2, 1), (Primitive)850d / (Primitive)2d - (Primitive)64d, GraphicsWindow.Height - ((Primitive)128d + (Primitive)64d));
        Shapes.SetOpacity(getgui(2, 1), 50);
        heldbackobj = getgui(2, 1);
        // Slot 2 starts empty, so heldblockobj is also empty until something else assigns it.
        setgui(2, 2, "");
        heldblockobj = getgui(2, 2);
        heldblock = "";
        heldpos = "True";
        heldshown = "True";
        cgui = 2;
        hidegui();
        cgui = 0;
        GraphicsWindow.PenColor = "Black";
        GraphicsWindow.BrushColor = "Gray";
        // Full-window grey overlay at 75 opacity that dims the game behind the pause menu.
        setgui(3, 1, Shapes.AddRectangle(GraphicsWindow.Width, GraphicsWindow.Height));
        Shapes.Move(getgui(3, 1), 0, 0);
        Shapes.SetOpacity(getgui(3, 1), 75);
        GraphicsWindow.BrushColor = "Black";
        GraphicsWindow.FontSize = 24;
        setgui(3, 2, Shapes.AddText("Game Paused"));
        Shapes.Move(getgui(3, 2), (Primitive)850d / (Primitive)2d, 40);
        // Left-column buttons sit at x = 850/8 = 106.25. The three option buttons further down use
        // 5 × 106.25 = 531.25 as a right column.
        setgui(3, 3, Controls.AddButton("Return to Menu", (Primitive)850d / (Primitive)8d, 185));
        setgui(3, 4, Controls.AddButton("Save and Return to Menu", (Primitive)850d / (Primitive)8d, 265));
        setgui(3, 5, Controls.AddButton("Close Game", (Primitive)850d / (Primitive)8d, 425));
        setgui(3, 6, Controls.AddButton("Return to Game", (Primitive)850d / (Primitive)8d, 105));
        setgui(3, 7, Controls.AddButton("Save and Close", (Primitive)850d / (Primitive)8d, 345));
        setgui(3, 8, Controls.AddButton("Hide Held Block", (Primitive)5d * ((Primitive)850d / (Primitive)8d), 265));
        setgui(3, 9, Controls.AddButton("Turn On  Pause-Save", (Primitive)5d * ((Primitive)850d / (Primitive)8d), 425));
        setgui(3, 10, Controls.AddButton("Top Lock    Held Block", (Primitive)5d * ((Primitive)850d / (Primitive)8d), 345));
        cgui = 3;
        hidegui();
        cgui = 0;
        // Handlers are attached only after every group exists and is hidden.
        Controls.ButtonClicked += new SmallBasicCallback(onbut);
        GraphicsWindow.KeyDown += new SmallBasicCallback(onkeydown);
        GraphicsWindow.KeyUp += new SmallBasicCallback(onkeyup);
    }

    internal static void runtime() {
        cgui = 1;
        showgui();
        // The loop never exits by itself; the program stops only through the Program.End calls.
        while (Primitive.ConvertToBoolean("True"))
        {
            // lbut holds the clicked button's name, which is matched against the handles stored by
            // initrunner.
            if (Primitive.ConvertToBoolean(butd))
            {
                if (Primitive.ConvertToBoolean(lbut == getgui(1, 2)))
                {
                    // Clearing lbut keeps the same click from matching again on the next pass.
                    lbut = "";
                    ingame = "True";
                    hidegui();
                }
                else if (Primitive.ConvertToBoolean(lbut == getgui(1, 3)))
                {
                    lbut = "";
                    // Any result other than "SUCCESS" is reported as a failed delete.
                    chkdel = File.DeleteFile(worldp);
                    Sound.PlayChime();
                    if (Primitive.ConvertToBoolean(chkdel == (Primitive)"SUCCESS"))
                    {
                        GraphicsWindow.ShowMessage("Deleted World!", apptit);
                        keydata = "";
                    }
                    else
                    {
                        GraphicsWindow.ShowMessage("Delete World Failed!", apptit);
                        keydata = "";
                    }
                }
                else if (Primitive.ConvertToBoolean(lbut == getgui(1, 4)))
                {
                    lbut = "";
                    Sound.PlayChime();
                    GraphicsWindow.ShowMessage("About The Block Game - By Sample Author", apptit);
                    keydata = "";
                }
                else if (Primitive.ConvertToBoolean(lbut == getgui(1, 5)))
                {
                    lbut = "";
                    Program.End();
                }
                // butd is cleared even when lbut matched none of the four menu buttons, so such a
                // click is dropped.
                butd = "False";
            }
            if (Primitive.ConvertToBoolean(ingame))
            {
                // Makes group 2 current, so the showgui call after loading shows the held-block
                // overlay.
                cgui = 2;
                Shapes.SetText(sptxt, "Loading Game...");
                Shapes.ShowShape(sptxt);
                world = File.ReadContents(worldp);
                cpos = "";
                map = "";
                keydata = "";
                // An empty read is treated as no saved world, and a new world is built with the
                // player at x = 1, y = 1.
                if (Primitive.ConvertToBoolean(world == (Primitive)""))
                {
                    cpos = Primitive.SetArrayValue(1, cpos, "x");
                    cpos = Primitive.SetArrayValue(1, cpos, "y");
                    lpos = cpos;
                    world = Primitive.SetArrayValue(cpos, world, "pos");
                    generate();
                    // map was reset above, so what gets stored is whatever generate leaves in it.
                    world = Primitive.SetArrayValue(map, world, "map");
                    world = Primitive.SetArrayValue("True", world, "heldshown");
                    heldshown = Primitive.GetArrayValue(world, "heldshown");
                    world = Primitive.SetArrayValue("False", world, "autosave");
                    autosave = Primitive.GetArrayValue(world, "autosave");
                    world = Primitive.SetArrayValue(0, world, "heldlock");
                    heldlm = Primitive.GetArrayValue(world, "heldlock");
                    heldblock = "";
                }
                else
                {
                    // These keys must match the ones written by the save step below (pos, map,
                    // heldshown, autosave, held, heldlock), or loaded values come back empty.
                    cpos = Primitive.GetArrayValue(world, "pos");
                    map = Primitive.GetArrayValue(world, "map");
                    heldshown = Primitive.GetArrayValue(world, "heldshown");
                    autosave = Primitive.GetArrayValue(world, "autosave");
                    heldblock = Primitive.GetArrayValue(world, "held");
                    heldlm = Primitive.GetArrayValue(world, "heldlock");
                }
                Shapes.HideShape(sptxt);
                showgui();
                updaterenderheld();
                renderall();
                while (Primitive.ConvertToBoolean(ingame))
                {
                    gametick();
                    // Each game tick is followed by an 80 ms pause.
                    Program.Delay(80);
                }
                // Clearing these flags keeps the next session from starting paused or skipping.
                pausenow = "False";
                skipnow = "False";
                hidegui();
                // The world is written back only when saveworld is set, so leaving without it
                // discards the session's changes.
                if (Primitive.ConvertToBoolean(saveworld))
                {
                    saveworld = "False";
                    Shapes.SetText(sptxt, "Saving Game...");
                    Shapes.ShowShape(sptxt);
                    world = Primitive.SetArrayValue(cpos, world, "pos");
                    world = Primitive.SetArrayValue(map, world, "map");
                    world = Primitive.SetArrayValue(heldshown, world, "heldshown");
                    world = Primitive.SetArrayValue(autosave, world, "autosave");
                    world = Primitive.SetArrayValue(heldlm, world, "heldlock");
                    world = Primitive.SetArrayValue(heldblock, world, "held");
                    File.WriteContents(worldp, world);
                    Shapes.HideShape(sptxt);
                }
                // The end check comes after saving, so a save-and-close request writes the file
                // before the program stops.
                if (Primitive.ConvertToBoolean(toend))
                {
                    Program.End();
                }
                // World state is cleared so the next Play reloads everything from the file.
                keydata = "";
                world = "";
                cpos = "";
                map = "";
                cgui = 1;
                showgui();
            }
            // A 40 ms pause between polls of the menu loop.
            Program.Delay(40);
        }
    }
}
