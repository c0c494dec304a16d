/*
 * Declares the callback signature for a finished review: checked text, mistakes, current sentence
 * and mistake, and a limits flag.
 */
using System;
using System.Collections.Generic;

using Elvera;

namespace CalnoRix {
    delegate void ReviewFinishedDelegate(string checkedText,
        List<XMistake> mistakes,
        XWordSentence s, XMistake m,
        Boolean limitsOver);
}
