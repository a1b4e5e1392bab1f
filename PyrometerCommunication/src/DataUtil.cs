/*
 * Helpers for enums and for combining hash codes. EnumUtil maps integers or names to enum members
 * and rejects values that are not defined. HashUtil folds values into one int by repeated
 * multiply-and-add from a fixed base.
 */
using System;

namespace PyrometerCommunication {
    public static class EnumUtil {
        /// <summary>Wandelt ein Integer in einen entsprechenden enum. Wirft eine ArgumentException, falls es keinen solchen Enum-Wert gibt.</summary>
        public static T Get<T>(int i) {
            // Enum.ToObject accepts any number, so the IsDefined check is what rejects undefined
            // values; a flags combination that is not itself a member is rejected too.
            T ret = (T)Enum.ToObject(typeof(T) , i);
            if (!Enum.IsDefined(typeof(T) , ret)) {
                throw new ArgumentException("No Enum of type " + typeof(T) + " for " + i);
            }

            return ret;
        }

        /// <summary>
        /// Compares each member's ToString with an exact, case-sensitive match, and throws if none
        /// matches.
        /// </summary>
        public static T Get<T>(string name) {
            foreach (T item in Enum.GetValues(typeof(T))) {
                if (item.ToString().Equals(name)) {
                    return item;
                }
            }
            throw new ArgumentException("No Enum of type " + typeof(T) + " for name" + name);
        }

        /// <summary>
        /// Non-throwing form; on failure t is default(T), which is zero for an enum.
        /// </summary>
        public static bool TryGet<T>(string name, out T t) {
            foreach (T item in Enum.GetValues(typeof(T))) {
                if (item.ToString().Equals(name)) {
                    t = item;
                    return true;
                }
            }
            t = default(T);
            return false;
        }
    }

    public class HashUtil {
        public const int HashingMultiplier = 16777619;

        public const int HashingBase = -2128831035;

        public static int GetHashCode(params object[] objects) {
            int codeHash = HashingBase;

            foreach (var o in objects) {
                // Arrays contribute each element instead of the array reference hash, so
                // equal-content arrays hash alike; a null element or object throws.
                if (o.GetType().IsArray) {
                    foreach (var i in o as System.Collections.IEnumerable) {
                        codeHash = (codeHash * HashingMultiplier) + i.GetHashCode();
                    }
                } else {
                    codeHash = (codeHash * HashingMultiplier) + o.GetHashCode();
                }
            }

            return codeHash;
        }

        /// <summary>
        /// A null array hashes to 0, an empty array to HashingBase, and a null element throws.
        /// </summary>
        public static int GetHashCode<T>(T[] array) {
            if (array == null) {
                return 0;
            }

            int codeHash = HashingBase;

            foreach (var a in array) {
                codeHash = (codeHash * HashingMultiplier) + a.GetHashCode();
            }

            return codeHash;
        }

        /// <summary>
        /// The result depends on the dictionary's enumeration order, since each pair's hash is
        /// folded in sequence.
        /// </summary>
        public static int GetHashCode<TKey, TValue>(System.Collections.Generic.Dictionary<TKey, TValue> dictionary) {
            if (dictionary == null) {
                return 0;
            }

            int codeHash = HashingBase;

            foreach (var a in dictionary) {
                codeHash = (codeHash * HashingMultiplier) + GetHashCode(a.Key , a.Value);
            }

            return codeHash;
        }
    }
}
