/*
 * Declares the steps of a sentence walk: get a story's first sentence, update its mistakes,
 * advance, pick the next story, stop.
 */
using System.Collections.Generic;

namespace Elvera
{
	public interface ISentenceUpdater
	{
		XSentence GetFirstSentence(int storyTypeIndex, XSentenceList sentenceList);
		void UpdateMistakes(XSentence s, List<XMistake> newMistakes, XMistakes mistakes);
		XSentence GetNext(XSentenceList sentenceList);
		int GetNextStoryIndex(int storyTypeIndex);

		void StopCheck();
	}
}
