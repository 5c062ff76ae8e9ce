/*
 * Draws a 53 by 53 grid of 16-pixel map cells into the Small Basic graphics window. render and
 * unrender touch only the "x,y" cells listed in nextrenderarr, while renderall and unrenderall
 * cover the whole grid or window. For each drawn cell, the image key is cached in renderreg[x][y]
 * before it is drawn, and unrenderall empties renderreg and renderobjreg. Each painting step saves
 * and restores the brush and pen colors, so callers keep their own drawing colors.
 */
using Microsoft.SmallBasic.Library;
sealed partial class _SmallBasicProgram
{
  /// <summary>
  /// Redraws just the cells queued in nextrenderarr, using the same cell logic as renderall.
  /// </summary>
  static void render()
  {
    // An empty string means no cells are queued, so nothing is drawn.
    if (Primitive.ConvertToBoolean(nextrenderarr != (Primitive) ""))
    {
      for (i_render = (Primitive) 1; i_render <= Array.GetItemCount(nextrenderarr); i_render += (Primitive) 1)
      {
        // Each entry is an "x,y" string, and Small Basic text indexes start at 1; for "12,7" the
        // comma is at 3, so x is the 2 characters "12" and y is the text from index 4, "7".
        i_render_x = Text.GetSubText(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) 1, Text.GetIndexOf(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) ",") - (Primitive) 1);
        i_render_y = Text.GetSubTextToEnd(Primitive.GetArrayValue(nextrenderarr, i_render), Text.GetIndexOf(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) ",") + (Primitive) 1);
        // The player sprite replaces the block image only when this cell is the position held in
        // cpos and the block type's placement value is not 2.
        if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(i_render_x == Primitive.GetArrayValue(cpos, (Primitive) "x"), i_render_y == Primitive.GetArrayValue(cpos, (Primitive) "y")), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, i_render_x), i_render_y)), (Primitive) "placement") != (Primitive) 2)))
        {
          // The inner SetArrayValue builds the updated row and the outer one stores that row back
          // under x, because Small Basic arrays are updated by value.
          renderreg = Primitive.SetArrayValue(Primitive.SetArrayValue(playerrenderdata, Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), renderreg, i_render_x);
        }
        else
        {
          // Otherwise the cell shows the image of the block type stored in map[x][y].
          renderreg = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, i_render_x), i_render_y)), (Primitive) "image"), Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), renderreg, i_render_x);
        }
        // Keys beginning with "img:" are drawn as a solid color fill instead of an image lookup.
        if (Primitive.ConvertToBoolean(Text.StartsWith(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) "img:")))
        {
          obc = GraphicsWindow.BrushColor;
          opc = GraphicsWindow.PenColor;
          // Index 5 skips the four-character "img:" prefix, so the rest of the text is used as the
          // color.
          GraphicsWindow.BrushColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) 5);
          GraphicsWindow.PenColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) 5);
          // Grid coordinates start at 1, so cell x=3 starts at pixel (3-1)*16 = 32.
          GraphicsWindow.FillRectangle((i_render_x - (Primitive) 1) * (Primitive) 16, (i_render_y - (Primitive) 1) * (Primitive) 16, (Primitive) 16, (Primitive) 16);
          GraphicsWindow.BrushColor = obc;
          GraphicsWindow.PenColor = opc;
        }
        else
        {
          // The key is looked up in imglstreg to get the image, which is then scaled to fit one
          // 16-pixel cell.
          GraphicsWindow.DrawResizedImage(Primitive.GetArrayValue(imglstreg, Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y)), (i_render_x - (Primitive) 1) * (Primitive) 16, (i_render_y - (Primitive) 1) * (Primitive) 16, (Primitive) 16, (Primitive) 16);
        }
      }
    }
  }
  /// <summary>
  /// Clears each queued cell by painting it with the background color, without changing renderreg.
  /// </summary>
  static void unrender()
  {
    if (Primitive.ConvertToBoolean(nextrenderarr != (Primitive) ""))
    {
      for (i_render = (Primitive) 1; i_render <= Array.GetItemCount(nextrenderarr); i_render += (Primitive) 1)
      {
        i_render_x = Text.GetSubText(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) 1, Text.GetIndexOf(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) ",") - (Primitive) 1);
        i_render_y = Text.GetSubTextToEnd(Primitive.GetArrayValue(nextrenderarr, i_render), Text.GetIndexOf(Primitive.GetArrayValue(nextrenderarr, i_render), (Primitive) ",") + (Primitive) 1);
        // Both the brush and the pen are set to the background color, so the rectangle's edge does
        // not leave a visible outline.
        obc = GraphicsWindow.BrushColor;
        opc = GraphicsWindow.PenColor;
        GraphicsWindow.BrushColor = GraphicsWindow.BackgroundColor;
        GraphicsWindow.PenColor = GraphicsWindow.BackgroundColor;
        GraphicsWindow.FillRectangle((i_render_x - (Primitive) 1) * (Primitive) 16, (i_render_y - (Primitive) 1) * (Primitive) 16, (Primitive) 16, (Primitive) 16);
        GraphicsWindow.BrushColor = obc;
        GraphicsWindow.PenColor = opc;
      }
    }
  }
  /// <summary>
  /// Draws every cell of the 53 by 53 grid, which covers 848 by 848 pixels, and fills renderreg for
  /// all of them.
  /// </summary>
  static void renderall()
  {
    for (i_render_x = (Primitive) 1; i_render_x <= (Primitive) 53; i_render_x += (Primitive) 1)
    {
      for (i_render_y = (Primitive) 1; i_render_y <= (Primitive) 53; i_render_y += (Primitive) 1)
      {
        if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(i_render_x == Primitive.GetArrayValue(cpos, (Primitive) "x"), i_render_y == Primitive.GetArrayValue(cpos, (Primitive) "y")), Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, i_render_x), i_render_y)), (Primitive) "placement") != (Primitive) 2)))
        {
          renderreg = Primitive.SetArrayValue(Primitive.SetArrayValue(playerrenderdata, Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), renderreg, i_render_x);
        }
        else
        {
          renderreg = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(Primitive.GetArrayValue(map, i_render_x), i_render_y)), (Primitive) "image"), Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), renderreg, i_render_x);
        }
        if (Primitive.ConvertToBoolean(Text.StartsWith(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) "img:")))
        {
          obc = GraphicsWindow.BrushColor;
          opc = GraphicsWindow.PenColor;
          GraphicsWindow.BrushColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) 5);
          GraphicsWindow.PenColor = Text.GetSubTextToEnd(Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y), (Primitive) 5);
          GraphicsWindow.FillRectangle((i_render_x - (Primitive) 1) * (Primitive) 16, (i_render_y - (Primitive) 1) * (Primitive) 16, (Primitive) 16, (Primitive) 16);
          GraphicsWindow.BrushColor = obc;
          GraphicsWindow.PenColor = opc;
        }
        else
        {
          GraphicsWindow.DrawResizedImage(Primitive.GetArrayValue(imglstreg, Primitive.GetArrayValue(Primitive.GetArrayValue(renderreg, i_render_x), i_render_y)), (i_render_x - (Primitive) 1) * (Primitive) 16, (i_render_y - (Primitive) 1) * (Primitive) 16, (Primitive) 16, (Primitive) 16);
        }
      }
    }
  }
  /// <summary>
  /// Blanks the whole window and clears the render caches.
  /// </summary>
  static void unrenderall()
  {
    obc = GraphicsWindow.BrushColor;
    opc = GraphicsWindow.PenColor;
    GraphicsWindow.BrushColor = GraphicsWindow.BackgroundColor;
    GraphicsWindow.PenColor = GraphicsWindow.BackgroundColor;
    // The fill covers the full current window size, not only the 848-pixel grid area.
    GraphicsWindow.FillRectangle((Primitive) 0, (Primitive) 0, GraphicsWindow.Width, GraphicsWindow.Height);
    GraphicsWindow.BrushColor = obc;
    GraphicsWindow.PenColor = opc;
    // Both caches are cleared, so the next draw rebuilds renderreg from map.
    renderobjreg = (Primitive) "";
    renderreg = (Primitive) "";
  }
}
