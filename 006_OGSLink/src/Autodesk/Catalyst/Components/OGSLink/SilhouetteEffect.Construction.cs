using OGS.Devices;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// The silhouette effect: it outlines geometry in a colour and a line weight, which it takes
    /// from the instance it draws through its own parameter slots.
    /// </summary>
    partial class SilhouetteEffect
    {
        private readonly int _colorParameterIndex;
        private readonly int _weightParameterIndex;

        /// <summary>
        /// The indices are where the effect keeps the colour and the weight among its own
        /// parameters.
        /// </summary>
        internal SilhouetteEffect(int colorParameterIndex, int weightParameterIndex)
        {
            _colorParameterIndex = colorParameterIndex;
            _weightParameterIndex = weightParameterIndex;
        }
    }

    /// <summary>
    /// One use of the silhouette effect, holding its colour and weight.
    /// </summary>
    partial class SilhouetteEffectInstance
    {
        private readonly ParameterValues mParameters;

        internal SilhouetteEffectInstance(ParameterValues parameters)
        {
            mParameters = parameters;
        }

        internal ParameterValues Parameters
        {
            get { return mParameters; }
        }
    }
}
