/*
 * Builds a nested tree of string-keyed dictionaries and object lists from a stream of inspector
 * callbacks. A stack of helpers tracks the innermost open container: a dictionary helper pairs
 * each property key with the next value, and an array helper appends values. A nested container is
 * attached to its parent before its own helper is pushed, so the parent's pending key is used up
 * when the container starts. The outermost dictionary stays in Dictionary after its helper is
 * popped.
 */
using System;
using System.Collections.Generic;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data
{
    internal sealed class DictionaryBuilder : IObjectInspector
    {
        /// <summary>
        /// The top is the innermost open container; empty means no root has been opened yet or the
        /// root has been closed.
        /// </summary>
        private readonly Stack<IDictionaryBuilder> myStack;
        private IDictionary<string, object> myDictionary;

        #region Lifetime
        public DictionaryBuilder()
        {
            myStack = new Stack<IDictionaryBuilder>();
        }

        public DictionaryBuilder(Func<string, string> nameTranslator)
            : this()
        {
            NameTranslator = nameTranslator;
        }
        #endregion

        /// <summary>
        /// Root of the built tree; it is set whenever a container is opened on an empty stack, so
        /// opening a second root after the first is closed replaces it.
        /// </summary>
        public IDictionary<string, object> Dictionary
        {
            get => myDictionary;
            private set => myDictionary = value;
        }

        /// <summary>
        /// Optional; when it is null or returns null, keys are stored unchanged.
        /// </summary>
        private Func<string, string> NameTranslator { get; }

        public void PropertyKey(string name)
        {
            Check.NotEmpty(name, nameof(name));
            // A key with no open container opens the root dictionary itself, so callers may skip
            // StartObject at the outermost level; a later EndObject still closes it.
            if (myStack.IsEmpty())
            {
                var dictionary = new Dictionary<string, object>();
                myStack.Push(new DictionaryHelper(dictionary));
                Dictionary = dictionary;
            }

            // Keys only make sense inside a dictionary, so a key under an open array is rejected
            // here.
            if (myStack.Peek()
                       .GetType() !=
                typeof(DictionaryHelper))
            {
                throw new InvalidOperationException(
                    "Cannot add properties, when contained object is not of type DictionaryHelper.");
            }

            myStack.Peek()
                   .PropertyKey(NameTranslator?.Invoke(name) ?? name);
        }

        public void Value(object item)
        {
            if (myStack.IsEmpty())
            {
                throw new InvalidOperationException(
                    "Cannot add value, when there is no contained object.");
            }

            // The decayed value goes to the top container: under a dictionary it needs a pending
            // key, and under an array it is appended.
            myStack.Peek()
                   .Value(TypeTraits.Decay(item));
        }

        public void StartObject()
        {
            var dictionary = new Dictionary<string, object>();
            if (myStack.IsEmpty())
            {
                myStack.Push(new DictionaryHelper(dictionary));
                Dictionary = dictionary;
            }
            else
            {
                // Attaching before pushing lets the parent use up its pending key; for example,
                // PropertyKey("a") then StartObject stores the new empty dictionary under "a" and
                // makes it the target of later keys.
                myStack.Peek()
                       .Value(dictionary);
                myStack.Push(new DictionaryHelper(dictionary));
            }
        }

        public void EndObject()
        {
            if (myStack.IsEmpty() ||
                myStack.Peek()
                       .GetType() !=
                typeof(DictionaryHelper))
            {
                throw new InvalidOperationException(
                    "Cannot end objects if not containing an object of type DictionaryHelper.");
            }
            // Popping the root leaves the stack empty, while Dictionary keeps the finished tree.
            myStack.Pop();
        }
        public void StartArray()
        {
            // An array can't be the root; it must be the value of a pending dictionary key or an
            // element of an open array.
            if (myStack.IsEmpty())
            {
                throw new InvalidOperationException(
                    "Cannot start arrays, when there is no containing object.");
            }
            var array = new List<object>();
            myStack.Peek()
                   .Value(array);
            myStack.Push(new ArrayHelper(array));
        }
        public void EndArray()
        {
            // There is no emptiness check here; Stack.Peek on an empty stack throws
            // InvalidOperationException by itself.
            if (myStack.Peek()
                       .GetType() !=
                typeof(ArrayHelper))
            {
                throw new InvalidOperationException(
                    "Cannot end arrays, when not containing an array.");
            }
            myStack.Pop();
        }

        #region Helpers
        /// <summary>
        /// State for an open list, which accepts values but never keys.
        /// </summary>
        private sealed class ArrayHelper : IDictionaryBuilder
        {
            private readonly IList<object> myArray;
            public ArrayHelper(IList<object> array)
            {
                myArray = array;
            }

            public void PropertyKey(string key)
            {
                throw new InvalidOperationException(
                    "Cannot set property keys while containing other instance of type ArrayHelper.");
            }

            public void Value(object value)
            {
                myArray.Add(value);
            }
        }

        private sealed class DictionaryHelper : IDictionaryBuilder
        {
            /// <summary>
            /// Key waiting for its value; null means the next call must be PropertyKey.
            /// </summary>
            private string myKey;
            private readonly IDictionary<string, object> myDictionary;

            public DictionaryHelper(IDictionary<string, object> dictionary)
            {
                myDictionary = dictionary;
            }

            private IDictionary<string, object> Dictionary
            {
                get => myDictionary;
            }

            public void PropertyKey(string key)
            {
                if (myKey != null)
                {
                    throw new InvalidOperationException(
                        "Cannot set more than on property key consecutively.");
                }
                myKey = key;
            }

            public void Value(object value)
            {
                if (myKey == null)
                {
                    throw new InvalidOperationException(
                        "Cannot set value before setting property key.");
                }
                // Add throws if one object receives the same key twice, for example when the
                // translator maps two names to one key.
                Dictionary.Add(myKey, value);
                // Clearing the key restores the strict key-then-value alternation.
                myKey = null;
            }
        }
        #endregion

        private interface IDictionaryBuilder
        {
            void PropertyKey(string key);
            void Value(object value);
        }
    }
}
