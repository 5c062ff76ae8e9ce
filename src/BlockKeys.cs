internal sealed partial class _SmallBasicProgram
{
    /// <summary>
    /// Runs one tick of the block-editing keys. Each of nine checks ORs three keydata entries,
    /// picks a cell at most one step from cpos on each axis, builds that cell's "x,y" key and then
    /// mines or places there depending on heldblock. The checks are not else-chained, so several
    /// held keys act on several cells in the same tick. They always run in this fixed order:
    /// offsets (0,-1), (+1,-1), (+1,0), (+1,+1), (0,+1), (-1,+1), (-1,0), (-1,-1), then (0,0).
    /// </summary>
    internal static void blockkeyedittick()
    {
        // Y, NumPad8 and D2 target offset (0,-1). Y and NumPad8 sit at the top middle of the
        // T-Y-U/G-H-J/B-N-M letter block and of the numeric keypad, so both blocks act as a 3x3
        // map of the cells around cpos. The number row instead uses D1 for the centre and D2 to D9
        // for the neighbours in the order above.
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "Y"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad8"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D2"])))
        {
            // An empty heldblock selects mining, and any other value selects placing. heldblock is
            // read again by each later check, so whatever mineblock or placeblock leaves in it
            // decides what the next pressed key does in the same tick.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // The y part is bracketed so Primitive subtracts numerically before joining the
                // text. With cpos x 5 and y 3 this gives "5,2". Without the brackets the
                // subtraction would apply to the already joined text "5,3".
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                // Every mining and placing path sets useheld to "True" just before its call, so
                // each call made from this method sees it set. This method never sets it back.
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                // Same cell as the mining branch, written to placeblockpos instead. Within this
                // method each target variable is written only on the branch whose call follows it.
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // U, NumPad9 and D3 target offset (+1,-1).
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "U"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad9"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D3"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // Evaluation runs left to right, so 1 is added to x as a number before the comma
                // is appended. With x 5 and y 3 this gives 6, then "6,", then "6,2". The x part
                // therefore needs no brackets.
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // J, NumPad6 and D4 target offset (+1,0).
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "J"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad6"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D4"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // y is appended unchanged, so x 5 and y 3 give "6,3".
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // M, NumPad3 and D5 target offset (+1,+1).
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "M"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad3"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D5"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // Both axes move up by one: x 5 and y 3 give "6,4".
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // N, NumPad2 and D6 target offset (0,+1). Beside x 5 and y 3 this gives "5,4".
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "N"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad2"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D6"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // B, NumPad1 and D7 target offset (-1,+1).
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "B"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad1"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D7"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // x minus 1 is worked out before the comma is joined, so x 5 and y 3 give "4,4".
                // When x is 0 the key holds a negative column such as "-1,4", because nothing here
                // limits the offsets.
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] + (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // G, NumPad4 and D8 target offset (-1,0). Beside x 5 and y 3 this gives "4,3".
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "G"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad4"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D8"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // Like the rightward case, y is appended as it stands and only x is shifted.
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // T, NumPad7 and D9 target offset (-1,-1). Beside x 5 and y 3 this gives "4,2".
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "T"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad7"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D9"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] - (Microsoft.SmallBasic.Library.Primitive) 1.0 + (Microsoft.SmallBasic.Library.Primitive) "," + (cpos[(Microsoft.SmallBasic.Library.Primitive) "y"] - (Microsoft.SmallBasic.Library.Primitive) 1.0);
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
        // H, NumPad5 and D1 target the cell at cpos itself. This check comes last, so when other
        // keys are held too, this cell is handled after all the neighbours.
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_Or(keydata[(Microsoft.SmallBasic.Library.Primitive) "H"], keydata[(Microsoft.SmallBasic.Library.Primitive) "NumPad5"]), keydata[(Microsoft.SmallBasic.Library.Primitive) "D1"])))
        {
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(heldblock == (Microsoft.SmallBasic.Library.Primitive) ""))
            {
                // No arithmetic is applied, so the key is the two coordinates joined with a comma,
                // for example "5,3".
                mineblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                mineblock();
            }
            else
            {
                // Placing here targets the same cell as cpos.
                placeblockpos = cpos[(Microsoft.SmallBasic.Library.Primitive) "x"] + (Microsoft.SmallBasic.Library.Primitive) "," + cpos[(Microsoft.SmallBasic.Library.Primitive) "y"];
                useheld = (Microsoft.SmallBasic.Library.Primitive) "True";
                placeblock();
            }
        }
    }
}
