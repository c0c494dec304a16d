namespace CalnoRix
{
    /// <summary>
    /// Marking and Unmarking are transitional states between the two settled ones.
    /// </summary>
    internal enum MarkStates
    {
        NotMarked,
        Marked,
        Marking,
        Unmarking
    }
}
