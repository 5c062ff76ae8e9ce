/*
 * Handles position-change block actions, shows or hides the current GUI's shapes, and records
 * button and key events in shared static fields. checkentlev looks up the blocks at the previous
 * and current positions (lpos, cpos) through map and blocktypes and pushes any leave or enter
 * action onto the "actions_i" stack for later handling. hidegui and showgui walk gui[cgui] from
 * index 1, toggling each non-empty shape entry; for GUI 2 they act only while heldshown is true.
 * onbut, onkeydown and onkeyup store the latest button or key and update keydata so other code can
 * poll which keys are held.
 */
using Microsoft.SmallBasic.Library;
internal sealed partial class _SmallBasicProgram
{
    internal static void checkentlev()
    {
        // lpos and cpos are compared as whole values, so nothing is pushed unless the position
        // actually changed.
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(lpos != cpos))
        {
            // The block type is map[x][y] at lpos, and blocktypes[type]["action"]["leave"] holds
            // its action; an empty string means the block has no leave action.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(map, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(lpos, (Microsoft.SmallBasic.Library.Primitive)"x")), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(lpos, (Microsoft.SmallBasic.Library.Primitive)"y"))), (Microsoft.SmallBasic.Library.Primitive)"action"), (Microsoft.SmallBasic.Library.Primitive)"leave") != (Microsoft.SmallBasic.Library.Primitive)""))
            {
                // Leave is pushed before enter, and because the stack is last-in first-out, a
                // consumer popping "actions_i" gets the enter action first.
                Microsoft.SmallBasic.Library.Stack.PushValue((Microsoft.SmallBasic.Library.Primitive)"actions_i", Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(map, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(lpos, (Microsoft.SmallBasic.Library.Primitive)"x")), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(lpos, (Microsoft.SmallBasic.Library.Primitive)"y"))), (Microsoft.SmallBasic.Library.Primitive)"action"), (Microsoft.SmallBasic.Library.Primitive)"leave"));
            }

            // The same lookup as above, but for the block at cpos and its "enter" action.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(map, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(cpos, (Microsoft.SmallBasic.Library.Primitive)"x")), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(cpos, (Microsoft.SmallBasic.Library.Primitive)"y"))), (Microsoft.SmallBasic.Library.Primitive)"action"), (Microsoft.SmallBasic.Library.Primitive)"enter") != (Microsoft.SmallBasic.Library.Primitive)""))
            {
                Microsoft.SmallBasic.Library.Stack.PushValue((Microsoft.SmallBasic.Library.Primitive)"actions_i", Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(map, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(cpos, (Microsoft.SmallBasic.Library.Primitive)"x")), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(cpos, (Microsoft.SmallBasic.Library.Primitive)"y"))), (Microsoft.SmallBasic.Library.Primitive)"action"), (Microsoft.SmallBasic.Library.Primitive)"enter"));
            }
        }
    }

    internal static void hidegui()
    {
        // i is a shared field, so any value a caller kept in it is overwritten here. The loop
        // covers indexes 1 through the item count of gui[cgui]; a missing or empty entry gives a
        // count of zero and the body never runs.
        i = (Microsoft.SmallBasic.Library.Primitive)1;
        while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= Microsoft.SmallBasic.Library.Array.GetItemCount(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui))))
        {
            // Every GUI except number 2 is hidden unconditionally; GUI 2 is only touched when
            // heldshown is true.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(cgui != (Microsoft.SmallBasic.Library.Primitive)2))
            {
                // Empty slots are skipped so HideShape is never called with an empty shape name.
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i) != (Microsoft.SmallBasic.Library.Primitive)""))
                {
                    Microsoft.SmallBasic.Library.Shapes.HideShape(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i));
                }
            }
            else
            {
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldshown))
                {
                    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i) != (Microsoft.SmallBasic.Library.Primitive)""))
                    {
                        Microsoft.SmallBasic.Library.Shapes.HideShape(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i));
                    }
                }
            }

            // Advancing i here, after both branches, keeps the loop moving even when a slot is
            // skipped.
            i += (Microsoft.SmallBasic.Library.Primitive)1;
        }
    }

    internal static void showgui()
    {
        // Mirrors hidegui, with the same index range, empty-slot skip and shared use of i, but
        // calls ShowShape.
        i = (Microsoft.SmallBasic.Library.Primitive)1;
        while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= Microsoft.SmallBasic.Library.Array.GetItemCount(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui))))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(cgui != (Microsoft.SmallBasic.Library.Primitive)2))
            {
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i) != (Microsoft.SmallBasic.Library.Primitive)""))
                {
                    Microsoft.SmallBasic.Library.Shapes.ShowShape(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i));
                }
            }
            else
            {
                // While heldshown is false, the shapes of GUI 2 are left in whatever visibility
                // they already have.
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldshown))
                {
                    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i) != (Microsoft.SmallBasic.Library.Primitive)""))
                    {
                        Microsoft.SmallBasic.Library.Shapes.ShowShape(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(gui, cgui), i));
                    }
                }
            }

            i += (Microsoft.SmallBasic.Library.Primitive)1;
        }
    }

    internal static void onbut()
    {
        // butd is set to the string "True" as a flag that a click happened; lbut keeps the name of
        // the clicked button.
        butd = (Microsoft.SmallBasic.Library.Primitive)"True";
        lbut = Microsoft.SmallBasic.Library.Controls.LastClickedButton;
    }

    internal static void onkeydown()
    {
        // The same LastKey value goes into both gwlkey and lastkeydown.
        gwlkey = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
        lastkeydown = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
        // keydata maps each key name to "True" while it is down; SetArrayValue returns the updated
        // array, which must be assigned back.
        keydata = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"True", keydata, lastkeydown);
    }

    internal static void onkeyup()
    {
        lastkeyup = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
        // The key is marked "False" rather than removed, so keydata keeps an entry for every key
        // ever pressed; a key never pressed reads as an empty string.
        keydata = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"False", keydata, lastkeyup);
    }
}
