// Stand-in for the few members of Word's object model (Microsoft.Office.Interop.Word) that the add-in reads:
// an Outlook item's window edits its text with Word, which holds the text the user selected.
namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        public Application Application { get; } = new Application();
    }

    public class Application
    {
        public Selection Selection { get; } = new Selection();
    }

    public class Selection
    {
        public string Text { get; set; } = "";
    }
}
