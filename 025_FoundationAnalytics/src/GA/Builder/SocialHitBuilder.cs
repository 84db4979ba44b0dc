/*
 * Builds a social-interaction hit from a network, an action and a target. Each value is checked
 * non-empty at construction and again by the public setters, which can set it again later.
 * Validation runs the base checks and then requires all three parameters.
 */
using Foundation.Annotations;

namespace Foundation.Analytics.GA.Builder
{
    public sealed class SocialHitBuilder : HitBuilder
    {
        internal SocialHitBuilder(string network, string action, string target)
        {
            Check.NotEmpty(network, nameof(network));
            Check.NotEmpty(action, nameof(action));
            Check.NotEmpty(target, nameof(target));

            // The constructor assigns through the public setters, so each value passes the
            // non-empty check twice. The setters return SocialHitBuilder so that calls can chain.
            this.HitType(HitType.Social).SocialNetwork(network).SocialAction(action).SocialActionTarget(target);
        }

        public SocialHitBuilder SocialNetwork(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.SocialNetwork, value);
        }

        public SocialHitBuilder SocialAction(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.SocialAction, value);
        }

        public SocialHitBuilder SocialActionTarget(string value)
        {
            Check.NotEmpty(value, nameof(value));

            return this.WithParameter(MeasurementProtocolParameter.SocialActionTarget, value);
        }

        protected override void Validate()
        {
            base.Validate();

            this.MustContainParameter(MeasurementProtocolParameter.SocialNetwork);
            this.MustContainParameter(MeasurementProtocolParameter.SocialAction);
            this.MustContainParameter(MeasurementProtocolParameter.SocialActionTarget);
        }
    }
}
