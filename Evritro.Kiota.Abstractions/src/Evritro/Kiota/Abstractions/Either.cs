/*
 * Holds one of two values in a single object field, plus a flag naming which side is held.
 * ApiResult uses it to keep either an ApiException on the left or a success value on the right.
 * Callers test the side with IsRight or Is, then read the value through Match or the implicit
 * casts.
 */
using System;

namespace Evritro.Kiota.Abstractions
{
    public readonly struct Either<TLeft, TRight>
    {
        private readonly object _value;

        /// <summary>
        /// default(Either) leaves this false with a null _value, so it reads as a left.
        /// </summary>
        public bool IsRight { get; }

        /// <summary>
        /// True only when the type argument names the side actually held: for
        /// Either&lt;ApiException, bool&gt; holding true, Is&lt;bool&gt;() evaluates (false ==
        /// false) &amp;&amp; (true == true). If TLeft and TRight are the same type, the two tests
        /// exclude each other and the result is always false.
        /// </summary>
        public bool Is<TLeftOrRight>() =>
            ((typeof(TLeft) == typeof(TLeftOrRight)) == !IsRight)
            &&
            ((typeof(TRight) == typeof(TLeftOrRight)) == IsRight);

        public bool Is<TLeftOrRight>(out TLeftOrRight value) 
        {
            var matches = ((typeof(TLeft) == typeof(TLeftOrRight)) == !IsRight) && ((typeof(TRight) == typeof(TLeftOrRight)) == IsRight);

            value = matches ? (TLeftOrRight)_value : default;

            return matches;
        }

        /// <summary>
        /// Ignores IsRight; a mismatched type yields null rather than throwing.
        /// </summary>
        public TLeftOrRight As<TLeftOrRight>() where TLeftOrRight : class => _value as TLeftOrRight;

        public TResult Match<TResult>(Func<TLeft, TResult> left, Func<TRight, TResult> right)
        {
            if (left == null) throw new ArgumentNullException(nameof(left));
            if (right == null) throw new ArgumentNullException(nameof(right));

            return IsRight ? right((TRight)_value) : left((TLeft)_value);
        }

        public void Match(Action<TLeft> left, Action<TRight> right)
        {
            if (left == null) throw new ArgumentNullException(nameof(left));
            if (right == null) throw new ArgumentNullException(nameof(right));

            if (IsRight) right((TRight)_value); else left((TLeft)_value);
        }

        private Either(TLeft left)
        {
            IsRight = false;
            _value = left;
        }

        private Either(TRight right)
        {
            IsRight = true;
            _value = right;
        }

        public static implicit operator Either<TLeft, TRight>(TLeft value) => new(value);

        public static implicit operator Either<TLeft, TRight>(TRight value) => new(value);

        /// <summary>
        /// Throws InvalidCastException if the right side is held.
        /// </summary>
        public static implicit operator TLeft(Either<TLeft, TRight> value)
        {
            if (value.IsRight)
                throw new InvalidCastException($"Value is of type {typeof(TLeft)}");
            return (TLeft)value._value;
        }

        public static implicit operator TRight(Either<TLeft, TRight> value)
        {
            if (!value.IsRight)
                throw new InvalidCastException($"Value is of type {typeof(TRight)}");
            return (TRight)value._value;
        }

        public override string ToString() => _value.ToString();
    }
}
