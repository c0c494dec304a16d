/*
 * Wraps Word interop reads and writes of a range's font shading, underline and underline color in
 * retry loops. A COMException carrying the ProofingErrorCode value is retried up to 255 times,
 * with the Windows message queue pumped between attempts. Any other COM error is rethrown or
 * wrapped. Once the attempts run out, the getters return a default value and the setters return
 * without effect. The class also releases COM objects, builds ranges from duplicates of a given
 * range, and finds sentences near the selection that have lost their text so Word can be made to
 * recalculate them.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;

namespace CalnoRix {

  static class XUtilities {
    /// <summary>
    /// Null is ignored and any exception from ReleaseComObject is swallowed, so this can run in
    /// finally blocks without masking the original outcome.
    /// </summary>
    public static void Release(Object comObject) {
      if(null!=comObject) {
        try {
          Marshal.ReleaseComObject(comObject);
        } catch(Exception) {
        }
      }
    }

    #region Safe Range Operations

    /// <summary>
    /// Only COMExceptions whose ErrorCode equals this value count as transient and are retried.
    /// </summary>
    const int ProofingErrorCode = -2146823683;
    /// <summary>
    /// Upper bound on attempts per call.
    /// </summary>
    const int _safeCounter = 255;


    //try to get background color from a range.
    // Sometimes Word throws exception "Document not initializen.." when processing a several cycles. 
    public static  Word.WdColor GetBackgroundColor(Word.Range r) {
      // The counter drops only on the retried error: success returns and other errors throw, so
      // the loop runs at most 255 times.
      int safeCounter = _safeCounter;
      while (safeCounter > 0) {
        Word.Font f = r.Font;
        try {
          return f.Shading.BackgroundPatternColor;
        } catch (System.Runtime.InteropServices.COMException e) {
          if (e.ErrorCode != ProofingErrorCode) {
            // Any other COM error reaches the caller.
            throw e;
          } else {
            safeCounter--;
            try {
              // Lets pending Windows messages be processed before the next attempt; exceptions
              // from it are ignored so they cannot end the retry loop.
              System.Windows.Forms.Application.DoEvents();
            } catch (Exception) {
            }
          }
        } finally {
          // The Font is fetched fresh on each attempt and released here whether the read returns,
          // throws or retries.
          XUtilities.Release(f);
        }
      }
      // Reached only after 255 retried failures.
      return Word.WdColor.wdColorAutomatic;
    }



    // Set background color for a range.
    //"Document not initialized..." temporal solution 
    public static  void SetBackgroundColor(Word.Range r, Word.WdColor c) {
      int safeCounter = _safeCounter;
      while (safeCounter > 0) {
        Word.Font f = r.Font;
        try {
          // A range with null Text is left unchanged but still counts as success and leaves the
          // loop.
          if (null != r.Text) {
            f.Shading.BackgroundPatternColor = c;
          }
          break;
        } catch (System.Runtime.InteropServices.COMException e) {
          if (e.ErrorCode != ProofingErrorCode) {
            // Other errors are wrapped with the color's integer value so the failing call can be
            // identified.
            throw new Exception("Background color setting error. Color = " + ((int)c).ToString() + ". ", e);
          } else {
            safeCounter--;
            try {
              System.Windows.Forms.Application.DoEvents();
            } catch (Exception) {
            }
          }
        } finally {
          XUtilities.Release(f);
        }
      }
    }

    public static  Word.WdUnderline GetUnderline(Word.Range r) {
      int safeCounter = _safeCounter;
      while (safeCounter > 0) {
        Word.Font f = r.Font;
        try {
          return f.Underline;
        } catch (System.Runtime.InteropServices.COMException e) {
          if (e.ErrorCode != ProofingErrorCode) {
            throw e;
          } else {
            safeCounter--;
            try {
              System.Windows.Forms.Application.DoEvents();
            } catch (Exception) {
            }
          }
        } finally {
          XUtilities.Release(f);
        }
      }
      // Fallback after all attempts failed.
      return Word.WdUnderline.wdUnderlineNone;
    }

    public static  void SetUnderlineAndColor(Word.Range r, Word.WdUnderline u) {
      // Uses automatic underline color.
      SetUnderlineAndColor(r, u, Word.WdColor.wdColorAutomatic);
    }

    //"Document not initialized..." temporal solution 
    public static  void SetUnderlineAndColor(Word.Range r, Word.WdUnderline u, Word.WdColor color) {
      int safeCounter = _safeCounter;
      while (safeCounter > 0) {
        Word.Font f = r.Font;
        try {
          // Both properties are set in each attempt, so if setting the color fails and is retried,
          // the underline is set again too.
          f.Underline = u;
          f.UnderlineColor = color;
          break;
        } catch (System.Runtime.InteropServices.COMException e) {
          if (e.ErrorCode != ProofingErrorCode) {
            throw new Exception("Underline setting error. Color = " + ((int)color).ToString() + ". Underline = " + ((int)u).ToString() + ". ", e);
          } else {
            safeCounter--;
            try {
              System.Windows.Forms.Application.DoEvents();
            } catch (Exception) {
            }
          }
        } finally {
          XUtilities.Release(f);
        }
      }
    }



    //Work around PowerPack bug with lost texts after a styling changes.
    public static  void Refresh(Word.Range r) {
      try {
        //Don't use Application.ActiveDocument here because it may be different from the document of range r
        Word.Range current = null;
        if (null != r) {
          Word.Window activeWindow = r.Document.ActiveWindow;
          if (null != activeWindow) {
            Word.Selection selection = activeWindow.Selection;
            if (null != selection) {
              current = selection.Range;
            }
          }
        }
        if (null != current) {
          current = current.Duplicate;

          // Only this sentence, then the previous one, then the next one are checked, and at most
          // one of them is recalculated.
          current.Expand(Word.WdUnits.wdSentence);

          if (XUtilities.NeedsFix(current)) {
            // Collapses the range to position 0 and calls Calculate on it, as the NeedsFix summary
            // describes.
            current.SetRange(0, 0);
            current.Calculate();
          } else {
            Word.Range neighbour = current.Previous(Word.WdUnits.wdSentence);
            if (null != neighbour && XUtilities.NeedsFix(neighbour)) {
              neighbour.SetRange(0, 0);
              neighbour.Calculate();
            } else {
              neighbour = current.Next(Word.WdUnits.wdSentence);
              if (null != neighbour && XUtilities.NeedsFix(neighbour)) {
                neighbour.SetRange(0, 0);
                neighbour.Calculate();
              }
            }
          }
        }
      } catch {
      }
    }


    /// <summary>
    /// A range that spans characters but reads back no text is one whose text Word lost after a
    /// styling change; Refresh then makes Word recalculate.
    /// </summary>
    public static bool NeedsFix(Word.Range r) {
      // Example: Start 10, End 25 and Text empty or null gives true; Start equal to End gives
      // false even when Text is empty.
      return r.Start < r.End && string.IsNullOrEmpty(r.Text);
    }

    public static  Word.WdColor GetUnderlineColor(Word.Range r) {
      int safeCounter = _safeCounter;
      while (safeCounter > 0) {
        try {
          // Same retry pattern as GetUnderline, reading through r.Font directly.
          return r.Font.UnderlineColor;
        } catch (System.Runtime.InteropServices.COMException e) {
          if (e.ErrorCode != ProofingErrorCode) {
            throw e;
          } else {
            safeCounter--;
            try {
              System.Windows.Forms.Application.DoEvents();
            } catch (Exception) {
            }
          }
        }
      }
      return Word.WdColor.wdColorAutomatic;
    }

    // It is critical for implicitly created Range objects.
    public static  Word.Range GetRange(Word.Range range, int start, int end) {
      // start and end are absolute story positions, not offsets within range; for example,
      // GetRange(r, 5, 9) covers positions 5 to 9 whatever r.Start is. Duplicate leaves the passed
      // range unmoved.
      Word.Range ret = range.Duplicate;
      ret.SetRange(start, end);
      return ret;
    }

    public static  Word.Range GetRangeIgnoreFormatting(Word.Range range, int start, int length) {
      // Returns null when the range has no text, start is negative or length is zero or less.
      if (null != range.Text && start >= 0 && length > 0) {
        Word.Range ret = range.Duplicate;
        // Collapses to the range's start, then moves by character units. For example, with Start
        // 100, start 3 and length 4, MoveStart collapses the range to 103 and MoveEnd extends it
        // to 103 to 107.
        ret.SetRange(range.Start, range.Start);
        object unit = Word.WdUnits.wdCharacter;
        object istart = start;
        ret.MoveStart(ref unit, ref istart);
        object ulength = Word.WdUnits.wdCharacter;
        object ilength = length;
        ret.MoveEnd(ref ulength, ref ilength);
        return ret;
      } else {
        return null;
      }
    }
    #endregion
  }
}
