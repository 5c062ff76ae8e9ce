/*
 * Handles the held block display and changes to the block map. Mining and placing parse an "x,y"
 * position from a global and check the block type's properties in blocktypes. They then set
 * editblockpos and newblock and call editblock, which writes map and has render redraw that one
 * cell. The mining, placing and editing routines take their inputs through globals and clear them
 * when done. With useheld set, a mined block becomes the held block and a placed one uses it up,
 * and updaterenderheld redraws it inside the gui[2] display that moveheld shifts.
 */
using Microsoft.SmallBasic.Library;
internal sealed partial class _SmallBasicProgram
{
  //sub updaterenderheld
  internal static void updaterenderheld()
  {
    // The previous held shape is removed first so repeated calls don't leave old shapes behind.
    Shapes.Remove(heldblockobj);
    //img: for specifying own colour
    if (Primitive.ConvertToBoolean(Primitive.op_And(heldblock != "", Primitive.GetArrayValue(blocktypes, heldblock) != ""))) {
      // An image value starting with "img:" is a colour, not an image name, so a plain 64 by 64
      // rectangle is drawn instead.
      if (Primitive.ConvertToBoolean(Text.StartsWith(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"), "img:"))) {
        //custom colour: the text after "img:" is used as the colour
        obc = GraphicsWindow.BrushColor;
        opc = GraphicsWindow.PenColor;
        // Text positions are 1-based, so starting at 5 skips the four characters of "img:";
        // "img:Red" gives "Red". Brush and pen are saved above and restored below so later drawing
        // keeps its colours.
        GraphicsWindow.BrushColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"), 5);
        GraphicsWindow.PenColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"), 5);
        // The new shape goes in gui[2][2] and is placed 32 pixels right of and below gui[2][1],
        // the display's background.
        gui = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddRectangle(64, 64), Primitive.GetArrayValue(gui, 2), 2), gui, 2);
        Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2), Shapes.GetLeft(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32, Shapes.GetTop(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32);
        GraphicsWindow.BrushColor = obc;
        GraphicsWindow.PenColor = opc;
      } else {
        gui = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(Primitive.GetArrayValue(imglstreg, Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"))), Primitive.GetArrayValue(gui, 2), 2), gui, 2);
        // Images not already 64 by 64 are resized so the held block shows at the same size as in
        // the rectangle case.
        if (Primitive.ConvertToBoolean(Primitive.op_Or(ImageList.GetHeightOfImage(Primitive.GetArrayValue(imglstreg, Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"))) != 64, ImageList.GetWidthOfImage(Primitive.GetArrayValue(imglstreg, Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, heldblock), "image"))) != 64))) {
          Controls.SetSize(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2), 64, 64);
        }
        Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2), Shapes.GetLeft(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32, Shapes.GetTop(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32);
      }
      //semi-transparent
      Shapes.SetOpacity(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2), 75);
      // heldblockobj keeps the shape name so the next call can remove it.
      heldblockobj = Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2);
    } else {
      //null heldblock
      gui = Primitive.SetArrayValue(Primitive.SetArrayValue("", Primitive.GetArrayValue(gui, 2), 2), gui, 2);
      // An empty or unknown held block clears the display slot and resets heldblock, so an unknown
      // type is dropped.
      heldblockobj = "";
      heldblock = "";
    }
    //showing tooltip and backimage
    if (Primitive.ConvertToBoolean(heldshown != "True")) {
      // Both shapes are shown only when heldshown is exactly the text "True"; any other value
      // hides them.
      Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1));
      Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2));
    } else {
      Shapes.ShowShape(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1));
      Shapes.ShowShape(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2));
    }
  }

  //sub moveheld
  internal static void moveheld()
  {
    // heldpos flips on each call, so the display alternates between y = 64 and y = window height -
    // 192. x is 850 / 2 - 64 = 361 in both places.
    if (Primitive.ConvertToBoolean(heldpos)) {
      //move the held block display to the top centre down a few pixels
      Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1), 850 / 2 - 64, 64);
      heldpos = "False";
    } else {
      //move the held block display away from top centre
      Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1), 850 / 2 - 64, GraphicsWindow.Height - (128 + 64));
      heldpos = "True";
    }
    //move the held block image along with its background
    if (Primitive.ConvertToBoolean(heldblock != "")) {
      // Skipped when nothing is held, since gui[2][2] is then empty.
      Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 2), Shapes.GetLeft(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32, Shapes.GetTop(Primitive.GetArrayValue(Primitive.GetArrayValue(gui, 2), 1)) + 32);
    }
  }

  //int: block editing
  internal static void editblock()
  {
    //x and y specified in string "x,y" then parsed
    blockedit_x = Text.GetSubText(editblockpos, 1, Text.GetIndexOf(editblockpos, ",") - 1);
    // For "12,7" the comma is at 3, so x is the 2 characters from position 1, "12", and y is
    // everything from position 4, "7".
    blockedit_y = Text.GetSubTextToEnd(editblockpos, Text.GetIndexOf(editblockpos, ",") + 1);
    // Unknown block types leave the map unchanged, but the cell is still re-rendered below.
    if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(blocktypes, newblock) != "")) {
      map = Primitive.SetArrayValue(Primitive.SetArrayValue(newblock, Primitive.GetArrayValue(map, blockedit_x), blockedit_y), map, blockedit_x);
    }
    nextrenderarr = "";
    // render() gets a one-entry list holding only this position, and the list is emptied again
    // afterwards.
    nextrenderarr = Primitive.SetArrayValue(editblockpos, nextrenderarr, 1);
    render();
    nextrenderarr = "";
    editblockpos = "";
    newblock = "";
  }

  //int: block mining
  internal static void mineblock()
  {
    //x and y specified in string "x,y" then parsed
    blockmine_x = Text.GetSubText(mineblockpos, 1, Text.GetIndexOf(mineblockpos, ",") - 1);
    blockmine_y = Text.GetSubTextToEnd(mineblockpos, Text.GetIndexOf(mineblockpos, ",") + 1);
    // Only a cell whose block type is mineable changes; mineblockpos and useheld are cleared
    // either way.
    if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockmine_x), blockmine_y)), "mineable"))) {
      editblockpos = blockmine_x + "," + blockmine_y;
      newblock = "air";
      if (Primitive.ConvertToBoolean(useheld)) {
        // The mined block replaces whatever was held.
        heldblock = Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockmine_x), blockmine_y);
        updaterenderheld();
      }
      // The block is read before editblock turns the cell into air, so its mine action can still
      // be looked up.
      minedblock = Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockmine_x), blockmine_y);
      editblock();
      if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, minedblock), "action"), "mine") != "")) {
        // The mine action value is pushed onto the "actions_i" stack.
        Stack.PushValue("actions_i", Primitive.GetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, minedblock), "action"), "mine"));
      }
    }
    mineblockpos = "";
    useheld = "";
  }

  //int: block placing
  internal static void placeblock()
  {
    //x and y specified in string "x,y" then parsed
    blockplace_x = Text.GetSubText(placeblockpos, 1, Text.GetIndexOf(placeblockpos, ",") - 1);
    blockplace_y = Text.GetSubTextToEnd(placeblockpos, Text.GetIndexOf(placeblockpos, ",") + 1);
    if (Primitive.ConvertToBoolean(useheld)) {
      // The held block overrides any newblock set by the caller.
      newblock = heldblock;
    }
    // Placing needs a placeable new block, a target cell whose type has placement 0, and a target
    // that differs from the new block.
    if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, newblock), "placeable"), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockplace_x), blockplace_y)), "placement") == 0), Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockplace_x), blockplace_y) != newblock))) {
      // A block whose type has placement 1 can't go on the cell matching cpos; any other block, or
      // any other cell, passes.
      if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_And(Primitive.op_And(blockplace_x == Primitive.GetArrayValue(cpos, "x"), blockplace_y == Primitive.GetArrayValue(cpos, "y")), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, newblock), "placement") != 1), Primitive.op_Or(blockplace_x != Primitive.GetArrayValue(cpos, "x"), blockplace_y != Primitive.GetArrayValue(cpos, "y"))))) {
        editblockpos = blockplace_x + "," + blockplace_y;
        if (Primitive.ConvertToBoolean(useheld)) {
          // The held block is spent on this placement, so it is cleared and the display redrawn.
          heldblock = "";
          updaterenderheld();
        }
        editblock();
        // The place action is looked up from the map, because editblock has already emptied
        // newblock.
        if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockplace_x), blockplace_y)), "action"), "place") != "")) {
          Stack.PushValue("actions_i", Primitive.GetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, blockplace_x), blockplace_y)), "action"), "place"));
        }
      }
    }
    // Inputs are cleared whether or not the block was placed.
    placeblockpos = "";
    newblock = "";
    useheld = "";
  }
}
