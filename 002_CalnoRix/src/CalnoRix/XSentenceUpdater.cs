using System;
using System.Collections.Generic;
using Elvera;
using Word = Microsoft.Office.Interop.Word;

namespace CalnoRix {
  //The class implements ISentenceUpdater interface. It is called
  //from SpellcheckHandler.Go infinite method. Go method asks GetFirstSentence, UpdateMistakes, 
  //GetNext methods sequentionally.
  class XSentenceUpdater : ISentenceUpdater {
    private Word.Document _doc;
    private XMarker _marker;

    public XSentenceUpdater(Word.Document doc, XMarker marker) {
      _doc = doc;
      _marker = marker;
    }

    //If sStart is not null and the start position of the sentence differs from sStart
    //then the method changes start positions of mistakes in the sentence
    private  void UpdateMistakePositions(XSentence sentence, int sStart) {
      lock(sentence.Mistakes) {
        XMistake[] mistakes = sentence.Mistakes.ToArray();
        //I don't delete any mistakes from sentence.Mistakes container here.
        //Loop since a list can become not suitable at any stage 
        //and be nulled. Sentence's destruction or cleaning methods
        //should be able to handle this state (null mistake list for sentence) correctly
        //- they are called from different threads
        foreach(XMistake m in mistakes) {
          Word.Range r = XMistakeTag.GetRange(m);
          if (null != r) {
            m.Start = r.Start - sStart;
          }
        }
      }
    }

    /// <summary>
    /// Returns the first sentence of the story with this type, walking backwards to be sure it is
    /// the earliest one. Returns null if no such story exists or Word throws.
    /// </summary>
    private  Word.Range GetFirstSentenceRange(int storyTypeIndex) {
      try {
        Word.StoryRanges sr = _doc.StoryRanges;
        foreach (Word.Range story in sr) {
          if ((int)story.StoryType == storyTypeIndex) {
            Word.Range r = story.Sentences.First;
            object unit = Word.WdUnits.wdSentence;
            object count = 1;
            // Steps back until Previous returns null, so r ends on the first sentence of the
            // story.
            for (Word.Range previous; null != (previous = r.Previous(ref unit, ref count)); r = previous) {
            }
            return r;
          }
        }
      } catch {
      }
      return null;
    }

    /// <summary>
    /// Mistakes that lie wholly inside [toSentenceStart, toSentenceEnd] move to toSentence with
    /// offsets rebased. Mistakes that start before the end but cross a boundary are deleted.
    /// Mistakes starting at or after the end stay where they are.
    /// </summary>
    private  void MoveMistakes(XSentence fromSentence, XSentence toSentence, int toSentenceStart, int toSentenceEnd) {
      lock(fromSentence.Mistakes) {
        //Loop since a list can become not suitable at any stage 
        //and be nulled. Sentence's destruction or cleaning methods
        //should be able to handle this state (null mistake list for sentence) correctly
        //- they are called from different threads
        XMistake[] mistakes = fromSentence.Mistakes.ToArray();
        foreach(XMistake m in mistakes) {
          Word.Range r = XMistakeTag.GetRange(m);
          if (null == r) {
            continue;
          }
          int rStart = r.Start;
          if (rStart >= toSentenceStart && r.End <= toSentenceEnd) {
            toSentence.AddMistake(m);
            m.Start = rStart - toSentenceStart;
          } else if (rStart < toSentenceEnd) {
            m.Delete();
          }
        }
      }
    }
    #region ISentenceUpdater Members
    /// <summary>
    /// Reconciles the cached head of sentenceList with the document's current first sentence. An
    /// empty or missing first sentence clears the whole list and returns null.
    /// </summary>
    public  XSentence GetFirstSentence(int storyTypeIndex, XSentenceList sentenceList) {
      Word.Range first = GetFirstSentenceRange(storyTypeIndex);
      if (null != first) {
        XSentence newSentence = null;
        XUtilities.Refresh(first);
        int sStart = first.Start;
        int sEnd = first.End;
        if (sStart < sEnd) {
          XSentence sentence = sentenceList.First;
          // Drops leading list entries whose text was erased, restoring their formatting first,
          // until a live entry or an empty list remains.
          while (null != sentence && ((XSentenceTag)sentence.Tag).Erased) {
            _marker.RestoreFormattingAndRemove(sentence);
            sentence.ClearMistakes();
            sentenceList.Remove(sentence);
            sentence = sentenceList.First;
          }
          if (null == sentence) {
            return CreateFromRange(first);
          } else {
            Word.Range sr = XSentenceTag.GetRange(sentence);
            XUtilities.Refresh(sr);//Sometimes Word can save an old position of sentence :-(
            int srStart = sr.Start;
            UpdateMistakePositions(sentence, srStart);
            // Same start and same text means the cached sentence is still valid and is reused as
            // it is.
            if (sStart == srStart) {
              if (first.Text == sentence.Text) {
                return sentence;
              }
            } else if (sStart < srStart) {
              // The document sentence ends before the cached one begins, so it is new text
              // inserted ahead of the cached sentence.
              if (sEnd <= srStart) {
                return CreateFromRange(first);
              }
              //In process
            } else {
              //In the "else" new sentenceList item should become "current" 
              //since the corresponding "first" range starts within the current sentence from the 
              //sentenceList. At least, when we deal with more than one sentence(!).
              newSentence = CreateFromRange(first);
              MoveMistakes(sentence, newSentence, sStart, sEnd);
              _marker.RestoreFormattingAndRemove(sentence);
              sentence.ClearMistakes();
              sentenceList.Remove(sentence);

              _marker.PostToRefreshFirst(newSentence);
              return newSentence;
            }
            //In the "if(first.Text==sentence.Text)" case 
            //we must move mistakes from the old sentence to the new one.
            newSentence = CreateFromRange(first);
            MoveMistakes(sentence, newSentence, sStart, sEnd);
            _marker.RestoreFormattingAndRemove(sentence);
            if (sentence.Mistakes.Count == 0) {
              sentenceList.Remove(sentence);
            }
            _marker.PostToRefreshFirst(newSentence);
            return newSentence;
          }
        }
      }
      sentenceList.Clear(true);
      return null;
    }

    /// <summary>
    /// Merges fresh checker results into s only when the document text still matches s.Text;
    /// otherwise s is marked for another check.
    /// </summary>
    public  void UpdateMistakes(XSentence s, List<XMistake> newMistakes, XMistakes mistakes) {
      if(newMistakes != null) {
        lock(s.Mistakes) {

          //Next code replicates a little bit previous UpdateMistakePositions(s,srStart) method.
          //The reason is the following: mistakes from oldMistakes list
          //are in bad state now - they have out of sentence range,
          //but we can't just move mistakes when we change start and and of a sentence. Formatting changes
          //may occur within the sentence. In this case we must restore mistake
          //markup, remove it and force new spellchecking.
          Word.Range sr = XSentenceTag.GetRange(s);
          if(sr.Text == s.Text) {
            XUtilities.Refresh(sr); //Sometimes Word can save an old position of sentence :-(
            UpdateMistakePositions(s, sr.Start);
            s.CheckNeeded = false;
            // Iterates backwards because Delete may remove the mistake from s.Mistakes while the
            // loop runs. Ignored mistakes are kept even when the checker no longer reports them.
            for(int i = s.Mistakes.Count - 1; i >= 0; i--) {
              XMistake m = s.Mistakes[i];
              if(newMistakes.Exists(m.SameAs)) {
                //The mistake is still on the same place                    
                m.OriginalSentenceText = s.Text;
              } else if(!m.IsIgnored()) {
                m.Delete();
              }
            }
            foreach(XMistake n in newMistakes) {
              if(!s.Mistakes.Exists(n.SameAs)) {
                Word.Range r;
                try {
                  r = XUtilities.GetRangeIgnoreFormatting(sr, n.Start, n.Length);
                } catch {
                  r = null;
                }
                // A new mistake is attached only when its located text matches what the checker
                // saw; a mismatch or exception forces a recheck instead of a misplaced mark.
                if(null != r && r.Text == n.TextContainingMistake) {
                  n.Tag = new XMistakeTag(r);
                  s.Mistakes.Add(n);
                  mistakes.Add(n);
                } else {
                  s.CheckNeeded = true;
                }
              }
            }
          } else {
            s.CheckNeeded = true;
          }
          // Markup is refreshed only when every finding was placed cleanly.
          if(!s.CheckNeeded) {
            _marker.PostToRefreshFirst(s);
          }

        }
      }
    }



    /// <summary>
    /// Advances past sentenceList.Current, reconciling the cached next entry with the document
    /// sentence that follows it. Returns null at the end of the story.
    /// </summary>
    public  XSentence GetNext(XSentenceList sentenceList) {
      XSentence sentence = sentenceList.Current;
      if (null == sentence) {
        return null;
      }
      Word.Range sr = XSentenceTag.GetRange(sentence);
      // A text mismatch steps back one entry so the previous sentence is checked again; at the
      // head of the list, nothing is returned.
      if (sr.Text != sentence.Text) {
        //Sometimes Word moves mistakes outside the text.
        // All I can do in this case is to move start of this sentence back on one item.
        if (sentence == sentenceList.First) {
          return null;
        }
        sentenceList.GoPrev();
        return sentenceList.Current;
      }
      XSentence nextSentence = sentenceList.PeekNext();
      Word.Range r = null;
      bool clipped = false;
      // Inside a table the next unit is the next cell. After the last cell, the range is moved to
      // the sentence just past the table; it becomes null if there is no text past the table, or
      // if extending the range pulls its start back inside the table.
      if (sr.Tables.Count > 0) {
        r = sr.Next(Word.WdUnits.wdCell);
        if (null == r) {
          r = sr.Tables[sr.Tables.Count].Range;
          int afterEnd = r.End;
          clipped = true;
          r.Start = afterEnd + 1;
          if (r.Start == afterEnd) {
            r = null;
          } else {
            object unit = Word.WdUnits.wdSentence;
            object count = 1;
            r.MoveEnd(ref unit, ref count);
            if (r.Start < afterEnd) {
              r = null;
            }
          }
        }
      } else {
        r = sr.Next(Word.WdUnits.wdSentence);
      }
      int rStart = 0, rEnd = 0;
      if (null != r) {
        rStart = r.Start;
        rEnd = r.End;
        if (!clipped) {
          int safeCounter = 100;
          // Next can overshoot past text directly following sr; step back until the candidate
          // starts at or before sr.End, for at most 100 steps.
          for (; rStart > sr.End && safeCounter > 0; safeCounter--) {
            r = r.Previous(Word.WdUnits.wdSentence);
            rStart = r.Start;
            rEnd = r.End;
          }
          if (0 == safeCounter) {
            throw new Exception("Error getting next sentence");
          }
        }
      }
      if (null == nextSentence) {
        if (null != r) {
          return CreateFromRange(r);
        }
      } else {
        if (null != r) {
          //Check updated nextSentence start
          Word.Range nsr = XSentenceTag.GetRange(nextSentence);
          XUtilities.Refresh(nsr);//Sometimes Word can save an old position of sentence :-(
          int nsrStart = nsr.Start;
          int nsrEnd = nsr.End;
          // An empty range means the cached next sentence was deleted; it is dropped, and the
          // current sentence is returned so the next call retries.
          if (nsrStart >= nsrEnd) {
            //nextSentence - was erased
            _marker.RestoreFormattingAndRemove(nextSentence);
            nextSentence.ClearMistakes();
            sentenceList.Remove(nextSentence);
            return sentence;
          } else {
            UpdateMistakePositions(nextSentence, nsrStart);
            if (rStart == nsrStart) {
              if (r.Text == nextSentence.Text) {
                sentenceList.Next();
                return sentenceList.Current;
              }
            } else if (rStart < nsrStart) {
              if (rEnd <= nsrStart) {
                return CreateFromRange(r);
              }
              //in process
            }
            //but "sentence" should become current sentence since first range start
            //is within the current sentence range - if we deal with more than one sentence(!) 

            //In the next case we must move mistakes from the old sentence to the new one.
            XSentence newSentence = CreateFromRange(r);
            MoveMistakes(nextSentence, newSentence, rStart, rEnd);
            _marker.RestoreFormattingAndRemove(nextSentence);
            if (nextSentence.Mistakes.Count == 0) {
              sentenceList.Remove(nextSentence);
            } else {
              //remove old sentence from sentence list
              //and post it  to the spellchecker.
              // It is important, since mistake can be unexpectedly moved to the end of the document.
              if (nsrEnd < rEnd) {
                nextSentence.ClearMistakes();
                sentenceList.Remove(nextSentence);
              } else {
                _marker.PostToRefreshFirst(nextSentence);
              }
            }
            _marker.PostToRefreshFirst(newSentence);
            return newSentence;
          }
        } else {
          //nextSentence - was erased
          sentenceList.Remove(nextSentence);
          nextSentence.ClearMistakes();
          _marker.RestoreFormattingAndRemove(nextSentence);
          return sentence;
        }
      }
      return null;
    }

    /// <summary>
    /// Always returns the main text story, whatever index is passed in.
    /// </summary>
    public  int GetNextStoryIndex(int storyTypeIndex) {
      return (int)Word.WdStoryType.wdMainTextStory;
    }

    public  void StopCheck() {
    }

    #endregion

    /// <summary>
    /// Utility
    /// </summary>
    private  XSentence CreateFromRange(Word.Range r) {
      XSentence newSentence = new XSentence(r.Text, (int)r.StoryType);
      newSentence.Tag = new XSentenceTag(newSentence, r);
      return newSentence;
    }

  }
}
