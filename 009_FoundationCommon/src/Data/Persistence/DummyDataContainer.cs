/*
 * A do-nothing IDataContainer: reads always fail, writes and event subscriptions are discarded,
 * and the container is never read-only.
 */
#region Using Directives

using System;

#endregion

namespace Foundation.Common.Data.Persistence
{
    internal class DummyDataContainer : IDataContainer
    {
        #region IDataContainer Members
        public event EventHandler ValueChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public bool IsReadOnly => false;

        public bool TryRead(string key, Type targetType, out object? value)
        {
            value = default;
            return false;
        }

        /// <summary>
        /// Child containers resolve to this same instance, so nesting at any depth stays equally
        /// empty.
        /// </summary>
        public IDataContainer Open(string container) => this;

        public IDataContainer OpenReadOnly(string container) => this;

        public void Write(string key, object? value)
        {
        }
        #endregion
    }
}
