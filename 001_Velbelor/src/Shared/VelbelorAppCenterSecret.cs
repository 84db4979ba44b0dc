/*
 * Supplies a constant GUID as the application secret through IAppCenterSecret.
 */
using Foundation.AppCenter;
using System;

namespace Velbelor.Shared
{
    internal class VelbelorAppCenterSecret : IAppCenterSecret
    {
        private readonly Guid secret = new Guid("00000000-0000-0000-0000-000000000000");

        public Guid AppSecret => secret;
    }
}
