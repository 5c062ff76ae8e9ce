// Replaces the Small Basic library's window side (GraphicsWindow, Shapes, Controls, ImageList) on WinForms:
// one window whose message loop runs on its own thread; the game's calls on controls are marshalled to it,
// and its events are raised from it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    // A shape drawn over the drawing surface: a text, a rectangle or an image.
    sealed class Shape
    {
        internal string Text;
        internal Font Font;
        internal Image Image;
        internal RectangleF Box;
        internal Color Fill, Line;
        internal bool Hidden;
        internal int Opacity = 100;
    }

    sealed class Window : Form, IMessageFilter
    {
        internal static readonly object Sync = new object();
        internal static readonly List<KeyValuePair<string, Shape>> Shapes = new List<KeyValuePair<string, Shape>>();
        internal static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
        internal static readonly Dictionary<string, Image> Images = new Dictionary<string, Image>();
        internal static Bitmap Surface = new Bitmap(624, 442);
        internal static bool Dirty;
        static Window window;
        static Thread thread;
        static int names;

        Window()
        {
            DoubleBuffered = true;
            ClientSize = Surface.Size;
            var timer = new System.Windows.Forms.Timer { Interval = 15 };
            timer.Tick += (s, e) => { if (Dirty) { Dirty = false; Invalidate(); } };
            timer.Start();
            Application.AddMessageFilter(this);
            FormClosed += (s, e) => Environment.Exit(0);
        }

        internal static Window Open()
        {
            lock (Sync)
            {
                if (window != null) return window;
                var ready = new ManualResetEvent(false);
                thread = new Thread(() =>
                {
                    window = new Window();
                    IntPtr handle = window.Handle; // made here, so that the window belongs to this thread
                    ready.Set();
                    Application.Run(window);
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                return window;
            }
        }

        internal static void WaitClosed()
        {
            if (thread != null) thread.Join();
        }

        internal static void Run(Action action)
        {
            var w = Open();
            if (w.InvokeRequired) w.Invoke(action); else action();
        }

        internal static string NewName(string kind)
        {
            return kind + Interlocked.Increment(ref names);
        }

        internal static Shape Find(Primitive name)
        {
            foreach (var entry in Shapes) if (entry.Key == name.ToString()) return entry.Value;
            return null;
        }

        internal static Button FindButton(Primitive name)
        {
            Button button;
            return Buttons.TryGetValue(name.ToString(), out button) ? button : null;
        }

        internal static Color ColorOf(Primitive color) { return ColorTranslator.FromHtml(color.ToString()); }

        // An image by its name in the image list or by its file; null for an empty or unknown one.
        internal static Image ImageOf(Primitive name)
        {
            Image image;
            if (name.ToString() == "") return null;
            if (!Images.TryGetValue(name.ToString(), out image))
            {
                string path = File.Local(name);
                if (!System.IO.File.Exists(path)) return null;
                Images[name.ToString()] = image = new Bitmap(path);
            }
            return image;
        }

        // Changes what is drawn, to be painted on the next tick of the window's timer.
        internal static void Update(Action change)
        {
            Open();
            lock (Sync)
            {
                change();
                Dirty = true;
            }
        }

        internal static void Draw(Action<Graphics> draw)
        {
            Update(() => { using (var g = Graphics.FromImage(Surface)) draw(g); });
        }

        // A change to the shape of that name; an empty or unknown name is ignored.
        internal static void ChangeShape(Primitive name, Action<Shape> change)
        {
            Update(() =>
            {
                var shape = Find(name);
                if (shape != null) change(shape);
            });
        }

        // A change to the button of that name, on the window's thread; an empty or unknown name is ignored.
        internal static void ChangeButton(Primitive name, Action<Button> change)
        {
            Run(() =>
            {
                var button = FindButton(name);
                if (button != null) change(button);
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (Sync)
            {
                e.Graphics.DrawImageUnscaled(Surface, 0, 0);
                foreach (var entry in Shapes)
                {
                    Shape shape = entry.Value;
                    if (shape.Hidden) continue;
                    int alpha = shape.Opacity * 255 / 100;
                    if (shape.Image != null)
                    {
                        var attributes = new ImageAttributes();
                        attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                        var box = Rectangle.Round(shape.Box);
                        e.Graphics.DrawImage(shape.Image, box, 0, 0, shape.Image.Width, shape.Image.Height, GraphicsUnit.Pixel, attributes);
                    }
                    else if (shape.Text != null)
                    {
                        using (var brush = new SolidBrush(Color.FromArgb(alpha, shape.Fill)))
                            e.Graphics.DrawString(shape.Text, shape.Font, brush, shape.Box.Location);
                    }
                    else
                    {
                        using (var brush = new SolidBrush(Color.FromArgb(alpha, shape.Fill)))
                        using (var pen = new Pen(Color.FromArgb(alpha, shape.Line)))
                        {
                            e.Graphics.FillRectangle(brush, shape.Box);
                            e.Graphics.DrawRectangle(pen, shape.Box.X, shape.Box.Y, shape.Box.Width, shape.Box.Height);
                        }
                    }
                }
            }
        }

        // Keys reach the game from the whole window, even while a button has the focus.
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101;
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP) return false;
            Control control = Control.FromHandle(m.HWnd);
            if (control == null || (control != this && control.FindForm() != this)) return false;
            // Key names come from the WinForms Keys enum, so some differ from Small Basic's, which
            // come from WPF keys: Shift, for one, reads ShiftKey here rather than LeftShift or
            // RightShift.
            GraphicsWindow.Key(((Keys)(int)m.WParam & Keys.KeyCode).ToString(), m.Msg == WM_KEYDOWN);
            return true;
        }
    }

    public static class GraphicsWindow
    {
        static Primitive backgroundColor = "White";
        static Primitive lastKey = "";

        public static Primitive Title { set { Window.Run(() => Window.Open().Text = value.ToString()); } }
        public static Primitive CanResize
        {
            set
            {
                Window.Run(() =>
                {
                    Window.Open().FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
                    Window.Open().MaximizeBox = value;
                });
            }
        }
        public static Primitive Width { get { return Window.Surface.Width; } set { Resize((int)Primitive.Number(value), Window.Surface.Height); } }
        public static Primitive Height { get { return Window.Surface.Height; } set { Resize(Window.Surface.Width, (int)Primitive.Number(value)); } }
        public static Primitive BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; Window.Run(() => Window.Open().BackColor = Window.ColorOf(value)); }
        }
        public static Primitive FontName { get; set; } = "Tahoma";
        public static Primitive FontSize { get; set; } = 12;
        public static Primitive FontBold { get; set; } = "True";
        public static Primitive PenColor { get; set; } = "Black";
        public static Primitive BrushColor { get; set; } = "SlateBlue";
        public static Primitive LastKey { get { return lastKey; } }

        public static event SmallBasicCallback KeyDown;
        public static event SmallBasicCallback KeyUp;

        internal static Font Font
        {
            get { return new Font(FontName.ToString(), (float)Primitive.Number(FontSize), FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel); }
        }

        internal static void Key(string name, bool down)
        {
            lastKey = name;
            var handler = down ? KeyDown : KeyUp;
            if (handler != null) handler();
        }

        static void Resize(int width, int height)
        {
            Window.Open();
            lock (Window.Sync)
            {
                var surface = new Bitmap(width, height);
                using (var g = Graphics.FromImage(surface)) g.DrawImageUnscaled(Window.Surface, 0, 0);
                Window.Surface = surface;
            }
            Window.Run(() => Window.Open().ClientSize = new Size(width, height));
        }

        public static void Show() { Window.Run(() => Window.Open().Show()); }

        public static void FillRectangle(Primitive x, Primitive y, Primitive width, Primitive height)
        {
            var color = Window.ColorOf(BrushColor);
            Window.Draw(g =>
            {
                using (var brush = new SolidBrush(color))
                    g.FillRectangle(brush, (float)Primitive.Number(x), (float)Primitive.Number(y), (float)Primitive.Number(width), (float)Primitive.Number(height));
            });
        }

        public static void DrawResizedImage(Primitive imageName, Primitive x, Primitive y, Primitive width, Primitive height)
        {
            var image = Window.ImageOf(imageName);
            if (image == null) return;
            Window.Draw(g => g.DrawImage(image, (float)Primitive.Number(x), (float)Primitive.Number(y), (float)Primitive.Number(width), (float)Primitive.Number(height)));
        }

        // Modal: returns when the message is closed.
        public static void ShowMessage(Primitive text, Primitive title)
        {
            Window.Run(() =>
            {
                using (var message = new Form { Text = title.ToString(), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
                {
                    var label = new Label { Text = text.ToString(), AutoSize = true, Location = new Point(16, 16) };
                    var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                    message.Controls.Add(label);
                    message.Controls.Add(ok);
                    message.AcceptButton = ok;
                    message.ClientSize = new Size(System.Math.Max(label.PreferredWidth + 32, 200), label.PreferredHeight + 72);
                    ok.Location = new Point(message.ClientSize.Width - ok.Width - 16, message.ClientSize.Height - ok.Height - 12);
                    message.ShowDialog(Window.Open());
                    Window.Open().Focus(); // the keyboard back to the game's window from the closed message
                }
            });
        }
    }

    public static class Shapes
    {
        static Primitive Add(string kind, Shape shape)
        {
            shape.Fill = Window.ColorOf(GraphicsWindow.BrushColor);
            shape.Line = Window.ColorOf(GraphicsWindow.PenColor);
            string name = Window.NewName(kind);
            Window.Update(() => Window.Shapes.Add(new KeyValuePair<string, Shape>(name, shape)));
            return name;
        }

        public static Primitive AddText(Primitive text)
        {
            return Add("Text", new Shape { Text = text.ToString(), Font = GraphicsWindow.Font });
        }

        public static Primitive AddRectangle(Primitive width, Primitive height)
        {
            return Add("Rectangle", new Shape { Box = new RectangleF(0, 0, (float)Primitive.Number(width), (float)Primitive.Number(height)) });
        }

        public static Primitive AddImage(Primitive imageName)
        {
            var image = Window.ImageOf(imageName);
            if (image == null) return "";
            return Add("Image", new Shape { Image = image, Box = new RectangleF(0, 0, image.Width, image.Height) });
        }

        public static void Move(Primitive shapeName, Primitive x, Primitive y)
        {
            Window.ChangeShape(shapeName, s => s.Box.Location = new PointF((float)Primitive.Number(x), (float)Primitive.Number(y)));
        }

        public static Primitive GetLeft(Primitive shapeName)
        {
            lock (Window.Sync) { var shape = Window.Find(shapeName); return shape == null ? 0 : (double)shape.Box.X; }
        }

        public static Primitive GetTop(Primitive shapeName)
        {
            lock (Window.Sync) { var shape = Window.Find(shapeName); return shape == null ? 0 : (double)shape.Box.Y; }
        }

        public static void HideShape(Primitive shapeName)
        {
            Window.ChangeShape(shapeName, s => s.Hidden = true);
            Window.ChangeButton(shapeName, b => b.Visible = false);
        }

        public static void ShowShape(Primitive shapeName)
        {
            Window.ChangeShape(shapeName, s => s.Hidden = false);
            Window.ChangeButton(shapeName, b => b.Visible = true);
        }

        public static void SetOpacity(Primitive shapeName, Primitive level)
        {
            Window.ChangeShape(shapeName, s => s.Opacity = System.Math.Max(0, System.Math.Min(100, (int)Primitive.Number(level))));
        }

        public static void SetText(Primitive shapeName, Primitive text) { Window.ChangeShape(shapeName, s => s.Text = text.ToString()); }

        public static void Remove(Primitive shapeName)
        {
            Window.Update(() => Window.Shapes.RemoveAll(entry => entry.Key == shapeName.ToString()));
            Window.ChangeButton(shapeName, b => { Window.Buttons.Remove(shapeName.ToString()); b.Dispose(); });
        }
    }

    public static class Controls
    {
        static Primitive lastClickedButton = "";

        public static Primitive LastClickedButton { get { return lastClickedButton; } }

        public static event SmallBasicCallback ButtonClicked;

        public static Primitive AddButton(Primitive caption, Primitive left, Primitive top)
        {
            string name = Window.NewName("Button");
            var font = GraphicsWindow.Font;
            var color = Window.ColorOf(GraphicsWindow.BrushColor);
            Window.Run(() =>
            {
                var button = new Button
                {
                    Name = name, Text = caption.ToString(), Font = font, ForeColor = color, AutoSize = true,
                    Location = new Point((int)Primitive.Number(left), (int)Primitive.Number(top)),
                };
                button.Click += (s, e) =>
                {
                    lastClickedButton = name;
                    if (ButtonClicked != null) ButtonClicked();
                };
                Window.Buttons[name] = button;
                Window.Open().Controls.Add(button);
            });
            return name;
        }

        public static void SetButtonCaption(Primitive buttonName, Primitive caption)
        {
            Window.ChangeButton(buttonName, b => b.Text = caption.ToString());
        }

        // Sizes a button, or an image or rectangle shape of the same name.
        public static void SetSize(Primitive controlName, Primitive width, Primitive height)
        {
            var size = new SizeF((float)Primitive.Number(width), (float)Primitive.Number(height));
            Window.ChangeShape(controlName, s => s.Box.Size = size);
            Window.ChangeButton(controlName, b => { b.AutoSize = false; b.Size = Size.Round(size); });
        }
    }

    public static class ImageList
    {
        /// <summary>
        /// Only local files are read here, and any other name gives an empty result; Small Basic's
        /// ImageList.LoadImage also takes a URL.
        /// </summary>
        public static Primitive LoadImage(Primitive fileName)
        {
            var image = Window.ImageOf(fileName);
            if (image == null) return "";
            string name = Window.NewName("ImageList");
            Window.Images[name] = image;
            return name;
        }

        public static Primitive GetWidthOfImage(Primitive imageName)
        {
            var image = Window.ImageOf(imageName);
            return image == null ? 0 : image.Width;
        }

        public static Primitive GetHeightOfImage(Primitive imageName)
        {
            var image = Window.ImageOf(imageName);
            return image == null ? 0 : image.Height;
        }
    }
}
