// Stand-in for PanGu's match options, match parameters and settings (PanGu.Match, PanGu.Setting):
// the segmenter here takes no options, so these only carry the calls the pages make.
namespace PanGu.Match
{
    public class MatchOptions
    {
        public MatchOptions Clone()
        {
            return (MatchOptions)MemberwiseClone();
        }
    }

    public class MatchParameter
    {
        public MatchParameter Clone()
        {
            return (MatchParameter)MemberwiseClone();
        }
    }
}

namespace PanGu.Setting
{
    using PanGu.Match;

    public class PanGuSettings
    {
        static readonly PanGuSettings config = new PanGuSettings();

        public static PanGuSettings Config
        {
            get { return config; }
        }

        public MatchOptions MatchOptions = new MatchOptions();
        public MatchParameter Parameters = new MatchParameter();
    }
}
