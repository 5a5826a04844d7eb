/*
 * Matches a configured zone by name and by condition: "enter" when isEnter is true, otherwise
 * "leave".
 */
namespace PriveLio.Promotion
{
    public class InterstitialZone
    {
        public string name;
        public string condition;

        public float Interval { get; set; }

        public bool Matches(string zoneName, bool isEnter)
        {
            return name == zoneName && condition == (isEnter ? "enter" : "leave");
        }
    }
}
