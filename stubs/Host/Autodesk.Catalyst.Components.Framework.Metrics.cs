// Stand-in for the platform's performance counters of mouse moves.
namespace Autodesk.Catalyst.Components.Framework.Metrics
{
    public partial class RateOfMouseMovesIgnored
    {
        public static readonly RateOfMouseMovesIgnored Instance = new RateOfMouseMovesIgnored();

        /// <summary>
        /// This stub records nothing, unlike the platform's counter.
        /// </summary>
        public void Tick()
        {
        }
    }

    public partial class NumberOfMouseMoves
    {
        public static readonly NumberOfMouseMoves Instance = new NumberOfMouseMoves();

        public void Increment()
        {
        }
    }
}
