// Stand-in for the analysis engine's contracts (the engine can't be had here): the interfaces
// the modules implement, the delegate of their menu entries and the enums that they name.
using System.Collections.Generic;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    public enum eRunScope { Document, Paragraph }

    public enum eCompareType { NONE }

    public enum eGroupWordsIQType { Summary, Description_Wordds, STANDARD_PUNCTUATION }

    public enum eDescriptionType { AbbreviationPunctuation }

    public enum eDescriptionSubType { NONE }

    public enum eSideFilterType { StandardPunctuation }

    public enum eSideFilterTriggersCollectionType { Basic }

    public enum eDocumentObject { WORD, DOC_UT_TERMS_USED_NOT_DEFINED }

    public enum eDocumentOperation { TEXT_SELECTION_DELETE, INSERT, REANALYZE, DOC_UT_IGNORE_ABBREVIATION_WITH_PUNCTUATION }

    /// <summary>A menu entry's action or its enable check, called with the chosen group.</summary>
    public delegate bool Function_Bool_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);

    /// <summary>A module that prepares run data before the filters run.</summary>
    public interface IPreProcessor
    {
        string Id { get; }
        string[] PreProcessors { get; }
        eRunScope RunScope { get; }
        object Document { set; }
        void Process(DocumentIQ documentIQ, List<ParagraphIQ> paragraphsIQ, DataObjectIQ dataObjectIQ, Dispatcher dispatcher);
    }

    /// <summary>A module that turns run data into a results list with a menu.</summary>
    public interface IFilter
    {
        string Id { get; }
        string[] PreProcessors { get; }
        eRunScope RunScope { get; }
        object Document { set; }
        DataResult CreateDataResult(string stringCaption, Dispatcher dispatcher);
        void Process(DataResult dataResult, DocumentIQ documentIQ, DataObjectIQ dataObjectIQ, Dispatcher dispatcher);
    }
}
