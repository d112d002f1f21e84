using System.Linq;

namespace EvmeNex.Table
{
    /// <summary>
    /// A sheet of the host. Hosts must override Equals and GetHashCode so that two wrappers of one
    /// sheet compare equal.
    /// </summary>
    public abstract class Worksheet
    {
        public abstract string Name { get; set; }
        public abstract IWorkbook Workbook { get; }
        public abstract IRange UsedRange { get; }
        public abstract IRange Cells { get; }
        public abstract IRange Range { get; }
        public abstract INamesCollection Names { get; }
        public abstract void Activate();
        public abstract bool Visible { get; set; }
        public abstract bool FreezePanes { get; set; }
        public abstract int SplitColumn { get; set; }
        public abstract int SplitRow { get; set; }
        public abstract IRange GetRange(string reference);
        public abstract void Unprotect();
        /// <summary>
        /// Index is one-based.
        /// </summary>
        public abstract IChart GetChart(int index);
        public abstract IChart CreateChart(double left, double top, double width, double height);
        public abstract void Delete();

        private const int MaxNameLength = 31;

        /// <summary>
        /// A legal sheet name: the characters : \ / ? * [ ] become '_', outer quotes and blanks go,
        /// and the name is cut to 31 characters. An index above 1 is added as " (2)" within that
        /// length.
        /// </summary>
        public static string GetValidName(string rawName, int index = 1)
        {
            var name = new string((rawName ?? "").Select(c => ":\\/?*[]".IndexOf(c) < 0 ? c : '_').ToArray()).Trim().Trim('\'').Trim();
            if (name.Length == 0)
                name = "Sheet";
            var suffix = index > 1 ? " (" + index + ")" : "";
            if (name.Length + suffix.Length > MaxNameLength)
                name = name.Substring(0, MaxNameLength - suffix.Length).TrimEnd();
            return name + suffix;
        }
    }
}
