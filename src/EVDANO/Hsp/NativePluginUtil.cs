/*
 * Serializes values into a flat string in which every field ends in a "$", and reads them back in
 * the same order. The Add methods and MakeMessage append to a string passed by reference. Each Get
 * method parses the leading field and cuts it off, so a reader must call them in exactly the order
 * the writer appended. Strings carry a length prefix, so they may contain "$" themselves, and
 * collections are written as a count followed by their elements.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace EVDANO.Hsp
{
    public class NativePluginUtil
    {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static string GetSystemString(string data)
        {
			return data;
        }

        public class StringBuilder
        {
            /// <summary>
            /// Terminates every field; numbers and booleans are written as their text followed by
            /// this sign.
            /// </summary>
            private const string DELIMETER = "$";
            private const string STRING_TRUE = "true";
            private const string STRING_FALSE = "false";

            /// <summary>
            /// Reads the integer before the first delimiter and removes it, together with the
            /// delimiter, from source. Returns -1 and leaves source untouched when source is null
            /// or holds no delimiter; a non-numeric field makes Int32.Parse throw.
            /// </summary>
            public static int GetIntValue(ref string source)
            {
                if (source == null)
                {
                    return -1;
                }

                int index = source.IndexOf(DELIMETER);
                if (index == -1)
                {
                    return -1;
                }

                int value = Int32.Parse(source.Substring(0, index));
                // Cutting index+1 characters drops the delimiter too, so the next Get starts on
                // the following field: "12$7$" yields 12 and leaves "7$".
                source = source.Remove(0, index+1);

                return value;
            }

            /// <summary>
            /// Same parsing and consumption rules as GetIntValue, for a 64-bit field.
            /// </summary>
            public static long GetLongValue(ref string source)
            {
                if (source == null)
                {
                    return -1;
                }

                int index = source.IndexOf(DELIMETER);
                if (index == -1)
                {
                    return -1;
                }

                long value = long.Parse(source.Substring(0, index));
                source = source.Remove(0, index+1);

                return value;
            }

            public static double GetDoubleValue(ref string source)
            {
                if (source == null)
                {
                    return -1;
                }

                int index = source.IndexOf(DELIMETER);
                if (index == -1)
                {
                    return -1;
                }

                double value = Double.Parse(source.Substring(0, index));
                source = source.Remove(0, index+1);

                return value;
            }

            public static bool GetBoolValue(ref string source)
            {
                if (source == null)
                {
                    return false;
                }

                int index = source.IndexOf(DELIMETER);
                if (index == -1)
                {
                    return false;
                }

                // Only the exact token "true" gives true; any other token, including "True", gives
                // false but is still consumed.
                bool value = source.Substring(0, index) == STRING_TRUE? true : false;
                source = source.Remove(0, index+1);

                return value;
            }

            /// <summary>
            /// Reads a length-prefixed string; returns null when source is null or has no
            /// delimiter.
            /// </summary>
            public static string GetStringValue(ref string source)
            {
                if (source == null)
                {
                    return null;
                }

                int index1 = source.IndexOf(DELIMETER);
                if (index1 == -1)
                {
                    return null;
                }

                // Reads the length prefix first, so delimiters inside the string are not mistaken
                // for field ends.
                int len = Int32.Parse(source.Substring(0, index1));
                source = source.Remove(0, index1+1);

                string value = source.Substring(0, len);
                // Removes the string plus its trailing delimiter. With source "4$ab$c$true$", len
                // is 4, value is "ab$c", and "true$" remains.
                source = source.Remove(0, len+1);

                return value;
            }

            /// <summary>
            /// Appends the value's text and a delimiter, so 5 becomes "5$".
            /// </summary>
            public static void AddIntValue(ref string source, int value)
            {
                source += value + DELIMETER;
            }

            public static void AddLongValue(ref string source, long value)
            {
                source += value + DELIMETER;
            }

            public static void AddDoubleValue(ref string source, double value)
            {
                source += value + DELIMETER;
            }

            public static void AddBoolValue(ref string source, bool value)
            {
                if (value)
                {
                    source += STRING_TRUE + DELIMETER;
                }
                else
                {
                    source += STRING_FALSE + DELIMETER;
                }
            }

            /// <summary>
            /// Writes length, delimiter, text, delimiter, so "hi" becomes "2$hi$". A null value
            /// throws on value.Length.
            /// </summary>
            public static void AddStringValue(ref string source, string value)
            {
                source += value.Length + DELIMETER;
                source += value + DELIMETER;
            }

            /// <summary>
            /// Chooses the typed encoding by T; for any T other than bool, int, long, double or
            /// string it appends nothing.
            /// </summary>
            public static void AddValue<T>(ref string source, T value)
            {
                Type type = typeof(T);

                if (type == typeof(bool))
                {
                    if ((bool) (object) value)
                    {
                        source += STRING_TRUE + DELIMETER;
                    }
                    else
                    {
                        source += STRING_FALSE + DELIMETER;
                    }
                }
                else if ((type == typeof(int)) || (type == typeof(double)) || (type == typeof(long)))
                {
                    source += value + DELIMETER;
                }
                else if (type == typeof(string))
                {
                    source += ((string) (object) value).Length + DELIMETER;
                    source += value + DELIMETER;
                }
            }

            /// <summary>
            /// Writes the entry count, then each key followed by its value through AddValue; a
            /// dictionary {"a":"b"} becomes "1$1$a$1$b$".
            /// </summary>
            public static void AddDictionary<TKey, TValue>(ref string source, Dictionary<TKey, TValue> dic)
            {
                source += dic.Count + DELIMETER;
                foreach (KeyValuePair<TKey, TValue> it in dic)
                {
                    AddValue<TKey>(ref source, it.Key);
                    AddValue<TValue>(ref source, it.Value);
                }
            }

            /// <summary>
            /// Writes the element count, then each element via AddValue; an empty list gives just
            /// "0$".
            /// </summary>
            public static void AddList<T>(ref string source, List<T> list)
            {
                source += list.Count + DELIMETER;
                foreach (T value in list)
                {
                    AddValue<T>(ref source, value);
                }
            }

            /// <summary>
            /// Encodes the arguments left to right, testing each against the supported types in
            /// this order and appending its encoding. Arguments of any other type, and null
            /// arguments, add nothing. Example: (5, "ab$c", true) gives "5$4$ab$c$true$".
            /// </summary>
            public static string MakeMessage(params System.Object[] args)
            {
                string result = System.String.Empty;
                foreach(System.Object arg in args)
                {
                    if (arg is int)
                    {
                        AddIntValue(ref result, (int) arg);
                    }
                    else if (arg is long)
                    {
                        AddLongValue(ref result, (long) arg);
                    }
                    else if (arg is double)
                    {
                        AddDoubleValue(ref result, (double) arg);
                    }
                    else if (arg is bool)
                    {
                        AddBoolValue(ref result, (bool) arg);
                    }
                    else if (arg is string)
                    {
                        AddStringValue(ref result, (string) arg);
                    }
                    else if (arg is Dictionary<string, string>)
                    {
                        AddDictionary<string, string>(ref result, (Dictionary<string, string>) arg);
                    }
                    else if (arg is List<string>)
                    {
                        AddList<string>(ref result, (List<string>) arg);
                    }
                    else if (arg is List<long>)
                    {
                        AddList<long>(ref result, (List<long>) arg);
                    }
                    else if (arg is List<int>)
                    {
                        AddList<int>(ref result, (List<int>) arg);
                    }
                }
                return result;
            }
        }
    }
}
