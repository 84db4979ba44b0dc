/*
 * Picks which dynamic space to show, gating everything behind the GDPR notice. Until the injected
 * GDPR service reports the notice as shown, the answer is always the notice. After that, one of
 * three other space types is chosen at random on each call.
 */
using System;

namespace Velbelor.Windows.Services.DynamicSpace
{
    internal sealed class DynamicSpaceService : IDynamicSpaceService
    {
        /// <summary>
        /// Shared by all instances and created once in the static constructor, so repeated calls
        /// draw from one sequence instead of fresh time-seeded generators.
        /// </summary>
        private static readonly Random _randomGenerator;
        private readonly IGdprService _gdprService;

        public DynamicSpaceService(IGdprService gdprService)
        {
            _gdprService = gdprService;
        }

        #region Properties

        private IGdprService GdprService { get { return _gdprService; } }

        #endregion

        #region IDynamicSpaceService Members

        public DynamicSpaceType GetDynamicSpaceToShow()
        {
            if (GdprService.WasGdprNoticeShown())
            {
                // Next(3) yields 0, 1 or 2, so the shift gives enum values 1 to 3; e.g. a draw of
                // 2 becomes (DynamicSpaceType)3.
                return (DynamicSpaceType)(_randomGenerator.Next(3) + 1);
            }
            return DynamicSpaceType.GdprNotice;
        }
        #endregion

        static DynamicSpaceService()
        {
            _randomGenerator = new Random();
        }
    }
}
