/*
 * Names the ways two ranges can relate, from Same and Contains through left or right intersect,
 * stack and plain Left/Right.
 */
namespace CalnoRix {
    public enum RangeIntersection {
        Same,
        Contains,
        Extends,
        RightContains,
        LeftContains,
        RightExtends,
        LeftExtends,
        LeftIntersects,
        RightIntersects,
        LeftStacks,
        RightStacks,
        Left,
        Right
    }
}
