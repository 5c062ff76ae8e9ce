// Replaces the Small Basic library's Primitive: the one value type, text that is also a number or an array.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.SmallBasic.Library
{
    public struct Primitive
    {
        // Shared by every copy of a value, so that an array's text and its parsed entries are worked out once.
        sealed class Data
        {
            internal string Text;
            internal Dictionary<string, Primitive> Items;
            internal bool Parsed;
        }

        readonly Data data;

        Primitive(string text) { data = string.IsNullOrEmpty(text) ? null : new Data { Text = text }; }

        Primitive(Dictionary<string, Primitive> items)
        {
            data = items.Count == 0 ? null : new Data { Items = items, Parsed = true };
        }

        string Text
        {
            get
            {
                if (data == null) return "";
                if (data.Text == null) data.Text = Join(data.Items);
                return data.Text;
            }
        }

        // The entries of an array, in stored order; empty when the text is no array.
        Dictionary<string, Primitive> Items
        {
            get
            {
                if (data == null) return new Dictionary<string, Primitive>();
                if (!data.Parsed) { data.Items = Split(data.Text); data.Parsed = true; }
                return data.Items;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("=", "\\=").Replace(";", "\\;");
        }

        static string Join(Dictionary<string, Primitive> items)
        {
            var sb = new StringBuilder();
            foreach (var entry in items) sb.Append(Escape(entry.Key)).Append('=').Append(Escape(entry.Value.Text)).Append(';');
            return sb.ToString();
        }

        static Dictionary<string, Primitive> Split(string text)
        {
            var items = new Dictionary<string, Primitive>();
            var part = new StringBuilder();
            string key = null;
            for (int n = 0; n < text.Length; n++)
            {
                char c = text[n];
                if (c == '\\' && n + 1 < text.Length) part.Append(text[++n]);
                else if (c == '=' && key == null) { key = part.ToString(); part.Clear(); }
                else if (c == ';')
                {
                    if (!string.IsNullOrEmpty(key) && part.Length > 0) items[key] = new Primitive(part.ToString());
                    key = null;
                    part.Clear();
                }
                else part.Append(c);
            }
            return items;
        }

        static bool TryNumber(Primitive p, out decimal d)
        {
            return decimal.TryParse(p.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        // A text that is no number counts as 0.
        internal static decimal Number(Primitive p)
        {
            decimal d;
            return TryNumber(p, out d) ? d : 0m;
        }

        static Primitive FromNumber(decimal d)
        {
            return new Primitive(d.ToString("0.############################", CultureInfo.InvariantCulture));
        }

        public static implicit operator Primitive(string s) { return new Primitive(s); }
        public static implicit operator Primitive(int n) { return FromNumber(n); }
        public static implicit operator Primitive(double n) { return FromNumber((decimal)n); }
        public static implicit operator Primitive(bool b) { return new Primitive(b ? "True" : "False"); }
        public static implicit operator bool(Primitive p) { return ConvertToBoolean(p); }

        public static bool ConvertToBoolean(Primitive p)
        {
            return string.Equals(p.Text, "True", System.StringComparison.OrdinalIgnoreCase);
        }

        public static Primitive op_And(Primitive a, Primitive b) { return ConvertToBoolean(a) && ConvertToBoolean(b); }
        public static Primitive op_Or(Primitive a, Primitive b) { return ConvertToBoolean(a) || ConvertToBoolean(b); }

        public static Primitive operator +(Primitive a, Primitive b)
        {
            decimal x, y;
            if (TryNumber(a, out x) && TryNumber(b, out y)) return FromNumber(x + y);
            return new Primitive(a.Text + b.Text);
        }

        public static Primitive operator -(Primitive a, Primitive b) { return FromNumber(Number(a) - Number(b)); }
        public static Primitive operator *(Primitive a, Primitive b) { return FromNumber(Number(a) * Number(b)); }

        public static Primitive operator /(Primitive a, Primitive b)
        {
            decimal y = Number(b);
            return y == 0 ? 0 : FromNumber(Number(a) / y);
        }

        static bool Same(Primitive a, Primitive b)
        {
            decimal x, y;
            if (TryNumber(a, out x) && TryNumber(b, out y)) return x == y;
            return a.Text == b.Text;
        }

        public static Primitive operator ==(Primitive a, Primitive b) { return Same(a, b); }
        public static Primitive operator !=(Primitive a, Primitive b) { return !Same(a, b); }
        public static Primitive operator <(Primitive a, Primitive b) { return Number(a) < Number(b); }
        public static Primitive operator >(Primitive a, Primitive b) { return Number(a) > Number(b); }
        public static Primitive operator <=(Primitive a, Primitive b) { return Number(a) <= Number(b); }
        public static Primitive operator >=(Primitive a, Primitive b) { return Number(a) >= Number(b); }

        public Primitive this[Primitive index] { get { return GetArrayValue(this, index); } }

        public static Primitive GetArrayValue(Primitive array, Primitive index)
        {
            Primitive value;
            return array.Items.TryGetValue(index.Text, out value) ? value : new Primitive();
        }

        // Gives a new array: the old one stays as it was. An empty value removes the entry.
        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
        {
            var items = new Dictionary<string, Primitive>(array.Items);
            if (value.Text == "") items.Remove(index.Text);
            else items[index.Text] = value;
            return new Primitive(items);
        }

        internal int Count { get { return Items.Count; } }

        internal IEnumerable<string> Keys { get { return Items.Keys; } }

        // An array 1..n of these values, in their order.
        internal static Primitive List(IEnumerable<string> values)
        {
            var items = new Dictionary<string, Primitive>();
            foreach (string value in values) if (value != "") items[(items.Count + 1).ToString()] = value;
            return new Primitive(items);
        }

        public override string ToString() { return Text; }

        public override bool Equals(object obj) { return obj is Primitive && Same(this, (Primitive)obj); }

        public override int GetHashCode() { return Text.GetHashCode(); }
    }
}
