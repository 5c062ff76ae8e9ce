/*
 * Runs one tick of play for the player at cpos on a grid where x runs from 1 to 53 and y runs from
 * 1 to 30, with y growing downward. Unless a pause or skip is pending, the tick applies one
 * gravity step and then the jump, left, right and down keys from keydata. Each of these checks the
 * placement and gravity fields that blocktypes holds for the block id stored in map[x][y]. Every
 * move fills nextrenderarr, calls render and empties it again, and checkentlev, act and lpos =
 * cpos run between phases. Escape or pausenow opens the pause menu (gui 3), can save the world to
 * worldp, and then polls until a button or Escape changes cgui.
 */
using Microsoft.SmallBasic.Library;

internal sealed partial class _SmallBasicProgram
{
    /// <summary>
    /// All state is shared through static fields of the partial class; act runs at the start, after
    /// each movement phase, and once more at the end even when the pause menu was shown.
    /// </summary>
    internal static void gametick()
    {
        act();
        // A pending skip or pause suppresses all movement for this tick. skipnow lasts one tick
        // because it is cleared here, while pausenow stays set so the pause block below still
        // opens.
        if (Primitive.ConvertToBoolean(Primitive.op_Or(pausenow, skipnow)))
        {
            skipnow = "False";
        }
        else
        {
            // Falls one cell when all of these hold: the player's cell has gravity 1 and is not
            // placement 1, y is above the bottom row 30, and the cell below is not placement 1.
            // op_And evaluates every operand, so map[x][31] is still looked up at y = 30, and only
            // the y test decides that case.
            if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y"))), "gravity") == 1, Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y"))), "placement") != 1), Primitive.GetArrayValue(cpos, "y") < 30), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y") + 1)), "placement") != 1)))
            {
                // Emptied first so it holds only this move's two entries, keyed "x,y": a fall from
                // 5,10 to 5,11 gives "5,10" = 1 for the old cell and "5,11" = 2 for the new one.
                nextrenderarr = "";
                nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
                cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") + 1, cpos, "y");
                nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
                render();
                // Cleared after render so no later phase of this tick carries these cells along.
                nextrenderarr = "";
            }
            checkentlev();
            act();
            // lpos records the position the next phase starts from.
            lpos = cpos;
            if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Primitive.GetArrayValue(keydata, "Up"), Primitive.GetArrayValue(keydata, "W")), Primitive.GetArrayValue(keydata, "Space"))))
            {
                // A jump needs support (the cell below is placement 1, or y is 30) or a gravity-0
                // cell to stand in, plus a cell above that is not placement 1 and y not equal to
                // 1. Because of the or-group, a gravity-0 cell lets the player rise with nothing
                // underneath.
                if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(Primitive.op_Or(Primitive.op_Or(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y") + 1)), "placement") == 1, Primitive.GetArrayValue(cpos, "y") == 30), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y"))), "gravity") == 0), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y") - 1)), "placement") != 1), Primitive.GetArrayValue(cpos, "y") != 1)))
                {
                    nextrenderarr = "";
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
                    cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") - 1, cpos, "y");
                    // A second cell is added when the cell above the new position is not placement
                    // 1, the new y is above 2 and the new cell has nonzero gravity, so the result
                    // never passes row 1. Example: at y 10 on solid ground with open gravity-1
                    // cells at 9 and 8, the jump ends at y 8. If cell 9 has gravity 0, it stops at
                    // y 9.
                    if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y") - 1)), "placement") != 1, Primitive.GetArrayValue(cpos, "y") > 2), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y"))), "gravity") != 0)))
                    {
                        cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") - 1, cpos, "y");
                    }
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
                    render();
                    nextrenderarr = "";
                }
            }
            checkentlev();
            act();
            lpos = cpos;
            if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(keydata, "Left"), Primitive.GetArrayValue(keydata, "A"))))
            {
                // Left or A moves one column left unless the cell there is placement 1 or x is
                // already at the left edge, column 1.
                if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x") - 1), Primitive.GetArrayValue(cpos, "y"))), "placement") != 1, Primitive.GetArrayValue(cpos, "x") != 1)))
                {
                    nextrenderarr = "";
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
                    cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") - 1, cpos, "x");
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
                    render();
                    nextrenderarr = "";
                }
            }
            checkentlev();
            act();
            lpos = cpos;
            if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(keydata, "Right"), Primitive.GetArrayValue(keydata, "D"))))
            {
                // Column 53 is the right edge; otherwise the same rule as moving left.
                if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x") + 1), Primitive.GetArrayValue(cpos, "y"))), "placement") != 1, Primitive.GetArrayValue(cpos, "x") != 53)))
                {
                    nextrenderarr = "";
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
                    cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + 1, cpos, "x");
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
                    render();
                    nextrenderarr = "";
                }
            }
            checkentlev();
            act();
            lpos = cpos;
            if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(keydata, "Down"), Primitive.GetArrayValue(keydata, "S"))))
            {
                // Down or S steps one cell unless the cell below is placement 1 or y is 30. It is
                // independent of the gravity step, so one tick can move down twice, and in a
                // gravity-0 cell this is the only way down.
                if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, Primitive.GetArrayValue(cpos, "x")), Primitive.GetArrayValue(cpos, "y") + 1)), "placement") != 1, Primitive.GetArrayValue(cpos, "y") != 30)))
                {
                    nextrenderarr = "";
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
                    cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") + 1, cpos, "y");
                    nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
                    render();
                    nextrenderarr = "";
                }
            }
            checkentlev();
            act();
            lpos = cpos;
            // Runs after all movement, so it sees this tick's final cpos.
            blockkeyedittick();
            // heldlm decides when moveheld runs. Mode 1 calls it while heldpos is true, mode 2
            // while heldpos is not "True", and any other value compares y against the middle of
            // the 30 rows.
            if (Primitive.ConvertToBoolean(heldlm == 1))
            {
                if (Primitive.ConvertToBoolean(heldpos))
                {
                    moveheld();
                }
            }
            else if (Primitive.ConvertToBoolean(heldlm == 2))
            {
                if (Primitive.ConvertToBoolean(heldpos != "True"))
                {
                    moveheld();
                }
            }
            else if (Primitive.ConvertToBoolean(heldpos))
            {
                if (Primitive.ConvertToBoolean((Primitive.GetArrayValue(cpos, "y") > 15)))
                {
                    moveheld();
                }
            }
            else if (Primitive.ConvertToBoolean((Primitive.GetArrayValue(cpos, "y") < 16)))
            {
                moveheld();
            }
        }
        // Both triggers are cleared below so the menu opens once per request.
        if (Primitive.ConvertToBoolean(Primitive.op_Or(gwlkey == "Escape", pausenow)))
        {
            pausenow = "False";
            unrenderall();
            gwlkey = "";
            hidegui();
            // Pause-save packs the live state into world under the keys pos, map, heldshown,
            // autosave, heldlock and held, then writes the whole array to worldp with one
            // File.WriteContents call. sptxt is shown only while the write runs.
            if (Primitive.ConvertToBoolean(autosave))
            {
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
            // cgui 3 selects the pause menu; its buttons are gui[3][3] to gui[3][10].
            cgui = 3;
            // The three toggle captions are set from the current flags before showgui, using the
            // same texts the handlers below write, so each caption starts in step with its flag.
            if (Primitive.ConvertToBoolean(heldshown))
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 8), "Hide Held Block");
            }
            else
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 8), "Show Held Block");
            }
            if (Primitive.ConvertToBoolean(autosave))
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 9), "Turn Off Pause-Save");
            }
            else
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 9), "Turn On  Pause-Save");
            }
            if (Primitive.ConvertToBoolean(heldlm == 1))
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Bottom Lock Held Block");
            }
            else if (Primitive.ConvertToBoolean(heldlm == 2))
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Auto Pos    Held Block");
            }
            else
            {
                Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Top Lock    Held Block");
            }
            showgui();
            // Polls every 40 ms until a handler changes cgui. lbut holds the last clicked button
            // and each handler clears it, so one click acts once.
            while (true)
            {
                if (!Primitive.ConvertToBoolean(cgui == 3))
                {
                    break;
                }
                // Buttons 3, 4, 7 and 5 all switch to cgui 1 and set ingame to "False". Button 4
                // also sets saveworld, 7 sets both saveworld and toend, and 5 sets only toend;
                // this method only sets those flags.
                if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 3)))
                {
                    lbut = "";
                    hidegui();
                    cgui = 1;
                    ingame = "False";
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 4)))
                {
                    lbut = "";
                    hidegui();
                    cgui = 1;
                    ingame = "False";
                    saveworld = "True";
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 7)))
                {
                    lbut = "";
                    hidegui();
                    cgui = 1;
                    ingame = "False";
                    saveworld = "True";
                    toend = "True";
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 5)))
                {
                    lbut = "";
                    hidegui();
                    cgui = 1;
                    ingame = "False";
                    toend = "True";
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 6)))
                {
                    // Button 6 resumes play with cgui 2. Its renderall pairs with the unrenderall
                    // done on entry to the menu.
                    lbut = "";
                    hidegui();
                    cgui = 2;
                    showgui();
                    renderall();
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 8)))
                {
                    lbut = "";
                    // Only the flag and caption change here. The value reaches the file on the
                    // next pause with pause-save on.
                    if (Primitive.ConvertToBoolean(heldshown))
                    {
                        heldshown = "False";
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 8), "Show Held Block");
                    }
                    else
                    {
                        heldshown = "True";
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 8), "Hide Held Block");
                    }
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 9)))
                {
                    lbut = "";
                    if (Primitive.ConvertToBoolean(autosave))
                    {
                        autosave = "False";
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 9), "Turn On  Pause-Save");
                    }
                    else
                    {
                        autosave = "True";
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 9), "Turn Off Pause-Save");
                    }
                }
                else if (Primitive.ConvertToBoolean(lbut == Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10)))
                {
                    lbut = "";
                    // Cycles heldlm 1 → 2 → 0 → 1; any value other than 1 or 2 goes to 1.
                    if (Primitive.ConvertToBoolean(heldlm == 1))
                    {
                        heldlm = 2;
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Auto Pos    Held Block");
                    }
                    else if (Primitive.ConvertToBoolean(heldlm == 2))
                    {
                        heldlm = 0;
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Top Lock    Held Block");
                    }
                    else
                    {
                        heldlm = 1;
                        Controls.SetButtonCaption(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 3), 10), "Bottom Lock Held Block");
                    }
                }
                else if (Primitive.ConvertToBoolean(gwlkey == "Escape"))
                {
                    gwlkey = "";
                    hidegui();
                    cgui = 2;
                    showgui();
                    renderall();
                }
                Program.Delay(40);
            }
        }
        // Runs whether or not the menu was shown, after it closes or straight after movement.
        act();
    }
}
