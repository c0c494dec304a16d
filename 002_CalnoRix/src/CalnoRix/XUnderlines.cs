using System;
using System.Collections.Generic;

namespace CalnoRix
{
    /// <summary>
    /// The underlines saved from one sentence, put back together by Apply.
    /// </summary>
    class XUnderlines : List<XUnderline>
    {
        public void Apply()
        {
            foreach (XUnderline u in this)
            {
                u.Apply();
            }
        }
    }
}
