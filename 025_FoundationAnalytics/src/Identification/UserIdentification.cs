using System;
using System.Diagnostics.CodeAnalysis;
using Foundation.Analytics.GA.Builder;

namespace Foundation.Analytics.Identification
{
    /// <summary>
    /// Идентификация текущего пользователя в Google Analytics.
    /// </summary>
    /// <seealso cref="HitBuilderExtensions.UserID(HitBuilder, string)"/>
    /// <seealso cref="UserProviderIdentification"/>
    internal sealed class UserIdentification : IAnalyticsIdentification, IEquatable<UserIdentification>
    {
        /// <summary>
        /// Fixed at construction, so every hit built through this instance carries the same user
        /// id.
        /// </summary>
        private readonly string value;

        /// <summary>
        /// Initializes an instance of the <see cref="UserIdentification"/> class.
        /// </summary>
        /// <param name="userId">
        /// Идентификатор текущего пользователя.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <paramref name="userId"/> равен <see langword="null"/> или состоит из пробельных символов.
        /// </exception>
        [SuppressMessage("ReSharper", "SA1313", Justification = "Идентификация объекта.")]
        internal UserIdentification([NotNull] string userId)
        {
            // Null, empty or whitespace ids are rejected here, so the value is always usable when
            // applied to a builder.
            this.value = Annotations.Check.NotEmpty(userId, nameof(userId));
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
        public static bool operator ==(UserIdentification left, UserIdentification right)
        {
            // Routes through object.Equals so null on either side is handled without
            // dereferencing; two nulls are equal.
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
        public static bool operator !=(UserIdentification left, UserIdentification right)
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
        [SuppressMessage("ReSharper", "MergeConditionalExpression", Justification = "Улучшение читаемости.")]
        public override bool Equals(object obj)
        {
            // Type pattern also filters out null and other identification types before the typed
            // comparison runs.
            return ReferenceEquals(this, obj) || obj is UserIdentification userId && this.Equals(userId);
        }

        /// <summary>
        /// Возвращает хэш-код текущего объекта.
        /// </summary>
        /// <returns>
        /// Хэш-код текущего объекта.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive comparer that Equals uses, so ids differing
            // only by case land in one bucket and compare equal.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.value);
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
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "В результате не может быть null")]
        public TBuilder Apply<TBuilder>(TBuilder builder)
            where TBuilder : HitBuilder
        {
            Annotations.Check.NotNull(builder, nameof(builder));

            // The builder is returned so calls can be chained on the concrete builder type.
            return builder.UserID(this.value);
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
        public bool Equals(UserIdentification other)
        {
            if (other is null)
            {
                return false;
            }

            // Comparison is ordinal and ignores case: "User1" and "USER1" are the same user.
            return ReferenceEquals(this, other)
                   || string.Equals(this.value, other.value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
