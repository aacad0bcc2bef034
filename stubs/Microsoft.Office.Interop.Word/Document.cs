// Stand-in for Microsoft Word's interop types (Word can't be had here): only the members that
// the module calls. The host makes the Document and hands it to the modules.
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        /// <summary>The user name Word writes into the records it makes.</summary>
        public string UserName { get; set; }
    }

    public class Document
    {
        public Document(Application parent)
        {
            Parent = parent;
        }

        public Application Parent { get; private set; }
    }
}
