/*
 * Callback signature: the sentence checked, its new mistakes, and whether limits were exceeded.
 */
using System.Collections.Generic;

namespace Elvera
{
    public delegate void CheckFinished(XSentence s, List<XMistake> newMistakes, bool limitsOver);
}
