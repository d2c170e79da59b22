/// <summary>
/// Holds a prefix code and its bit length; the inflater fills only Length before passing arrays on.
/// </summary>
internal struct HuffmanCode
{
    public int Code;
    public int Length;
}
