/*
 * Enumerates named actions: mistake handling (replace, ignore, dictionary additions), navigation,
 * check completion, plagiarism checks, highlighting, selection changes and showing a card.
 */
namespace CalnoRix {
    public enum Actions {
        Replace,
        Ignore,
        AddToDictionary,
        AddToDictionarySilent,
        IgnoreAll,
        First,
        CheckFinished,
        Next,
        CheckPlagiarism,
        HighlightMistake,
        HighlightPlagiarism,
        SelectionChanged,
        PlagiarismCheckFinished,
        ShowCard
    }
}
