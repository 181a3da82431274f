/*
 * Moves silhouette color and weight between effect parameter sets and guards the values an effect
 * instance accepts. CopyParameters copies each of the two values from an instance into the
 * effect's own slots only when that value is set, while SilhouetteEffectInstance's setters drop
 * out-of-range input without raising an error.
 */
using OGS;
using OGS.Devices;

namespace Autodesk.Catalyst.Components.OGSLink
{
    partial class SilhouetteEffect
    {
        private const int ColorParameter = 0;
        private const int WeightParameter = 1;

        /// <summary>
        /// Slots unset on the source leave the target's existing values untouched.
        /// </summary>
        internal void CopyParameters(ADrawContext dc, EffectInstance instance, EffectInstance instanceFX)
        {
            ParameterValues source = instance.GetParameterValues();
            ParameterValues target = instanceFX.GetParameterValues();

            if (source.IsSet(ColorParameter))
            {
                Float3 color = instance.Parameters.GetFloat3(ColorParameter);
                target.SetFloat3(_colorParameterIndex, color);
            }

            if (source.IsSet(WeightParameter))
            {
                int weight = instance.Parameters.GetInt(WeightParameter);
                target.SetInt(_weightParameterIndex, weight);
            }
        }
    }

    partial class SilhouetteEffectInstance
    {
        private const int ColorParameter = 0;
        private const int WeightParameter = 1;

        internal Float3 Color
        {
            get { return Parameters.GetFloat3(ColorParameter); }
            set
            {
                // Each component must lie in 0..1 inclusive: (0.5, 1, 0) is stored, (1.2, 0, 0) is
                // silently ignored.
                if (value.X >= 0f && value.X <= 1f
                    && value.Y >= 0f && value.Y <= 1f
                    && value.Z >= 0f && value.Z <= 1f)
                {
                    Parameters.SetFloat3(ColorParameter, value);
                }
            }
        }

        internal int Weight
        {
            get { return Parameters.GetInt(WeightParameter); }
            set
            {
                // Any value below 3 is stored, negatives included; 2 is kept, 3 or more is dropped
                // with no error.
                if (value < 3)
                {
                    Parameters.SetInt(WeightParameter, value);
                }
            }
        }
    }
}
