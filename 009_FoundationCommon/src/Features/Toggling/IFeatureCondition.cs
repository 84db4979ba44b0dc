namespace Foundation.Common.Features.Toggling
{
    /// <summary>
    /// A condition a feature toggle rests on. It holds only data; an IFeatureConditionResolver
    /// that can process the condition's kind tells whether it holds.
    /// </summary>
    public interface IFeatureCondition
    {
    }
}
