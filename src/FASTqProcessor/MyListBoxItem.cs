namespace FASTqProcessor
{
    /// <summary>
    /// A list box entry: Text is shown, Value holds the full path.
    /// </summary>
    public class MyListBoxItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
