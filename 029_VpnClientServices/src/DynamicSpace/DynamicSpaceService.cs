/*
 * Picks which dynamic space to show. It returns the GDPR notice until that notice is recorded as
 * shown, and after that a random choice among three other space types.
 */
namespace Velbelor.Windows.Services.DynamicSpace
{
    using System;

    internal sealed class DynamicSpaceService : IDynamicSpaceService
    {
        private static readonly Random Random = new Random();

        public DynamicSpaceService(IGdprService gdprService)
        {
            this.GdprService = gdprService;
        }

        private IGdprService GdprService { get; }

        public DynamicSpaceType GetDynamicSpaceToShow()
        {
            if (this.GdprService.WasGdprNoticeShown())
            {
                // Random.Next(3) yields 0 to 2, so the cast produces enum values 1, 2 or 3.
                return (DynamicSpaceType)(Random.Next(3) + 1);
            }
            else
            {
                return DynamicSpaceType.GdprNotice;
            }
        }
    }
}
