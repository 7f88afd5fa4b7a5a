/*
 * Pairs a value-type Value with display Text.
 */
namespace MiteNia.Common.WPF
{
    public class GDSelectItem<T> where T : struct
    {
        public T Value { get; set; }
        public string Text { get; set; }
    }
}
