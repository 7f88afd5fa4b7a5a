/*
 * Pairs an integer Value with a Text string for display.
 */
namespace MiteNia.Common.WPF
{
    public class DSelectItem
    {
        public int Value { get; set; }

        public string Text { get; set; }
        
        
    }
}
