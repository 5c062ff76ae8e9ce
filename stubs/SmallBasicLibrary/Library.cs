// Replaces the Small Basic library's data side: Array, Text, Stack, Math, File and Program.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.SmallBasic.Library
{
    public static class Array
    {
        public static Primitive GetItemCount(Primitive array) { return array.Count; }

        public static Primitive GetAllIndices(Primitive array) { return Primitive.List(array.Keys); }
    }

    public static class Text
    {
        public static Primitive Append(Primitive text1, Primitive text2) { return text1.ToString() + text2.ToString(); }

        public static Primitive StartsWith(Primitive text, Primitive subText)
        {
            return text.ToString().StartsWith(subText.ToString(), System.StringComparison.Ordinal);
        }

        public static Primitive EndsWith(Primitive text, Primitive subText)
        {
            return text.ToString().EndsWith(subText.ToString(), System.StringComparison.Ordinal);
        }

        public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
        {
            string s = text.ToString();
            int from = System.Math.Max((int)Primitive.Number(start) - 1, 0);
            if (from >= s.Length) return "";
            return s.Substring(from, System.Math.Max(System.Math.Min((int)Primitive.Number(length), s.Length - from), 0));
        }

        public static Primitive GetSubTextToEnd(Primitive text, Primitive start)
        {
            return GetSubText(text, start, text.ToString().Length);
        }

        public static Primitive GetIndexOf(Primitive text, Primitive subText)
        {
            return text.ToString().IndexOf(subText.ToString(), System.StringComparison.Ordinal) + 1;
        }

        public static Primitive ConvertToLowerCase(Primitive text) { return text.ToString().ToLowerInvariant(); }
    }

    public static class Stack
    {
        static readonly Dictionary<string, Stack<Primitive>> stacks = new Dictionary<string, Stack<Primitive>>();

        static Stack<Primitive> Named(Primitive name)
        {
            Stack<Primitive> stack;
            if (!stacks.TryGetValue(name.ToString(), out stack)) stacks[name.ToString()] = stack = new Stack<Primitive>();
            return stack;
        }

        public static void PushValue(Primitive stackName, Primitive value) { Named(stackName).Push(value); }

        public static Primitive PopValue(Primitive stackName)
        {
            var stack = Named(stackName);
            return stack.Count == 0 ? "" : stack.Pop();
        }

        public static Primitive GetCount(Primitive stackName) { return Named(stackName).Count; }
    }

    public static class Math
    {
        static readonly System.Random random = new System.Random();

        public static Primitive GetRandomNumber(Primitive maxNumber)
        {
            return random.Next(System.Math.Max((int)Primitive.Number(maxNumber), 1)) + 1;
        }

        public static Primitive Ceiling(Primitive number) { return (double)System.Math.Ceiling(Primitive.Number(number)); }
    }

    public static class File
    {
        // The game writes paths with '\'; here they take this system's separator.
        internal static string Local(Primitive path) { return path.ToString().Replace('\\', Path.DirectorySeparatorChar); }

        public static Primitive ReadContents(Primitive filePath)
        {
            string path = Local(filePath);
            return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : "";
        }

        public static Primitive WriteContents(Primitive filePath, Primitive contents)
        {
            try { System.IO.File.WriteAllText(Local(filePath), contents.ToString()); return "SUCCESS"; }
            catch (System.Exception) { return "FAILED"; }
        }

        public static Primitive DeleteFile(Primitive filePath)
        {
            try { System.IO.File.Delete(Local(filePath)); return "SUCCESS"; }
            catch (System.Exception) { return "FAILED"; }
        }

        /// <summary>
        /// A missing or unreadable directory makes this stub throw, whereas Small Basic's
        /// File.GetFiles returns FAILED.
        /// </summary>
        public static Primitive GetFiles(Primitive directoryPath)
        {
            string[] names = Directory.GetFiles(Local(directoryPath));
            System.Array.Sort(names, System.StringComparer.Ordinal);
            return Primitive.List(names);
        }
    }

    public static class Program
    {
        public static Primitive Directory
        {
            get { return System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static void Delay(Primitive milliSeconds) { System.Threading.Thread.Sleep((int)Primitive.Number(milliSeconds)); }

        public static void End() { System.Environment.Exit(0); }
    }
}
