using System;
using System.Diagnostics.CodeAnalysis;
using Foundation.Analytics.GA.Builder;
using Foundation.Common.Data;

namespace Foundation.Analytics.Identification
{
    /// <summary>
    /// Идентификация пользователя в Google Analytics с использованием предоставляемого значения.
    /// </summary>
    /// <seealso cref="HitBuilderExtensions.UserID(HitBuilder, string)"/>
    /// <seealso cref="UserIdentification"/>
    internal sealed class UserProviderIdentification : IAnalyticsIdentification, IEquatable<UserProviderIdentification>
    {
        /// <summary>
        /// The id is read from the provider on every use, so equality, hashing and applied hits
        /// reflect its current value, not a snapshot.
        /// </summary>
        private readonly IValueProvider<string> userIdProvider;

        /// <summary>
        /// Initializes an instance of the <see cref="UserProviderIdentification"/> class.
        /// </summary>
        /// <param name="userIdProvider">
        /// Поставщик идентификатора текущего пользователя.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="userIdProvider"/> равен <see langword="null"/>.
        /// </exception>
        [SuppressMessage("ReSharper", "SA1313", Justification = "Идентификация объекта.")]
        internal UserProviderIdentification([NotNull] IValueProvider<string> userIdProvider)
        {
            // Only the provider is checked; the value it later yields may still be null.
            this.userIdProvider = Annotations.Check.NotNull(userIdProvider, nameof(userIdProvider));
        }

        /// <summary>
        /// Проверяет равенство двух идентификаторов текущего пользователя.
        /// </summary>
        /// <param name="left">
        /// Первый идентификатор пользователя.
        /// </param>
        /// <param name="right">
        /// Второй идентификатор пользователя.
        /// </param>
        /// <returns>
        /// Признак равенства идентификаторов.
        /// </returns>
        public static bool operator ==(UserProviderIdentification left, UserProviderIdentification right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Проверяет неравенство двух идентификаторов текущего пользователя.
        /// </summary>
        /// <param name="left">
        /// Первый идентификатор пользователя.
        /// </param>
        /// <param name="right">
        /// Второй идентификатор пользователя.
        /// </param>
        /// <returns>
        /// Признак неравенства идентификаторов.
        /// </returns>
        public static bool operator !=(UserProviderIdentification left, UserProviderIdentification right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Проверяет на равенство с заданым объктом.
        /// </summary>
        /// <param name="obj">
        /// Объект для сравнения.
        /// </param>
        /// <returns>
        /// Признак равенства объекта.
        /// </returns>
        [SuppressMessage("ReSharper", "MergeConditionalExpression", Justification = "Улучшение читаемости")]
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || obj is UserProviderIdentification userId && this.Equals(userId);
        }

        /// <summary>
        /// Возвращает хэш-код текущего объекта.
        /// </summary>
        /// <returns>
        /// Хэш-код текущего объекта.
        /// </returns>
        public override int GetHashCode()
        {
            // A provider whose value changes alters this hash, so an instance stored in a hash set
            // or dictionary key can become unfindable.
            string userId = this.userIdProvider.Value;

            // Null ids hash to 0; two identifications whose providers both yield null compare
            // equal.
            return userId == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(userId);
        }

        /// <summary>
        /// Применяет идентификавтор к построителю данных.
        /// </summary>
        /// <typeparam name="TBuilder">
        /// Тип построителя данных.
        /// </typeparam>
        /// <param name="builder">
        /// Построитель данных.
        /// </param>
        /// <returns>
        /// Ссылка на построитель.
        /// </returns>
        public TBuilder Apply<TBuilder>(TBuilder builder)
            where TBuilder : HitBuilder
        {
            Annotations.Check.NotNull(builder, nameof(builder));

            // Whatever the provider returns at this moment, including null, is passed to the
            // builder unchanged.
            return builder.UserID(this.userIdProvider.Value);
        }

        /// <summary>
        /// Проверяет равенство текущего объекта с заданным.
        /// </summary>
        /// <param name="other">
        /// Другой объект для проверки.
        /// </param>
        /// <returns>
        /// Признак равенства объектов.
        /// </returns>
        public bool Equals(UserProviderIdentification other)
        {
            if (other is null)
            {
                return false;
            }

            // Two distinct providers are equal when they currently yield the same id ignoring
            // case, and equality can flip as their values change.
            return ReferenceEquals(this, other)
                   || string.Equals(this.userIdProvider.Value, other.userIdProvider.Value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
