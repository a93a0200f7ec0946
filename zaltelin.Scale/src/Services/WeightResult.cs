/*
 * Result of parsing one frame, shared by both parsers and passed to WeightRecived; Weight is null
 * when no number was parsed.
 */
namespace zaltelin.Scale.Services
{
    public class WeightResult
    {
        public bool IsSucced { get; set; }
        public decimal? Weight { get; set; }
        public string RawMessage { get; set; }
        public bool Overweight { get; set; }
        public bool Underweight { get; set; }
        public bool Zero { get; set; }
        public bool Net { get; set; }
        public bool Bt { get; set; }
        public bool Minus { get; set; }
        public bool Stable { get; set; }

        /// <summary>
        /// Over- and underload take precedence over every other field; otherwise the flags print as
        /// 1 or 0, and a null Weight prints as empty.
        /// </summary>
        public override string ToString()
        {
            if(Overweight)
            {
                return "Pomost przeciążony";
            }

            if(Underweight)
            {
                return "Pomost niedociążony";
            }

            return $"Waga: {Weight}, Z:{(Zero ? 1 : 0)} N:{(Net ? 1 : 0)} Bt:{(Bt ? 1 : 0)} M:{(Minus ? 1 : 0)} S:{(Stable ? 1 : 0)} MSG:'{RawMessage}'";
        }
    }
}
