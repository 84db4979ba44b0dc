/*
 * Builds a screen-view hit whose screen name is set at construction. After the base checks,
 * validation also requires the screen name parameter.
 */
using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    public sealed class ScreenViewHitBuilder : HitBuilder
    {
        internal ScreenViewHitBuilder(string name)
        {
            Check.NotNull(name, nameof(name));

            this.HitType(HitType.ScreenView).ScreenName(name);
        }

        protected override void Validate()
        {
            base.Validate();

            this.MustContainParameter(MeasurementProtocolParameter.ScreenName);
        }
    }
}
