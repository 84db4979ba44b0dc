/*
 * Holds an entropy array and an output length so strings can be derived repeatedly with the same
 * settings. Each call passes straight to ObjectProtector.DeriveSecureString.
 */
using Foundation.Annotations;
using JetBrains.Annotations;
using System.Security;

namespace Foundation.Common.Security
{
    public sealed class DeriveSecureString
    {
        #region Private Fields

        private readonly byte[] _entropy;
        private readonly int _length;

        #endregion Private Fields

        #region Public Constructors

        public DeriveSecureString([NotNull] byte[] entropy, int length)
        {
            _entropy = Check.NotEmpty(entropy, nameof(entropy));
            // 16 << 3 is 128, so Check.InRange tests the length against the bounds 0 and 128.
            _length = Check.InRange(ref length, 0, 16 << 3, nameof(length));
        }

        #endregion Public Constructors

        #region Private Properties

        private byte[] Entropy
        {
            get { return _entropy; }
        }

        private int Length
        {
            get { return _length; }
        }

        #endregion Private Properties

        #region Public Methods

        public string DeriveString([NotNull] string source)
        {
            return ObjectProtector.DeriveSecureString(source, Entropy, Length);
        }

        #endregion Public Methods
    }
}
