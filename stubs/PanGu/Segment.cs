// Stand-in for PanGu's Segment and WordInfo: a dictionary-free segmenter. Runs of Latin letters or
// digits are one word each; a run of Chinese characters is split into its overlapping two-character
// words (a run of one or two characters stays whole).
using System.Collections.Generic;
using System.Text;
using PanGu.Match;

namespace PanGu
{
    public class WordInfo
    {
        public string Word;
    }

    public class Segment
    {
        /// <summary>加载配置；此处无词典可载</summary>
        public static void Init()
        {
        }

        public ICollection<WordInfo> DoSegment(string text, MatchOptions options, MatchParameter parameters)
        {
            List<WordInfo> words = new List<WordInfo>();
            if (string.IsNullOrEmpty(text))
            {
                return words;
            }
            int i = 0;
            while (i < text.Length)
            {
                int kind = Kind(text[i]);
                if (kind == 0)
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < text.Length && Kind(text[i]) == kind)
                {
                    i++;
                }
                if (kind == 1 || i - start <= 2)
                {
                    words.Add(new WordInfo { Word = text.Substring(start, i - start) });
                }
                else
                {
                    for (int j = start; j + 1 < i; j++)
                    {
                        words.Add(new WordInfo { Word = text.Substring(j, 2) });
                    }
                }
            }
            return words;
        }

        // 1: 字母或数字, 2: 汉字, 0: 其他（分隔符）
        static int Kind(char c)
        {
            if (c >= 0x4E00 && c <= 0x9FFF || c >= 0x3400 && c <= 0x4DBF)
            {
                return 2;
            }
            return char.IsLetterOrDigit(c) ? 1 : 0;
        }
    }
}
